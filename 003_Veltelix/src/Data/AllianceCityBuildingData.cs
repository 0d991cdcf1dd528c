using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A building of the alliance city, or its entry in the construction queue with what happened
	/// to it ("ut"). Its dictionary entry is the alliance city building with its id.
	/// </summary>
	public class AllianceCityBuildingData : BuildingData
	{
		public AllianceCityBuildingData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
		{
			IsAllianceBuilding = true;
		}

		public AllianceCityUpdateType UpdateType { get { return (AllianceCityUpdateType)GetCachedInt("ut"); } }

		public override DictionaryInfo.Building Building
		{
			get
			{
				if (CoreBase.Game.Dictionary == null) return null;

				DictionaryInfo.AllianceCityBuilding building;
				return CoreBase.Game.Dictionary.AllianceCityBuildings.TryGetValue(Id, out building) ? building : null;
			}
		}
	}
}
