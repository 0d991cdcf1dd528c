/*
 * Keeps the counts chosen on the hospital rows, totals them for the shown count, and sums each
 * unit's recovery resources into the price passed to the price holder. Healing for resources first
 * checks every priced resource against the city. If any one falls short, the resource buy panel
 * opens for the same choice and nothing is sent. Both heal buttons send a copy of the choice to
 * the recovery call. They do nothing while the choice is empty or a server command is still
 * awaited.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The healing order of the hospital: the price of healing the chosen wounded, and the buttons
/// that heal them for resources (offering the missing resources first) or for gold.
/// </summary>
public class HospitalHealBlock : DynamicControl
{
	/// <summary>
	/// Unit to chosen count, holding only counts above zero; each UpdateBlock rebuilds it and the
	/// clicks read it.
	/// </summary>
	private readonly Dictionary<UnitId, long> _selected = new Dictionary<UnitId, long>(EnumComparer.UnitId);
	private readonly Property<string> _privateSelectedUnitsTextProperty = new Property<string>();
	private readonly Property<bool> _privateHealEnabledProperty = new Property<bool>();
	protected ImproveBlockPriceHolder _priceHolder;

	public HospitalHealBlock()
		: base("BuildingsPanel/Hospital/HospitalHealBlock")
	{
	}

	public Property<string> SelectedUnitsTextProperty { get { return _privateSelectedUnitsTextProperty; } }
	public string SelectedUnitsText { get { return SelectedUnitsTextProperty.GetValue(); } set { SelectedUnitsTextProperty.SetValue(value); } }

	public Property<bool> HealEnabledProperty { get { return _privateHealEnabledProperty; } }
	public bool HealEnabled { get { return HealEnabledProperty.GetValue(); } set { HealEnabledProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// The holder's OpenResource tap goes to the same handler a short heal click uses, so both
		// open the buy panel.
		_priceHolder = IoCSetup.Resolve<ImproveBlockPriceHolder>();
		_priceHolder.OpenResource += OpenResourceHandler;
		AddChild(_priceHolder);
	}

	/// <summary>
	/// Takes the counts chosen on the rows (unit → count) and shows their price.
	/// </summary>
	public void UpdateBlock(Dictionary<UnitId, long> selectedUnits)
	{
		// Cleared first so a row moved back to zero drops out of the choice instead of keeping its
		// old count.
		_selected.Clear();
		long total = 0;
		foreach (KeyValuePair<UnitId, long> pair in selectedUnits)
		{
			// Zero and negative counts are skipped: rows {A:3, B:0, C:2} give the choice {A:3,
			// C:2} and a total of 5.
			if (pair.Value <= 0)
				continue;
			_selected[pair.Key] = pair.Value;
			total += pair.Value;
		}
		SelectedUnitsText = HospitalHealBlockConst.SelectedUnitsColor + Helper.FormatNumberWithSeparator(total) + "[-]";
		HealEnabled = total > 0;

		Dictionary<ResourceType, long> price = GetPrice();
		// UpdateBlock can run before CreateControls has made the holder; the text and flag still
		// update then.
		if (_priceHolder != null)
		{
			_priceHolder.SetPrices(Get(price, ResourceType.Food), Get(price, ResourceType.Wood), Get(price, ResourceType.Metal),
				Get(price, ResourceType.Stone), Get(price, ResourceType.Silver));
		}
	}

	public void HealClick()
	{
		if (_selected.Count == 0 || Server.BasePlugin.IsWaitCommand)
			return;
		foreach (KeyValuePair<ResourceType, long> pair in GetPrice())
		{
			// A single missing resource is enough to stop the send and offer the buy panel
			// instead.
			if (!PriceSlot.CityHas(pair.Key, pair.Value))
			{
				OpenResourceHandler();
				return;
			}
		}
		// A copy is sent, so a later UpdateBlock clearing _selected does not touch the dictionary
		// handed to the call.
		CoreBase.Server.Recovery.Recover(Data.CityId, new Dictionary<UnitId, long>(_selected), ObtainType.Resources);
	}

	public void HealForGoldClick()
	{
		if (_selected.Count == 0 || Server.BasePlugin.IsWaitCommand)
			return;
		// Paying in gold skips the resource check.
		CoreBase.Server.Recovery.Recover(Data.CityId, new Dictionary<UnitId, long>(_selected), ObtainType.Money);
	}

	private void OpenResourceHandler()
	{
		var obtains = new Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>(EnumComparer.UnitId);
		foreach (KeyValuePair<UnitId, long> pair in _selected)
			obtains[pair.Key] = new DictionaryInfo.RecoveryUnitObtainsData(CoreBase.Game.Dictionary.Units[pair.Key], pair.Value);
		PanelManager.OpenResourceBuyPanel(Data.CityId, obtains);
	}

	private Dictionary<ResourceType, long> GetPrice()
	{
		var price = new Dictionary<ResourceType, long>();
		foreach (KeyValuePair<UnitId, long> pair in _selected)
		{
			// Each unit's obtain data comes from its dictionary entry and chosen count; data
			// without resources adds nothing.
			var obtains = new DictionaryInfo.RecoveryUnitObtainsData(CoreBase.Game.Dictionary.Units[pair.Key], pair.Value);
			if (obtains.Resources == null)
				continue;
			// Amounts are added per resource type across units. If one unit lists food 10 and
			// another lists food 4 and wood 2, the price is food 14 and wood 2.
			foreach (KeyValuePair<ResourceType, long> resource in obtains.Resources)
				price[resource.Key] = Get(price, resource.Key) + resource.Value;
		}
		return price;
	}

	/// <summary>
	/// A type absent from the price reads as 0, and the holder makes no slot for a price of 0.
	/// </summary>
	private static long Get(Dictionary<ResourceType, long> price, ResourceType type)
	{
		long value;
		return price.TryGetValue(type, out value) ? value : 0;
	}
}
