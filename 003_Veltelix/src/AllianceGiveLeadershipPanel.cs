/*
 * Lists every member except the player and skips entries without a user. Choosing one opens a
 * confirmation whose yes action sends the change of leader and then leaves both the alert and this
 * panel.
 */
using Data;

/// <summary>
/// The leader hands the clan to another member; with "leaveAlliance" he leaves the clan
/// afterwards.
/// </summary>
public class AllianceGiveLeadershipPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Alliance_PlayerIn_Dialog.TransferPower;
		IsFlexibleWidth = IsFlexibleHeight = true;
		BackgroundControl bg = AddChild(new BackgroundControl());
		Scroll scroll = bg.AddChild(new Scroll());
		foreach (AllianceMemberData member in CoreBase.Game.User.AllianceMembers.List)
		{
			if (member.User == null || member.User.Id == CoreBase.Game.User.Id)
			{
				continue;
			}
			var item = scroll.AddChild(IoCSetup.Resolve<AllianceGiveLeadershipItem>(member.User));
			item.Selected += MemberSelectedHandler;
		}
	}

	private void MemberSelectedHandler(UserData user)
	{
		// Read before the alert opens and captured by the yes action.
		bool leave = Data.Get<bool>("leaveAlliance");
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Alliance_PlayerIn_Dialog.TransferPower + " " + DataHelper.GetUserName(user) + "?", () =>
		{
			CoreBase.Server.Alliance.ChangeLeader(user.Id);
			PanelManager.Back();
			// The first Back leaves the alert, as its no button does; the second leaves this
			// panel.
			PanelManager.Back();
			if (leave)
			{
				CoreBase.Server.Alliance.LeaveAlliance();
			}
		}, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
	}
}
