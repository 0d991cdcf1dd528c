/*
 * Resolves a city building's dictionary entry: by Id in the game dictionary when Id is nonzero,
 * otherwise by finding the city's building with the same Key and asking it.
 */
using Server;
using SimpleJson;
using System;

namespace Data
{
	public class CityBuildingData : BuildingData
	{
		public CityBuildingData( JSONNode data, DateTime receiveTime ) : base(data, receiveTime) { }

		public override DictionaryInfo.Building Building
		{
			get
			{
				if(Id != 0)
				{
					// Returns null rather than failing when the dictionary or its building table
					// is not loaded.
					if(CoreBase.Game.Dictionary == null || CoreBase.Game.Dictionary.Buildings == null) return null;

					DictionaryInfo.Building building;
					return CoreBase.Game.Dictionary.Buildings.TryGetValue(Id, out building) ? building : null;
				}

				BuildingData buildingData = DataHelper.GetBuildingData(Key, CityId, false);
				return buildingData != null ? buildingData.Building : null;
			}
		}
	}
}
