using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// One member of an alliance: the player ("usr") and the member's rank ("rid").
	/// </summary>
	public class AllianceMemberData : BaseData
	{
		public AllianceMemberData(JSONNode data) : base(data) { }

		public UserData User { get { return GetCached<UserData>("usr"); } }
		public AllianceMemberRoleType Role { get { return (AllianceMemberRoleType)GetCachedInt("rid"); } }
	}
}
