using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A request between a player and an alliance (an application or an invitation): its key, its
	/// kind, and the alliance or the player on the other side.
	/// </summary>
	public class AllianceRequestData : BaseData
	{
		public AllianceRequestData(JSONNode data) : base(data) { }

		public string Key { get { return GetCachedString("rkk"); } }
		public MessageType Type { get { return (MessageType)GetCachedInt("tid"); } }
		public AllianceData Alliance { get { return GetCached<AllianceData>("aln"); } }
		public UserData User { get { return GetCached<UserData>("usr"); } }
	}
}
