/*
 * Fills a unit tile once at creation, then listens to the units manager and refreshes the count
 * and the lock state on every change. The handler ignores the change's city and unit list, so any
 * units change in any city refreshes every tile. Clean must run to drop the subscription.
 */
using EZData;

/// <summary>
/// A unit tile of the barracks: icon, name and how many the player has; a locked unit is greyed.
/// Tapping it opens the unit's panel, where it is trained.
/// </summary>
public class BarrackUnitListItem : DynamicControl
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateIconProperty = new Property<string>();
	private readonly Property<string> _privateYouHaveValueProperty = new Property<string>();
	private readonly Property<bool> _privateIsLockedProperty = new Property<bool>();

	public BarrackUnitListItem(DictionaryInfo.Unit unit)
		: base("BuildingsPanel/Barrack/BarrackUnitListItem")
	{
		Unit = unit;
	}

	public DictionaryInfo.Unit Unit { get; private set; }

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> IconProperty { get { return _privateIconProperty; } }
	public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	public Property<string> YouHaveValueProperty { get { return _privateYouHaveValueProperty; } }
	public string YouHaveValue { get { return YouHaveValueProperty.GetValue(); } set { YouHaveValueProperty.SetValue(value); } }

	public Property<bool> IsLockedProperty { get { return _privateIsLockedProperty; } }
	public bool IsLocked { get { return IsLockedProperty.GetValue(); } set { IsLockedProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Name = DataHelper.GetUnitName(Unit);
		Icon = DataHelper.GetUnitIcon(Unit);
		UpdateUnitsCount();
		UpdateUnitLock();
		CoreBase.Game.UnitsManager.Changed += UnitsChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.UnitsManager.Changed -= UnitsChangedHandler;
		base.Clean();
	}

	public void Click()
	{
		// IsLocked is read from the binding, so it reflects the latest units change.
		PanelManager.OpenUnitDetails(Data.CityId, Unit.Id, true, IsLocked, false, true);
	}

	protected virtual void UpdateUnitsCount()
	{
		var unit = DataHelper.GetUnitById(Unit.Id, Data.CityId);
		// A city without a record of the unit shows a count of 0 rather than failing; larger
		// counts get the helper's digit separators.
		YouHaveValue = Language.BuildingInfo.YouHave + Helper.FormatNumberWithSeparator(unit != null ? unit.Count : 0);
	}

	protected virtual void UpdateUnitLock()
	{
		// Locked follows only the dictionary's Enabled flag, not how many units the player has.
		IsLocked = !Unit.Enabled;
	}

	private void UnitsChangedHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<Braredex.Vikings.Server.API.Dictionary.UnitId> units)
	{
		UpdateUnitsCount();
		UpdateUnitLock();
	}
}
