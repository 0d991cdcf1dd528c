/*
 * Timer-backed city skin that looks up its skin info by "sid" at construction, leaving Skin null
 * when no entry is found; UpdateCurrentSkin merges new timer data without looking the skin up
 * again.
 */
using System;
using SimpleJson;

namespace Data
{
	public class CityBoostSkinData : TimerData
	{
		public CityBoostSkinData( JSONNode data, DateTime recieveTime ) : base(data, recieveTime)
		{
			DictionaryInfo.CityBoostSkin skin;
			if(CoreBase.Game.Dictionary.CitySkins.TryGetValue(data["sid"].AsInt, out skin))
			{
				Skin = skin;
			}
		}

		public DictionaryInfo.CityBoostSkin Skin { get; set; }

		public void UpdateCurrentSkin( JSONNode data, DateTime recieveTime )
		{
			Update(new TimerData(data, recieveTime));
		}
	}
}
