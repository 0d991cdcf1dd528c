/*
 * Shared base for jewel and rune craft timers that reads the item id, class, count and key, and
 * uses the key as the timer key. Subclasses resolve Stone from Id and may replace the key field.
 */
using System;



using SimpleJson;



using Braredex.Vikings.Server.API.Dictionary;

using Server;



using DictionaryInfo;



namespace Data {

	public abstract class StoneCraftData : TimerData {

		public abstract Stone Stone { get; }



		public StoneCraftData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }



		public virtual string Key { get { return GetCachedString("jkk"); } }

		public int Id { get { return GetCachedInt("tid"); } }

		public MaterialClassType ClassType { get { return (MaterialClassType)GetCachedInt("qid"); } }

		public int Count { get { return GetCachedInt("c"); } }



		public override string TimerKey { get { return Key; } }

	}

}
