using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// The statistics of an alliance, as the server sends them: the alliance's entry, and its
	/// counters ("stt": the counter "sid" and its count "c", as a player's statistics have them).
	/// </summary>
	public class AllianceStatisticsData : BaseData
	{
		public readonly Dictionary<AllianceStatisticsType, double> Statistics = new Dictionary<AllianceStatisticsType, double>(EnumComparer.AllianceStatisticsType);

		public AllianceStatisticsData(JSONNode data) : base(data)
		{
			var statistics = GetJsonNode("stt") as JSONArray;
			if (statistics == null)
			{
				return;
			}
			foreach (JSONNode json in statistics)
			{
				Statistics[(AllianceStatisticsType)json["sid"].AsInt] = json["c"].AsDouble;
			}
		}

		public AllianceData Alliance { get { return new AllianceData(_data); } }
	}
}
