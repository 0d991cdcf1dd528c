/// <summary>
/// Warns that attacking a player who moved into the kingdom after the war was announced brings no
/// points; the answer goes to "confirmHandler". "Do not show again" turns the warning off for the
/// run.
/// </summary>
public class LateEnemyTeleportDialog : AlertDialog
{
	/// <summary>
	/// False once the player asked not to be warned again.
	/// </summary>
	public static bool IsAllowDialogShow = true;

	protected override void CreateControls()
	{
		var confirmHandler = Data.Get<ParameterHandler<bool>>("confirmHandler");
		Data.Set("caption", Language.Message.Attention);
		Data.Set("text", Language.TeleportToOldKingdoms_Dialog.DoesNotBattleMovedAfterAnnouncCompetitionAttackNotGivePoints_Question);
		Data.Set("yesText", Language.Common.Yes);
		Data.Set("yesAction", (System.Action)(() =>
		{
			PanelManager.Back();
			confirmHandler(true);
		}));
		Data.Set("noText", Language.Common.Noo);
		Data.Set("noAction", (System.Action)(() =>
		{
			PanelManager.Back();
			confirmHandler(false);
		}));
		Data.Set("noMoreText", Language.TeleportToOldKingdoms_Dialog.DoNotShowThisMessage);
		base.CreateControls();
	}

	public void DoNotShowAgainClick()
	{
		IsAllowDialogShow = false;
	}
}
