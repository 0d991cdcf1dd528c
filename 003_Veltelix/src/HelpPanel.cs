/// <summary>
/// The help screen of the main menu: the help, support and community links.
/// </summary>
public class HelpPanel : CaptionPanel
{
	public HelpBlock Block { get; private set; }

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Menu_Dialog.Help;
		Block = AddChild(IoCSetup.Resolve<HelpBlock>());
	}
}
