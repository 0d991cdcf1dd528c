/// <summary>
/// Asks before a new ace (Data "aceId") is summoned in place of the active one ("activeAceId");
/// Yes runs Data "yesClicked".
/// </summary>
public class HasAlreadyActiveAceDialog : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.Message.Attention);
		AddText(string.Format("{0} → {1}", (string)Language.PantheonAes.Aes_Name[Data.Get<int>("activeAceId")], (string)Language.PantheonAes.Aes_Name[Data.Get<int>("aceId")]));
		AddText(Language.PantheonAes.SummoningNewAesCancelsCurrentBlessing);
		AddButton(Language.Common.Yes, YesClick, "Common/GreenBigButton");
		AddButton(Language.Common.Noo, PanelManager.Back);
		AddBottom();
	}

	public void YesClick()
	{
		EmptyHandler yes = Data.Get<EmptyHandler>("yesClicked");
		PanelManager.Back();
		if (yes != null)
			yes();
	}
}
