/*
 * Totals the resources needed to recover a number of units, taken from the unit's virtual lazaret
 * prices.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using ResourceType = Braredex.Vikings.Server.API.Dictionary.ResourceType;

namespace DictionaryInfo
{
	public class RecoveryUnitObtainsData
	{
		public RecoveryUnitObtainsData(Unit recoverUnit, long count)
		{
			Count = count;
			// When the unit has no virtual lazaret prices, Resources stays null while Count is
			// still set.
			if (recoverUnit.LazaretCosts.Virtual.Prices.Count == 0)
			{
				return;
			}
			Resources = GetResources(recoverUnit.LazaretCosts.Virtual.Prices, count);
		}

		public Dictionary<ResourceType, long> Resources { get; private set; }

		public long Count { get; private set; }

		public static Dictionary<ResourceType, long> GetResources(List<PriceBase> prices, long count)
		{
			var res = new Dictionary<ResourceType, long>(EnumComparer.ResourceType);

			foreach (PriceBase p in prices)
			{
				// Only prices whose type is Resource and that are ResourcePrice objects are
				// counted.
				if (p.Type != PriceType.Resource)
				{
					continue;
				}
				ResourcePrice rp = p as ResourcePrice;
				if (rp == null)
				{
					continue;
				}
				// A repeated resource type is logged and then overwritten by the later price, not
				// added to.
				if (res.ContainsKey(rp.ResourceType))
				{
					CoreBase.LogError("Same resource already exist: {0}", rp.ResourceType);
				}
				// Each total is price times count, for example 20 wood for 3 units gives 60.
				res[rp.ResourceType] = rp.Value * count;
			}

			return res;
		}
	}
}
