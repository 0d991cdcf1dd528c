/*
 * Drives the three action buttons shown for a city on the throne map. It relabels and hides the
 * buttons by the viewer's alliance relation and throne access, and turns clicks into march panels.
 * UpdateControls sets _isAllianceMember, which RightClickAction reads later, so labels and click
 * behaviour match only while UpdateControls runs after each data change. CreateControls subscribes
 * to location, alliance and alliance-city events, and Clean removes the same handlers, so the two
 * must stay paired. Attack, spy and storm reach their panels through a competition-manager
 * callback, while reinforcement opens its panel directly.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ThroneLocationButtonBlock : ThreeButtonBlock
{
	/// <summary>
	/// Set in UpdateControls from DataHelper.IsAllianceMember and false until the first update. It
	/// switches the left button between reinforcement and attack and the right one between help and
	/// spy.
	/// </summary>
	private bool _isAllianceMember;

	public ThroneLocationButtonBlock() : base(null)
	{
	}

	public override void LeftClick()
	{
		this.LeftClickAction();
	}

	public override void RightClick()
	{
		this.RightClickAction();
	}

	public override void CenterClick()
	{
		this.CenterClickAction();
	}

	/// <summary>
	/// Needs Data, its WorldLocation and that location's Data to be set. Yields null when the
	/// location has no owning user.
	/// </summary>
	private AllianceData GetLocationAlliance()
	{
		UserData user = this.Data.WorldLocation.Data.User;
		return (user == null ? null : user.Alliance);
	}

	/// <summary>
	/// False when the throne kingdom is not accessible or the current player has no alliance. When
	/// it is false, UpdateControls hides the left, right and both center buttons.
	/// </summary>
	private bool CanAttackUser
	{
		get
		{
			if (!CoreBase.Game.CompetitionsManager.IsThroneKingdomAccesible)
			{
				return false;
			}
			if (!UserExtension.HasAlliance(CoreBase.Game.User))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// True only when the whole chain from Data down to the location's owning user is non-null.
	/// LocationReceivedHandler needs this before it compares user ids.
	/// </summary>
	private bool DataIsActual
	{
		get
		{
			return (this.Data == null || this.Data.WorldLocation == null || this.Data.WorldLocation.Data == null || this.Data.WorldLocation.Data.User == null ? false : true);
		}
	}

	/// <summary>
	/// Width is fixed at 570. Height is 150 while the dignity or either center button shows, and 80
	/// when none does. For example, an allied city hides both center buttons, so with no dignity
	/// button the block measures 570 by 80.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			int num = 150;
			if (!base.DignityVisible && !base.CenterButtonVisible && !base.CenterDisabledButtonVisible)
			{
				num = 80;
			}
			return new Point(570, num, 0);
		}
	}

	/// <summary>
	/// Removes the event handlers before the base cleanup, so a cleaned block gets no further
	/// callbacks that would touch its controls.
	/// </summary>
	public override void Clean()
	{
		CoreBase.Server.Alliance.UpdateWonderState -= new ParameterHandler<WonderStateData>(this.WonderStateRecieveHandler);
		CoreBase.Game.KingdomManager.LocationReceived -= new ParameterHandler<LocationData>(this.LocationReceivedHandler);
		CoreBase.Game.AllianceManager.AllianceChanged -= new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
		CoreBase.Game.AllianceCityManager.AllianceCityChanged -= new ParameterHandler<UpdateTypes>(this.AllianceCityChangedHandler);
		base.Clean();
	}

	/// <summary>
	/// Base controls are created first, then the block subscribes. Clean must undo each
	/// subscription made here.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Game.KingdomManager.LocationReceived += new ParameterHandler<LocationData>(this.LocationReceivedHandler);
		CoreBase.Game.AllianceManager.AllianceChanged += new ParameterHandler<UpdateTypes>(this.AllianceChangedHandler);
		CoreBase.Game.AllianceCityManager.AllianceCityChanged += new ParameterHandler<UpdateTypes>(this.AllianceCityChangedHandler);
	}

	/// <summary>
	/// After the base update, the rules in this method only hide buttons and never show them.
	/// Allies lose the right and both center buttons. A location whose IsMyKingdom is false loses
	/// the left, right and center buttons. Without throne access or an alliance, all four are
	/// hidden. The early return leaves the previous labels and _isAllianceMember in place when no
	/// location is set.
	/// </summary>
	protected override void UpdateControls()
	{
		base.UpdateControls();
		if (this.Data == null || this.Data.WorldLocation == null)
		{
			return;
		}
		WorldLocationData worldLocationDatum = this.Data.WorldLocation;
		this._isAllianceMember = DataHelper.IsAllianceMember(this.Data.WorldLocation);
		base.LeftText = (this._isAllianceMember ? Language.Common.Reinforcement : Language.Common.ToAttack);
		base.RightText = (this._isAllianceMember ? Language.Common.Help : Language.Common.Spy);
		base.CenterText = Language.Common.Onslaught;
		// The dignity button is always disabled on this block.
		base.DignityButtonEnabled = false;
		if (this._isAllianceMember)
		{
			base.CenterButtonVisible = false;
			base.CenterDisabledButtonVisible = false;
			base.RightButtonVisible = false;
		}
		if (!worldLocationDatum.IsMyKingdom)
		{
			base.LeftButtonVisible = false;
			base.RightButtonVisible = false;
			base.CenterButtonVisible = false;
		}
		if (!this.CanAttackUser)
		{
			base.CenterButtonVisible = false;
			base.CenterDisabledButtonVisible = false;
			base.LeftButtonVisible = false;
			base.RightButtonVisible = false;
		}
	}

	/// <summary>
	/// Drops the click while a server command is pending or a panel is opening, or when the city
	/// cannot be attacked or no march can leave from Data.CityId. For allies, spy units also count
	/// as available forces; otherwise only assault-creator units do. With no forces, an alert opens
	/// instead.
	/// </summary>
	protected void LeftClickAction()
	{
		if (global::Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		if (this.Data == null || this.Data.WorldLocation == null || !MarchManager.CanAttackCity(this.Data.WorldLocation.Data) || !MarchManager.CanSendMarch(this.Data.CityId, true, false))
		{
			return;
		}
		bool flag = DataHelper.HasUnits(MarchType.AssaultCreator, 0);
		if (this._isAllianceMember)
		{
			flag |= DataHelper.HasUnits(MarchType.Spy, 0);
			if (!flag)
			{
				// The alert's close action goes back one panel and plays the close sound.
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces, () => {
                    PanelManager.Back();
					SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
				}, Language.Common.Close, null, null, false);
				return;
			}
		}
		else if (!flag)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces, () => {
                PanelManager.Back();
				SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
			}, Language.Common.Close, null, null, false);
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
		if (this.Data == null)
		{
			PanelManager.ShowImposibleAction();
			return;
		}
		// Membership is checked again here instead of reading _isAllianceMember. The result picks
		// between direct reinforcement and the competition-checked attack.
		if (DataHelper.IsAllianceMember(this.Data.WorldLocation))
		{
			this.ReinforceAction();
		}
		else
		{
			// AttackAction is passed to the competition manager as a callback, so the send panel
			// opens only when that manager invokes it.
			CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy(new ParameterHandler<bool>(this.AttackAction), this.Data.WorldLocation);
		}
	}

	/// <summary>
	/// The bool parameter only matches ParameterHandler&lt;bool&gt; and is not read. The method
	/// opens the send-units panel with the assault-creator march type.
	/// </summary>
	private void AttackAction(bool showNoPointDialog = false)
	{
		if (this.Data == null)
		{
			PanelManager.ShowImposibleAction();
			return;
		}
		PanelManager.ShowWorldSendUnitsPanel(this.Data.WorldLocation, MarchType.AssaultCreator);
	}

	/// <summary>
	/// Opens the same send-units panel as AttackAction but with the reinforcement march type.
	/// Reached only from LeftClickAction.
	/// </summary>
	private void ReinforceAction()
	{
		if (this.Data == null)
		{
			PanelManager.ShowImposibleAction();
			return;
		}
		PanelManager.ShowWorldSendUnitsPanel(this.Data.WorldLocation, MarchType.Reinforcement);
	}

	/// <summary>
	/// Uses the cached _isAllianceMember: the attack check is skipped for allies, and the last
	/// CanSendMarch argument is true only for non-allies. Only non-allies get an action, and
	/// UpdateControls hides this button for allies.
	/// </summary>
	private void RightClickAction()
	{
		if (global::Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		if (this.Data == null || this.Data.WorldLocation == null || !this._isAllianceMember && !MarchManager.CanAttackCity(this.Data.WorldLocation.Data) || !MarchManager.CanSendMarch(this.Data.CityId, false, !this._isAllianceMember))
		{
			return;
		}
		if (!this._isAllianceMember)
		{
			SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
			CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy(new ParameterHandler<bool>(this.SpyAction), this.Data.WorldLocation);
		}
	}

	/// <summary>
	/// Called back by the competition manager from RightClickAction. Opens the send-units panel
	/// with the spy march type.
	/// </summary>
	private void SpyAction(bool showNoPointDialog = false)
	{
		PanelManager.ShowWorldSendUnitsPanel(this.Data.WorldLocation, MarchType.Spy);
	}

	/// <summary>
	/// Needs Data and its location to be set. After the panel, march and unit checks, the click is
	/// dropped if an assault-creator march from this city already exists. Storming needs a built
	/// military block in the current city, an alliance, and either a throne location or a target
	/// whose alliance has a non-empty name. Otherwise the requirements dialog shows which
	/// conditions are met.
	/// </summary>
	private void CenterClickAction()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		if (!MarchManager.CanAttackCity(this.Data.WorldLocation.Data) || !MarchManager.CanSendMarch(this.Data.CityId, true, false))
		{
			return;
		}
		if (!DataHelper.HasUnits(MarchType.AssaultCreator, 0))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces, () => {
				PanelManager.Back();
				SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
			}, Language.Common.Close, null, null, false);
			return;
		}
		if (MarchManager.IsAssaultCreatorMarchExist(this.Data.CityId))
		{
			return;
		}
		BuildingData buildingByType = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, CoreBase.Game.User.CurrentCityId);
		// The military block counts as built when its current level entry exists.
		bool flag = (buildingByType == null ? false : buildingByType.CurrentLevelBuilding != null);
		bool alliance = CoreBase.Game.User.Alliance != null;
		// Forced false for the throne. For other locations it is true when the owner's city level
		// is above 14, so 15 passes and 14 fails. It feeds only the requirements dialog, not the
		// storm condition.
		bool cityLevel = (this.Data.WorldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Throne ? false : this.Data.WorldLocation.Data.User.CityLevel > 14);
		// True only when the owner has an alliance whose name differs from the empty string.
		bool name = (this.GetLocationAlliance() == null ? false : this.GetLocationAlliance().Name != string.Empty);
		if (flag && alliance && (this.Data.WorldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Throne || name))
		{
			CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy(new ParameterHandler<bool>(this.StormAction), this.Data.WorldLocation);
		}
		else
		{
			SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
			if (this.Data.WorldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Throne)
			{
				// The throne form of the dialog gets only the building and alliance flags.
				PanelManager.OpenAssaultRequirementsDialog(flag, alliance);
			}
			else
			{
				PanelManager.OpenAssaultRequirementsDialog(flag, alliance, cityLevel, name);
			}
		}
	}

	/// <summary>
	/// Opens the start-time picker with the march type that creates a rally, the one the rally's send
	/// panel reads, from the player's current city.
	/// </summary>
	private void StormAction(bool showNoPointDialog = false)
	{
		if (this.Data == null)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleAction, new Action(PanelManager.Back), Language.Common.Close, null, null, false);
			return;
		}
		PanelData panelDatum = new PanelData();
		panelDatum.CityId = CoreBase.Game.User.CurrentCityId;
		panelDatum.WorldLocation = this.Data.WorldLocation;
		panelDatum.Set("marchType", Braredex.Vikings.Server.API.MarchType.AssaultCreator);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectAssaultStartTimePanel>(), panelDatum, -1f);
	}

	/// <summary>
	/// Removes itself before refreshing the parent panel, so each subscription causes one refresh.
	/// </summary>
	protected virtual void WonderStateRecieveHandler(WonderStateData state)
	{
		CoreBase.Server.Alliance.UpdateWonderState -= new ParameterHandler<WonderStateData>(this.WonderStateRecieveHandler);
		this.ParentPanel.Update();
	}

	/// <summary>
	/// Recomputes labels and visibility, then refreshes the parent panel when the block has one.
	/// </summary>
	private void AllianceChangedHandler(UpdateTypes v)
	{
		this.UpdateControls();
		if (this.ParentPanel != null)
		{
			this.ParentPanel.Update();
		}
	}

	/// <summary>
	/// Refreshes only for a received location whose user id matches the current owner's. Ownerless
	/// locations, other users' locations and a block without full data are skipped.
	/// </summary>
	private void LocationReceivedHandler(LocationData location)
	{
		if (location == null || location.User == null || !this.DataIsActual || this.Data.WorldLocation.Data.User.Id != location.User.Id)
		{
			return;
		}
		this.Update();
	}

	/// <summary>
	/// Same refresh as AllianceChangedHandler, run when alliance cities change.
	/// </summary>
	private void AllianceCityChangedHandler(UpdateTypes v)
	{
		this.UpdateControls();
		if (this.ParentPanel != null)
		{
			this.ParentPanel.Update();
		}
	}
}
