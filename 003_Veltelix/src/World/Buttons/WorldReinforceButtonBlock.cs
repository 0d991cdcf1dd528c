/*
 * Reinforcement button: after the march checks, it opens the send-units panel for a reinforcement.
 * For some location types it first asks the server how many defenders are present.
 */
using System;
using Veltelix.Framework;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace World.Buttons
{
	public class WorldReinforceButtonBlock : WorldAttackButtonBlockBase
	{
		public WorldReinforceButtonBlock(bool enabled = true)
			: base(Language.Common.Reinforcement, enabled)
		{
		}

		protected override void OnClickInternal()
		{
			if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening || base.Data == null || base.Data.WorldLocation == null || !MarchManager.CanAttackCity(base.Data.WorldLocation.Data) || !MarchManager.CanSendMarch(base.Data.CityId, true))
			{
				return;
			}
			// Either attack units or spy units are enough to go on.
			if (!DataHelper.HasUnits(MarchType.Attack) && !DataHelper.HasUnits(MarchType.Spy))
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces, delegate
				{
					PanelManager.Back();
					SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
				}, Language.Common.Close);
			}
			else
			{
				// The low-level check runs here directly, and the competition manager is not
				// consulted.
				if (CheckPlayerLessThanLevelSix(MarchType.Attack))
				{
					return;
				}
				SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
				if (base.Data == null)
				{
					PanelManager.ShowImposibleAction();
					return;
				}
				// Taken into a local so the server callback uses the location chosen at click
				// time.
				Data.WorldLocationData worldLocation = base.Data.WorldLocation;
				// Types listed in MaxDefendersWarnings need a defender count first. The panel
				// opens when the count is below the MaxDefendersCountForPhantomAttack constant;
				// otherwise that type's warning is shown. For example, with a limit of 5, a count
				// of 4 opens the panel and 5 warns.
				if (Constants.MaxDefendersWarnings.ContainsKey(worldLocation.Data.Type))
				{
					AddRequest(new DefendersCountRequest(base.Data.WorldLocationPoint, delegate(int count)
					{
						if (count < CoreBase.Game.Dictionary.GetConstant(CommonConstants.MaxDefendersCountForPhantomAttack))
						{
							PanelManager.ShowWorldSendUnitsPanel(worldLocation, MarchType.Reinforcement);
						}
						else
						{
							PanelManager.OpenWarningDialog(Constants.MaxDefendersWarnings[worldLocation.Data.Type]);
						}
					}));
				}
				else
				{
					PanelManager.ShowWorldSendUnitsPanel(worldLocation, MarchType.Reinforcement);
				}
			}
		}
	}
}
