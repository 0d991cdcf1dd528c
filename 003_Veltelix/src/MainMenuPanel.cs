/// <summary>
/// The main menu: the menu entries (MainMenuContent) on the background the game's version makes.
/// </summary>
public class MainMenuPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.BottomPanel.Menu;
		CreateBackground().AddChild(new MainMenuContent());
	}

	protected virtual DynamicControl CreateBackground()
	{
		return AddChild(new BackgroundControl());
	}
}
