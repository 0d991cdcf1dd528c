using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A player's request for alliance help with one process (a building, a research, an
	/// improvement), identified by the help type and the process key, with its countdown.
	/// </summary>
	public class AllianceHelpRequestData : TimerData
	{
		public AllianceHelpRequestData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

		public HelpType Type { get { return (HelpType)GetCachedInt("htp"); } }
		public string ProcessKey { get { return GetCachedString("pkk"); } }
		public override int CityId { get { return GetCachedInt("cid"); } }
		public int HelpersCount { get { return GetCachedInt("hc"); } }
		public override string TimerKey { get { return ProcessKey; } }
		/// <summary>
		/// The clansman who asks, and the building ("bid") and level ("l") of his process.
		/// </summary>
		public UserData User { get { return GetCached<UserData>("usr"); } }
		public int BuildingId { get { return GetCachedInt("bid"); } }
		public int Level { get { return GetCachedInt("l"); } }
	}
}
