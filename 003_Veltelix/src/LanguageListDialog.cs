/// <summary>
/// The language choice of the settings: the list of known languages in a background, between the
/// spacings the game's override lays out.
/// </summary>
public class LanguageListDialog : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Settings_Dialog.LanguageChange;
		var background = CreateBackground();
		ScrollTopSpacing(background);
		background.AddChild(new LanguageListContent());
		ScrollBottomSpacing(background);
	}

	protected virtual DynamicControl CreateBackground()
	{
		return AddChild(new DynamicControl("EmptyControl"));
	}

	protected virtual void ScrollTopSpacing(DynamicControl control)
	{
	}

	protected virtual void ScrollBottomSpacing(DynamicControl control)
	{
	}
}
