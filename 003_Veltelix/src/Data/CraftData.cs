/*
 * Timer-backed craft job whose queue key "ckk" also serves as its timer key, with an id read from
 * "aid".
 */
using System;
using SimpleJson;

namespace Data
{
	public class CraftData : TimerData
	{
		public CraftData( JSONNode data, DateTime receiveTime ) : base(data, receiveTime) { }

		#region Fields

		public string Key { get{ return GetCachedString("ckk"); } }
		public int Id { get{ return GetCachedInt("aid"); } }
		public override string TimerKey { get { return Key; } }
		#endregion
	}
}
