/// <summary>
/// Deleting the player's profile, in two steps (Data "step"): the warning, then the last question
/// that sends the deletion.
/// </summary>
public class DeleteProfilePanel : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.Common.DeleteProfile);
		int step = Data.Get<int>("step");
		AddText(step == 0 ? Language.GameAccountConnection_Dialog.YoursGameProgressWasntSavedAndWillBeLost : Language.GameAccountConnection_Dialog.YoursGameProgressWasntSavedAndWillBeLost_qtn);
		AddButton(Language.Common.Delete, DeleteClick, "Common/RedBigButton");
		AddButton(Language.Common.Cancel, PanelManager.Back);
		AddBottom();
	}

	public void DeleteClick()
	{
		int step = Data.Get<int>("step");
		PanelManager.Back();
		if (step == 0)
			PanelManager.DeleteUserProfile(1);
		else
			CoreBase.Server.User.DeleteProfile();
	}
}
