/*
 * Keeps the counts chosen on the resurrection rows, their total, and the gold price of raising
 * them. The price is each unit's lazaret costs turned into gold and multiplied by its count. The
 * all-or-none button only raises events, and the owner must answer with a new UpdateBlock.
 * ResurrectClick sends a copy of the choice for gold, unless the choice is empty or a command is
 * awaited.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The resurrection order: how many fallen are chosen against what may be raised, the buttons that
/// choose all or none (SelectAllUnitsChanged, RemoveAllUnitsChanged), and the one that raises them
/// for gold, at the price shown (DonatePrice: the gold price of each unit's hospital costs).
/// </summary>
public class HospitalResurrectBlock : DynamicControl
{
	/// <summary>
	/// Total of the last UpdateBlock; SelectAllClick decides on it.
	/// </summary>
	protected long _selectedUnitsNumber;
	private readonly Dictionary<UnitId, long> _selected = new Dictionary<UnitId, long>(EnumComparer.UnitId);
	private readonly Property<string> _privateSelectedUnitsTextProperty = new Property<string>();
	private readonly Property<string> _privateTotalUnitsTextProperty = new Property<string>();
	private readonly Property<bool> _privateResurrectEnabledProperty = new Property<bool>();
	private readonly Property<string> _privateDonatePriceProperty = new Property<string>();

	public HospitalResurrectBlock()
		: base("BuildingsPanel/Hospital/HospitalResurrectBlock")
	{
	}

	public event EmptyHandler SelectAllUnitsChanged;

	public event EmptyHandler RemoveAllUnitsChanged;

	public Property<string> SelectedUnitsTextProperty { get { return _privateSelectedUnitsTextProperty; } }
	public string SelectedUnitsText { get { return SelectedUnitsTextProperty.GetValue(); } set { SelectedUnitsTextProperty.SetValue(value); } }

	public Property<string> TotalUnitsTextProperty { get { return _privateTotalUnitsTextProperty; } }
	public string TotalUnitsText { get { return TotalUnitsTextProperty.GetValue(); } set { TotalUnitsTextProperty.SetValue(value); } }

	public Property<bool> ResurrectEnabledProperty { get { return _privateResurrectEnabledProperty; } }
	public bool ResurrectEnabled { get { return ResurrectEnabledProperty.GetValue(); } set { ResurrectEnabledProperty.SetValue(value); } }

	public Property<string> DonatePriceProperty { get { return _privateDonatePriceProperty; } }
	public string DonatePrice { get { return DonatePriceProperty.GetValue(); } set { DonatePriceProperty.SetValue(value); } }

	/// <summary>
	/// The capacity is only shown as the total text; nothing here caps the chosen counts by it.
	/// </summary>
	public virtual void UpdateBlock(Dictionary<UnitId, long> units, long capacity)
	{
		_selected.Clear();
		_selectedUnitsNumber = 0;
		long price = 0;
		foreach (KeyValuePair<UnitId, long> pair in units)
		{
			// Counts of zero or below are left out of the choice, the total and the price.
			if (pair.Value <= 0)
				continue;
			_selected[pair.Key] = pair.Value;
			_selectedUnitsNumber += pair.Value;
			// If GetUpgradeMoney gives 5 for a unit chosen 3 times, 15 is added; a negative result
			// counts as 0, so no unit lowers the price.
			price += System.Math.Max(0, DataHelper.GetUpgradeMoney(CoreBase.Game.Dictionary.Units[pair.Key].LazaretCosts)) * pair.Value;
		}
		DonatePrice = Helper.FormatNumberWithSeparator(price);
		SelectedUnitsText = _selectedUnitsNumber.ToString();
		TotalUnitsText = capacity.ToString();
		ResurrectEnabled = _selectedUnitsNumber > 0;
	}

	/// <summary>
	/// Chooses all while none is chosen, else clears the choice.
	/// </summary>
	public void SelectAllClick()
	{
		// Nothing chosen means choose all, anything chosen means clear; the state here only
		// changes through the owner's next UpdateBlock.
		if (_selectedUnitsNumber == 0)
		{
			if (SelectAllUnitsChanged != null)
				SelectAllUnitsChanged();
		}
		else if (RemoveAllUnitsChanged != null)
		{
			RemoveAllUnitsChanged();
		}
	}

	public void ResurrectClick()
	{
		if (_selected.Count == 0 || Server.BasePlugin.IsWaitCommand)
			return;
		// A copy is sent, so clearing _selected later does not alter what was handed to the call.
		CoreBase.Server.Resurrection.Resurrect(Data.CityId, new Dictionary<UnitId, long>(_selected), ObtainType.Money);
	}
}
