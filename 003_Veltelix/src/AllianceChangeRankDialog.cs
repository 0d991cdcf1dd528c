using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// Chooses a new rank for a clansman ("allianceMemberData" of the panel data): one button for each
/// rank below the player's own but the member's present one.
/// </summary>
public class AllianceChangeRankDialog : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		var member = Data.Get<AllianceMemberData>("allianceMemberData");
		AddCaption(Language.Alliance_PlayerIn_Dialog.ChangingPositions);
		AddText(DataHelper.GetUserName(member.User));
		AddText(Language.Alliance_PlayerIn_Dialog.ChooseTitleForThisJarl);
		for (AllianceMemberRoleType role = AllianceMemberRoleType.Rang4; role <= AllianceMemberRoleType.Rang1; role++)
		{
			AllianceMemberRoleType chosen = role;
			if (role > CoreBase.Game.User.AllianceRole && role != member.Role)
			{
				AddButton(AllianceMemberItem.RankText(role), () =>
				{
					PanelManager.Back();
					CoreBase.Server.Alliance.ChangeUserRole(member.User.Id, chosen);
				});
			}
		}
		AddBottom();
	}
}
