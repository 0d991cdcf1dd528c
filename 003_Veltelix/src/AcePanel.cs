/// <summary>
/// An ace of the pantheon (Data "ace"): picture, upgrade, bonuses and summoning.
/// </summary>
public class AcePanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = (string)Language.PantheonAes.Aes_Name[Data.Get<DictionaryInfo.Ace>("ace").Id];
		AddChild(IoCSetup.Resolve<AcePanelConent>());
	}
}
