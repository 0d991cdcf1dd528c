using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The shop opened for an item a process lacks (Data "requiredItemId", "requiredQuantity"): the
/// items of the same group, to buy or use, under the caption "captionName".
/// </summary>
public class RequirementItemPanel : CaptionPanel
{
	protected DynamicControl _background;
	protected ItemShopContentContainerized _content;

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Data.Get<string>("captionName");
		_background = AddChild(new DynamicControl("EmptyControlWithBackground"));
		_background.IsFlexibleWidth = _background.IsFlexibleHeight = true;
		IoCSetup.Resolve<IRequirementItemPanelHelper>().AddTopBorder(_background);
		IoCSetup.Resolve<IRequirementItemContentHelper>().AddUpSpacing(_background);
		_content = _background.AddChild(new ItemShopContentContainerized());
		_content.CloseItemShop = PanelManager.Back;
		RebuildItems(false);
	}

	protected override void Reset()
	{
		base.Reset();
		RebuildItems(true);
	}

	private void RebuildItems(bool forceRebuild)
	{
		ItemGroup group = Data.Get<ItemGroup>("itemGroup");
		if (Data.Get<ItemType>("itemType") == ItemType.None || group == ItemGroup.Unknown)
			return;
		_content.RebuildItems(false, group, forceRebuild);
	}
}
