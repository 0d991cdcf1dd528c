/*
 * Shared base for red attack-style buttons. OnClick runs the subclass's OnClickInternal, but first
 * asks for confirmation in some kingdom cases. It also offers the low-level target check that
 * subclasses call before opening a march panel.
 */
using System;
using EZData;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace World.Buttons
{
	public abstract class WorldAttackButtonBlockBase : WorldActionButtonBlock
	{
		protected WorldAttackButtonBlockBase(string text, bool enabled = true)
			: base(ButtonType.Red, text, enabled)
		{
		}

		protected abstract void OnClickInternal();

		public override void OnClick()
		{
			// Confirmation is asked only when the target is a Wonder, the player's current city
			// has a phantom, and both sit on the same Z coordinate.
			if (base.Data != null && base.Data.WorldLocation.Data.Type == LocationType.Wonder && CoreBase.Game.User.CurrentCity.CityPhantom != null && CoreBase.Game.User.CurrentCity.Point.Z == base.Data.WorldLocation.Data.Point.Z)
			{
				ShowKingdomsAlertDialog(OnClickInternal);
			}
			else
			{
				OnClickInternal();
			}
		}

		protected virtual void ShowKingdomsAlertDialog(Action action)
		{
			// The message is picked in order: alliance battle active, then kingdom revenge, then
			// the default. GoOn closes the dialog and then runs the action; Cancel closes it with
			// the close sound.
			PanelManager.OpenAlertDialog(Language.Message.Attention, AllianceBattleHelper.GetSuitable().IsActive() ? Language.Message.AttackEnemyOrdenInAnotherKingdom : (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsRevenge() ? Language.KingdomsWar.YouCannotGetPointsAndCapturePlaceOfPowerInEnemyKingdom_Text : Language.KingdomsWar.YouCannotCapturePlaceOfPowerInEnemyKingdom_Text), delegate
			{
				PanelManager.Back();
				action();
			}, Language.Common.GoOn, delegate
			{
				PanelManager.Back();
				SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
			}, Language.Common.Cancel, true);
		}

		/// <summary>
		/// Returns true when it has shown the dialog, and callers then stop. That happens for an
		/// Event location whose owner's city level is 5 or below and who is not in the player's
		/// alliance.
		/// </summary>
		protected bool CheckPlayerLessThanLevelSix(MarchType marchType)
		{
			if (base.Data.WorldLocation.Data.Type == LocationType.Event && base.Data.WorldLocation.Data.User.CityLevel <= 5 && !DataHelper.IsAllianceMember(base.Data.WorldLocation))
			{
				PanelManager.ShowPlayerLessThanLevelSixDialog(this, base.Data.WorldLocation, marchType);
				return true;
			}
			return false;
		}
	}
}
