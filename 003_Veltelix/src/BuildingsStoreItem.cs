/*
 * Fills one shop entry from a building and keeps that building, so a tap can open its panel.
 * SetBuilding sets the name, description and lock state through EZData properties the prefab binds
 * to. Click does nothing until SetBuilding has stored a building.
 */
using EZData;
using UnityEngine;

/// <summary>
/// A building on offer in the placement shop: picture, name, description, and whether the city
/// meets its requirements. A tap opens the building's panel to build it on the chosen plot.
/// </summary>
public class BuildingsStoreItem : DynamicControl
{
	/// <summary>
	/// Each bound value lives in its own property object. The public getters below hand out that
	/// same instance on every read.
	/// </summary>
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<bool> _privateIsLockedProperty = new Property<bool>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public BuildingsStoreItem()
		: base("BuildingsStorePanel/BuildingsStoreItem")
	{
	}

	public DictionaryInfo.Building Building { get; private set; }

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	public Property<bool> IsLockedProperty { get { return _privateIsLockedProperty; } }
	public bool IsLocked { get { return IsLockedProperty.GetValue(); } set { IsLockedProperty.SetValue(value); } }

	public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }

	public void SetBuilding(DictionaryInfo.Building building, int cityId)
	{
		Building = building;
		Name = DataHelper.GetBuildingName(building);
		Description = DataHelper.GetBuildingDescription(building);
		// Level 1 is asked for because the building is not standing yet. Locked means at least one
		// unmet requirement. A null result counts as unlocked.
		DictionaryInfo.Condition problems = DataHelper.GetUpgradeProblems(cityId, 1, building);
		IsLocked = problems != null && problems.Requirements.Count > 0;
	}

	public void Click()
	{
		// The city and plot come from this control's Data, not from the cityId given to
		// SetBuilding.
		if (Building != null)
			PanelManager.OpenBuildingPanel(Data.CityId, Data.PlacementId, Building);
	}
}
