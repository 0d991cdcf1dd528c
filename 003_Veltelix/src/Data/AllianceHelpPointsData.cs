using System;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// The help points the player has earned in his alliance ("p"), with the countdown to their
	/// reset.
	/// </summary>
	public class AllianceHelpPointsData : TimerData
	{
		public AllianceHelpPointsData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

		public int Points { get { return GetCachedInt("p"); } }
	}
}
