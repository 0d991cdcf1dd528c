/// <summary>
/// The boosts of the city by category (military, resources, development, hero, favourites).
/// </summary>
public class BoostPanel : CaptionPanel
{
	protected BoostPanelContentWithCategories _content;

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Boosts.BoostsWinName;
		_content = AddChild(IoCSetup.Resolve<BoostPanelContentWithCategories>());
		_content.IsFlexibleWidth = _content.IsFlexibleHeight = true;
	}
}
