using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The resources still missing for what opened the resource shop: an upgrade (Data "obtains",
/// "count", "costBonus") or the healing of wounded units (Data "obtainsList"); a slot each, marked
/// once the city holds the amount.
/// </summary>
public class RequiredResourcesBlock : HorizontalLayout
{
	protected override void CreateControls()
	{
		base.CreateControls();
		foreach (KeyValuePair<ResourceType, long> pair in GetRequired())
			AddChild(new PriceSlot(PriceSlot.IconOf(pair.Key), pair.Value, PriceSlot.CityHas(pair.Key, pair.Value)));
	}

	private Dictionary<ResourceType, long> GetRequired()
	{
		var required = new Dictionary<ResourceType, long>();
		var obtainsList = Data.Get<Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");
		if (obtainsList != null)
		{
			foreach (DictionaryInfo.RecoveryUnitObtainsData obtains in obtainsList.Values)
			{
				if (obtains.Resources == null)
					continue;
				foreach (KeyValuePair<ResourceType, long> pair in obtains.Resources)
				{
					long value;
					required.TryGetValue(pair.Key, out value);
					required[pair.Key] = value + pair.Value;
				}
			}
			return required;
		}
		double costBonus = Data.Contain("costBonus") ? Data.Get<double>("costBonus") : 1;
		DictionaryInfo.Condition problems = DataHelper.GetUpgradeProblems(Data.CityId, Data.Get<DictionaryInfo.Obtains>("obtains"), Data.Get<double>("count"), costBonus);
		if (problems == null)
			return required;
		foreach (DictionaryInfo.PriceBase price in problems.Prices)
		{
			var resourcePrice = price as DictionaryInfo.ResourcePrice;
			if (resourcePrice != null)
				required[resourcePrice.ResourceType] = resourcePrice.Value;
		}
		return required;
	}
}
