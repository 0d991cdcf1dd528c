using SimpleJson;

namespace Data
{
	/// <summary>
	/// How many assaults the player has joined ("jc").
	/// </summary>
	public class AssaultCountData : BaseData
	{
		public AssaultCountData(JSONNode data) : base(data) { }

		public int JoinCount { get { return GetCachedInt("jc"); } }
	}
}
