/// <summary>
/// The terms of use the player accepts before the city opens (Data "accepted" runs on accept).
/// </summary>
public class TermsOfUseDialog : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.Common.TermsOfUse);
		AddText(CoreBase.Params.TermsOfUseUrl);
		AddButton(Language.Common.TermsOfUse, () => UnityEngine.Application.OpenURL(CoreBase.Params.TermsOfUseUrl));
		AddButton(Language.Common.PrivacyPolicy, () => UnityEngine.Application.OpenURL(Language.Message.PrivacyPolicy_Link));
		AddButton(Language.Common.Apply, AcceptClick, "Common/GreenBigButton");
		AddBottom();
	}

	public void AcceptClick()
	{
		EmptyHandler accepted = Data.Get<EmptyHandler>("accepted");
		// Back leaves the terms open (PanelManager), so the accepted dialog closes itself.
		PanelManager.Close(this);
		if (accepted != null)
			accepted();
	}

	/// <summary>
	/// The terms stay until they are accepted.
	/// </summary>
	public override void CloseClick()
	{
	}
}
