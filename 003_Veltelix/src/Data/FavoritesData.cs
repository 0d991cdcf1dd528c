using SimpleJson;

namespace Data
{
	public class FavoritesData : BaseData
	{
		public FavoritesData(JSONNode data) : base(data) { }
	}
}
