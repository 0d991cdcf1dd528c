using System;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// One stage of a kingdom competition ("sid") and the countdown to its end.
	/// </summary>
	public class CompetitionStageInfoData : TimerData
	{
		public CompetitionStageInfoData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

		public int StageId { get { return GetCachedInt("sid"); } }
		public override string TimerKey { get { return "stage" + StageId; } }
	}
}
