using SimpleJson;

namespace Data
{
	/// <summary>
	/// A message on the alliance wall: the alliance it was written to ("aid"), its key ("mkk", the
	/// key the remove request sends) and its server time ("dt").
	/// </summary>
	public class AllianceWallMessageData : BaseData
	{
		public AllianceWallMessageData(JSONNode data) : base(data) { }

		public int AllianceId { get { return GetCachedInt("aid"); } }
		public string Key { get { return GetCachedString("mkk"); } }
		public long Date { get { return GetCachedLong("dt"); } }
		public string Message { get { return GetCachedString("m"); } }
		public UserData User { get { return GetCached<UserData>("usr"); } }
	}
}
