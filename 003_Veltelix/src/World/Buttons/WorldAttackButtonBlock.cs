/*
 * Attack button: checks that a march can be sent, then routes through the competition manager's
 * late-teleport check before AttackAction opens the send-units panel.
 */
using EZData;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API;

namespace World.Buttons
{
	public class WorldAttackButtonBlock : WorldAttackButtonBlockBase
	{
		public WorldAttackButtonBlock(bool enabled = true)
			: base(Language.Common.ToAttack, enabled)
		{
		}

		protected override void OnClickInternal()
		{
			// The conditions short-circuit from left to right, so Data and WorldLocation are known
			// to be non-null before they are read.
			if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening || base.Data == null || base.Data.WorldLocation == null || !MarchManager.CanAttackCity(base.Data.WorldLocation.Data) || !MarchManager.CanSendMarch(base.Data.CityId, true))
			{
				return;
			}
			SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
			if (!DataHelper.HasUnits(MarchType.Attack))
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces, delegate
				{
					PanelManager.Back();
					SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
				}, Language.Common.Close);
				return;
			}
			if (base.Data == null)
			{
				PanelManager.ShowImposibleAction();
				return;
			}
			CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy(AttackAction, base.Data.WorldLocation);
		}

		private void AttackAction(bool showNoPointDialog = false)
		{
			if (base.Data == null)
			{
				PanelManager.ShowImposibleAction();
			}
			else if (showNoPointDialog || !CheckPlayerLessThanLevelSix(MarchType.Attack))
			{
				PanelManager.ShowWorldSendUnitsPanel(base.Data.WorldLocation, MarchType.Attack);
			}
		}
	}
}
