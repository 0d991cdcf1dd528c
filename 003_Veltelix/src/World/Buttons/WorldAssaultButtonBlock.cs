/*
 * Onslaught button on a world location. After basic march and unit checks, it either passes
 * StormAction to the competition manager, which leads to the assault start time panel, or opens a
 * dialog listing the requirements the player does not yet meet.
 */
using System;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace World.Buttons
{
	public class WorldAssaultButtonBlock : WorldAttackButtonBlockBase
	{
		private bool IsWonderOrThrone
		{
			get
			{
				// Wonder, EmperorWonder and Throne targets are judged by a smaller requirement
				// set.
				return base.Data.WorldLocation.Data.Type == LocationType.Wonder || base.Data.WorldLocation.Data.Type == LocationType.EmperorWonder || base.Data.WorldLocation.Data.Type == LocationType.Throne;
			}
		}

		public WorldAssaultButtonBlock(bool enabled = true)
			: base(Language.Common.Onslaught, enabled)
		{
		}

		protected override void OnClickInternal()
		{
			// These checks fail silently, with no dialog.
			if (PanelManager.Instance.IsPanelOpening || !MarchManager.CanAttackCity(base.Data.WorldLocation.Data) || !MarchManager.CanSendMarch(base.Data.CityId, true))
			{
				return;
			}
			if (!DataHelper.HasUnits(MarchType.Attack))
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces, delegate
				{
					PanelManager.Back();
					SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
				}, Language.Common.Close);
				return;
			}
			// An existing assault creator march from this city ends the click with no feedback.
			if (MarchManager.IsAssaultCreatorMarchExist(base.Data.CityId))
			{
				return;
			}
			Data.BuildingData buildingByType = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, CoreBase.Game.User.CurrentCityId);
			// The own city needs a MilitaryBlock building that has a current level.
			bool flag = buildingByType != null && buildingByType.CurrentLevelBuilding != null;
			bool flag2 = CoreBase.Game.User.Alliance != null;
			Data.UserData user = base.Data.WorldLocation.Data.User;
			// A non-special target qualifies when its city level is above 14, or when its owner's
			// alliance has a non-empty name.
			bool flag3 = !IsWonderOrThrone && user.CityLevel > 14;
			Data.AllianceData alliance = user?.Alliance;
			bool flag4 = alliance != null && alliance.Name != string.Empty;
			// Requires the building and alliance membership, plus either a special target or one
			// of the two target conditions. For example, a level 15 target with no alliance passes
			// through flag3.
			if (flag && flag2 && (IsWonderOrThrone || flag3 || flag4))
			{
				CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy(StormAction, base.Data.WorldLocation);
				return;
			}
			SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
			if (IsWonderOrThrone)
			{
				// For special targets, only the two own-side requirements are shown.
				PanelManager.OpenAssaultRequirementsDialog(flag, flag2);
			}
			else
			{
				PanelManager.OpenAssaultRequirementsDialog(flag, flag2, flag3, flag4);
			}
		}

		/// <summary>
		/// Called back by the competition check. It opens the start time panel with the
		/// AssaultCreator march type unless the low-level dialog takes over. A true
		/// showNoPointDialog skips that check.
		/// </summary>
		private void StormAction(bool showNoPointDialog = false)
		{
			if (base.Data == null)
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleAction, PanelManager.Back, Language.Common.Close);
			}
			else if (showNoPointDialog || !CheckPlayerLessThanLevelSix(MarchType.AssaultCreator))
			{
				PanelData panelData = new PanelData();
				panelData.CityId = CoreBase.Game.User.CurrentCityId;
				panelData.WorldLocation = base.Data.WorldLocation;
				panelData.Set("marchType", MarchType.AssaultCreator);
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectAssaultStartTimePanel>(), panelData);
			}
		}
	}
}
