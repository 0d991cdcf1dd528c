/// <summary>
/// The titles a king can still give, to grant one to the player of the panel's world location
/// ("selectedUser").
/// </summary>
public class DignitySelectPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		DontCleanPanel = false;
		base.CreateControls();
		Caption = Language.PlaceOfPower_Title_Dialog.Tab_Title;
		IsFlexibleWidth = IsFlexibleHeight = true;
		BackgroundControl bg = AddChild(new BackgroundControl());
		bg.AddChild(new VBorderSpacingControl(17));
		bg.AddChild(IoCSetup.Resolve<DignityListContent>(false));
	}
}
