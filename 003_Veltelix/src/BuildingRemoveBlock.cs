/*
 * Offers the removal of a built, removable city building that is neither being built nor pulled
 * down. A click opens the delete dialog for it.
 */
using Data;

/// <summary>
/// Offers to pull a removable building down (the delete dialog chooses dismantling or the torch).
/// </summary>
public class BuildingRemoveBlock : BaseBlock
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public BuildingRemoveBlock()
		: base("BuildingsPanel/RemoveBlock")
	{
	}

	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void BuildingsUpdated()
	{
		base.BuildingsUpdated();
		if (Data == null)
			return;
		BuildingData data = Data.Get<BuildingData>("buildingData");
		// Alliance buildings, a plot without a building, and a building in either queue all hide
		// the block.
		Visible = data != null && data.Building.Removable && !data.IsAllianceBuilding
			&& DataHelper.GetQueueBuilding(data.Key, Data.CityId) == null && DataHelper.GetDestroyBuilding(data.Key, Data.CityId) == null;
		Text = Language.BuildingInfo.YouCanRemoveBuilding;
	}

	public void RemoveClick()
	{
		BuildingData data = Data.Get<BuildingData>("buildingData");
		// A panel that has no built building opens nothing.
		if (data != null)
			PanelManager.OpenDeleteBuildingDialog(data);
	}
}
