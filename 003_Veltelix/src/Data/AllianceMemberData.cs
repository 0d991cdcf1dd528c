using SimpleJson;

namespace Data
{
	/// <summary>
	/// One member of an alliance: the player ("usr").
	/// </summary>
	public class AllianceMemberData : BaseData
	{
		public AllianceMemberData(JSONNode data) : base(data) { }

		public UserData User { get { return GetCached<UserData>("usr"); } }
	}
}
