/*
 * Reads an item's id from "iid" and its count, as a long, from "c".
 */
using SimpleJson;

namespace Data
{
	public class ItemData : BaseData
	{
		public ItemData(JSONNode data) : base(data)
		{

		}

		public int Id
		{
			get { return GetCachedInt("iid"); }
		}

		public long Count
		{
			get { return GetCachedLong("c"); }
		}
	}
}
