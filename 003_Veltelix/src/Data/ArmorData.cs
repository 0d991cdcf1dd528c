/*
 * Wraps an armor item's JSON together with its socketed stones. ArmorData reads plain fields from
 * fixed keys and builds jewel and rune lists through the base class's typed cache under "jwr" and
 * "run". GetStones yields the jewels first, then the runes. Both stone kinds share ArmorStoneData,
 * which reads its type id from a key supplied by the subclass ("jid" or "rid"). Each subclass then
 * looks that id up in the game's jewel or rune table.
 */
using System.Collections.Generic;
using SimpleJson;
using System;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	public class ArmorData : BaseData
	{
		public ArmorData( JSONNode data ) : base(data) { }

		#region Fields

		public int Key { get{ return GetCachedInt("akk"); } }
		public int Id { get{ return GetCachedInt("aid"); } }
		public string UniqueId { get{ return GetCachedString("uid"); } }
		public string StringKey { get{ return GetCachedString("skk"); } }
		public string StringKeyJewelries { get{ return GetCachedString("skj"); } }
		public string StringKeyRunes { get{ return GetCachedString("skr"); } }
		public int SlotId { get{ return GetCachedInt("sid"); } }
		public MaterialClassType ClassType { get{ return (MaterialClassType)GetCachedInt("qid"); } }
		#endregion

		#region Data

		public int StonesCount { get { return Jewels.Count + Runes.Count; } }
		public List<ArmorJewelData> Jewels { get { return GetCached<ArrayData<ArmorJewelData>>("jwr").List; } }
		public List<ArmorRuneData> Runes { get { return GetCached<ArrayData<ArmorRuneData>>("run").List; } }
		/// <summary>
		/// Lazy iterator: the lists are read when enumeration starts, not when GetStones is called,
		/// so an enumeration begun after Update sees the rebuilt lists.
		/// </summary>
		public IEnumerable<ArmorStoneData> GetStones()
		{
			foreach(var jewelData in Jewels)
			{
				yield return jewelData;
			}
			
			foreach(var runeData in Runes)
			{
				yield return runeData;
			}
		}
		#endregion
	}

	public class ArmorJewelData : ArmorStoneData
	{
		public ArmorJewelData( JSONNode data ) : base(data, "jid") { }
		public override DictionaryInfo.Stone Stone { get { return CoreBase.Game.Dictionary.Jewels[Type]; } }
	}

	public class ArmorRuneData : ArmorStoneData
	{
		public ArmorRuneData( JSONNode data ) : base(data, "rid") { }
		public override DictionaryInfo.Stone Stone { get { return CoreBase.Game.Dictionary.Runes[Type]; } }
	}

	public abstract class ArmorStoneData : BaseData
	{
		private readonly string _typeKey;
		#region Fields

		public int Type { get{ return GetCachedInt(_typeKey); } }
		public MaterialClassType ClassType { get{ return (MaterialClassType)GetCachedInt("qid"); } }
		public int SlotId { get{ return GetCachedInt("sid"); } }
		public abstract DictionaryInfo.Stone Stone { get; }
		#endregion

		/// <summary>
		/// typeKey selects which JSON key holds the stone's id, so one base class serves both
		/// jewels and runes.
		/// </summary>
		public ArmorStoneData( JSONNode data, string typeKey ) : base(data) { _typeKey = typeKey; }
	}
}
