using SimpleJson;

namespace Data
{
	/// <summary>
	/// The points one rule of a competition gave a side ("p"), shown in "srt" order.
	/// </summary>
	public class RulePointData : BaseData
	{
		public RulePointData(JSONNode data) : base(data) { }

		public int RuleId { get { return GetCachedInt("rid"); } }
		public int SortId { get { return GetCachedInt("srt"); } }
		public long Points { get { return GetCachedLong("p"); } }
	}
}
