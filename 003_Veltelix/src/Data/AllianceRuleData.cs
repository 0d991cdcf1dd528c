using SimpleJson;

namespace Data
{
	/// <summary>
	/// One rule of the alliance charter: its id, position, title and text (the keys the add and
	/// remove requests send).
	/// </summary>
	public class AllianceRuleData : BaseData
	{
		public AllianceRuleData(JSONNode data) : base(data) { }

		public string Id { get { return GetCachedString("id"); } }
		public int Position { get { return GetCachedInt("pos"); } }
		public string Title { get { return GetCachedString("ttl"); } }
		public string Text { get { return GetCachedString("txt"); } }
	}
}
