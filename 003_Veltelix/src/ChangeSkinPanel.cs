/// <summary>
/// The hero's appearance: the skins to choose from (ChangeSkinContent).
/// </summary>
public class ChangeSkinPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.PalaceWarrior_Dialog.ChangeHeroAppearance;
		AddChild(IoCSetup.Resolve<ChangeSkinContent>());
	}
}
