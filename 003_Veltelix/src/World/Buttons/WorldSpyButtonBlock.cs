/*
 * Spy button: after the march checks it goes through the competition manager's late-teleport check
 * and then opens the send-units panel for a spy march.
 */
using JetBrains.Annotations;
using Braredex.Vikings.Server.API;

namespace World.Buttons
{
	public class WorldSpyButtonBlock : WorldAttackButtonBlockBase
	{
		public WorldSpyButtonBlock(bool enabled = true)
			: base(Language.Common.Spy, enabled)
		{
		}

		protected override void OnClickInternal()
		{
			// Passes a different flag set to CanSendMarch than the attack and reinforce buttons
			// do.
			if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening || base.Data == null || base.Data.WorldLocation == null || !MarchManager.CanAttackCity(base.Data.WorldLocation.Data) || !MarchManager.CanSendMarch(base.Data.CityId, false, true))
			{
				return;
			}
			SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
			CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy(SpyAction, base.Data.WorldLocation);
		}

		/// <summary>
		/// No low-level check is made, and showNoPointDialog is ignored.
		/// </summary>
		private void SpyAction(bool showNoPointDialog = false)
		{
			PanelManager.ShowWorldSendUnitsPanel(base.Data.WorldLocation, MarchType.Spy);
		}
	}
}
