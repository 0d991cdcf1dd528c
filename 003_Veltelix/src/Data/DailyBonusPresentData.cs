/*
 * Hands the first element of "lcp" to the base, so city type and presents are read from that inner
 * node.
 */
using SimpleJson;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	public class DailyBonusPresentData : BaseData
	{
		public DailyBonusPresentData(JSONNode data) : base(data["lcp"][0])
		{
		}

		public CityType CityType { get { return (CityType)this.GetCachedInt("cid"); } }
		public ArrayData<PresentData> Presents { get { return this.GetCached<ArrayData<PresentData>>("prs"); } }
	}
}
