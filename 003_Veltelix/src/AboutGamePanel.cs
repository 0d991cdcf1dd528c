/// <summary>
/// About the game, from the main menu: version, player id and the policy and rules links.
/// </summary>
public class AboutGamePanel : CaptionPanel
{
	public AboutGameBlock Block { get; private set; }

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Menu_Dialog.AboutGame;
		Block = AddChild(IoCSetup.Resolve<AboutGameBlock>());
	}
}
