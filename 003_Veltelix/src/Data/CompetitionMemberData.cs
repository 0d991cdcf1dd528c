using SimpleJson;

namespace Data
{
	/// <summary>
	/// A place in a competition rating ("pl") and the points that earned it ("p").
	/// </summary>
	public class CompetitionMemberData : BaseData
	{
		public CompetitionMemberData(JSONNode data) : base(data) { }

		public int Place { get { return GetCachedInt("pl"); } }
		public double Points { get { return GetCachedDouble("p"); } }
	}
}
