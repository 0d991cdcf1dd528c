using System;

/// <summary>
/// A question in two texts (a message and the question itself) with two buttons. The left
/// (yes) button runs its action after the dialog closes; the right one closes it, running the
/// no-action when one is given.
/// </summary>
public class DoubleTextedAlertDialog : TextButtonsDialog
{
	public static void Show(string message, string question, EmptyHandler leftClicked, string sound, string leftText, string rightText)
	{
		ShowImproved(Language.Message.Attention, message + "\n" + question, leftClicked != null ? new Action(leftClicked) : null, sound, leftText, rightText, false, false, null);
	}

	/// <summary>
	/// The two flags are kept for the callers; the layout does not change with them.
	/// </summary>
	public static void ShowImproved(string caption, string text, Action yesClicked, string sound, string yesText, string noText,
		bool leftRed, bool rightRed, Action noClicked)
	{
		var data = new PanelData();
		data.Set("caption", caption);
		data.Set("text", text);
		data.Set("yesClicked", yesClicked);
		data.Set("noClicked", noClicked);
		data.Set("yesText", yesText);
		data.Set("noText", noText);
		if (!string.IsNullOrEmpty(sound))
			SoundManager.Instance.PlaySoundByName(sound);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<DoubleTextedAlertDialog>(), data);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Data.Get<string>("caption"));
		AddText(Data.Get<string>("text"));
		AddButton(Data.Get<string>("yesText"), YesClick, "Common/GreenBigButton");
		AddButton(Data.Get<string>("noText"), NoClick);
		AddBottom();
	}

	public void YesClick()
	{
		Action yes = Data.Get<Action>("yesClicked");
		PanelManager.Back();
		if (yes != null)
			yes();
	}

	public void NoClick()
	{
		Action no = Data.Get<Action>("noClicked");
		PanelManager.Back();
		if (no != null)
			no();
	}

	public override void CloseClick()
	{
		NoClick();
	}
}
