/*
 * Asks whether to replace the running boost of a type. CreateControls reads the callback and the
 * boost type from the dialog's data once, then lays out the caption, the two messages and the Yes
 * and No buttons. Yes goes back and then runs the callback; No and the caption's close button only
 * go back.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Asks before a boost replaces the running boost of its type (Data "boostType"); Yes runs Data
/// "yesClicked".
/// </summary>
public class ActivateBoostDialog : CompactDialog
{
	/// <summary>
	/// Kept from the data so the Yes handler can still call it after the dialog has gone back.
	/// </summary>
	private Action _yesClicked;

	public ActivateBoostDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_yesClicked = Data.Get<Action>("yesClicked");
		BoostType boostType = Data.Get<BoostType>("boostType");

		var caption = new DialogCaptionControl(Language.Boosts.BoostIsActivated);
		caption.CloseClicked += PanelManager.Back;
		AddCompactControl(AddChild(caption));
		DynamicControl bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(20)));
		AddCompactControl(bg.AddChild(new MessageBlock(string.Format("{0} {1}", Language.Boosts.YouHaveActiveBoostOfThisCategory,
			(string)Language.Boosts.BoostsName[(int)boostType]))));
		AddCompactControl(bg.AddChild(new MessageBlock(Language.Boosts.YouSureYouWantToActivateNewBoost)));
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(30)));

		var yes = (CommonButton)AddCompactControl(bg.AddChild(new CommonButton("Common/GreenBigButton", Language.Common.Yes)));
		yes.Clicked += YesClickedHandler;
		var no = (CommonButton)AddCompactControl(bg.AddChild(new CommonButton("Common/GreyBigButton", Language.Common.Noo)));
		no.Clicked += PanelManager.Back;
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(40)));
	}

	private void YesClickedHandler()
	{
		// Back comes before the callback, so the callback runs only after this dialog has been
		// left.
		PanelManager.Back();
		// With no callback, Yes only closes the dialog.
		if (_yesClicked != null)
			_yesClicked();
	}
}
