/*
 * Lists the user's alliance members in a scroll, leaving out the user and entries without a user.
 * Selecting one asks for confirmation, then sends the transfer for the point of the panel's
 * location.
 */
using Data;

/// <summary>
/// The clansmen the throne can be handed to; choosing one transfers the throne of the panel's
/// location to him.
/// </summary>
public class TransferThroneContent : DynamicControl
{
	public TransferThroneContent() : base("EmptyControlWithBackground")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new VBorderSpacingControl(14));
		Scroll scroll = AddChild(new Scroll());
		foreach (AllianceMemberData member in CoreBase.Game.User.AllianceMembers.List)
		{
			if (member.User == null || member.User.Id == CoreBase.Game.User.Id)
			{
				continue;
			}
			var item = scroll.AddChild(IoCSetup.Resolve<AllianceGiveLeadershipItem>(member.User));
			item.Selected += UserSelectedHandler;
		}
	}

	private void UserSelectedHandler(UserData user)
	{
		// The point is read before the dialog opens, so the request uses the location that was
		// shown when the member was chosen.
		Point point = Data.WorldLocationPoint;
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.EmperorKingdom.TransferThroneJotunheim + " " + DataHelper.GetUserName(user) + "?", () =>
		{
			CoreBase.Server.ThronePlugin.TransferThrone(user.Id, point);
			// After sending, it goes back two panels: past the alert and one more.
			PanelManager.Back();
			PanelManager.Back();
		}, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
	}
}
