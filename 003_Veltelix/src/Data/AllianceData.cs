using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// An alliance as the server sends it ("aln" in users, lists and alliance events). Members is
	/// null until a message carries the member list ("mmb").
	/// </summary>
	public class AllianceData : BaseData
	{
		public AllianceData(JSONNode data) : base(data) { }

		public int Id { get { return GetCachedInt("aid"); } }
		public string Name { get { return GetCachedString("n"); } }
		public string Tag { get { return GetCachedString("t"); } }
		/// <summary>
		/// The crest, as DataHelper.InitAllianceCrest reads it.
		/// </summary>
		public string Gerb { get { return GetCachedString("g"); } }
		public string Description { get { return GetCachedString("d"); } }
		/// <summary>
		/// The alliance's language code.
		/// </summary>
		public string Language { get { return GetCachedString("l"); } }
		public AllianceStatusType AllianceStatus { get { return (AllianceStatusType)GetCachedInt("s"); } }
		public UserData Leader { get { return GetCached<UserData>("ldr"); } }
		public AllianceMemberEventData Members { get { return GetCached<AllianceMemberEventData>("mmb"); } }
		public int MembersCount { get { return GetCachedInt("mc"); } }
		public int MaxMembers { get { return GetCachedInt("mm"); } }
		public double Power { get { return GetCachedDouble("pwr"); } }
		/// <summary>
		/// -1 when the alliance is not in the rating.
		/// </summary>
		public int RatingPlace { get { return GetCachedInt("rp"); } }
	}
}
