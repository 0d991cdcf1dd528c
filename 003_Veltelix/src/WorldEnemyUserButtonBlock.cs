/*
 * Drives the action bar shown for another player's location on the world map: up to three march
 * buttons plus a dignity button and a move button. UpdateControls picks labels and visibility from
 * whether the location is a resource location, belongs to the user's alliance, lies in the user's
 * kingdom and passes CanAttackUser, and caches those flags for the click handlers. Each click may
 * first pass through a cross-kingdom confirmation, then a *ClickAction method checks march
 * capacity and units before opening a send-units, send-resources or assault panel. CreateControls
 * subscribes to location, alliance and alliance-city events and may request wonder state; Clean
 * removes every handler this block can add, while the wonder-state and alliance-info handlers also
 * detach themselves after one response.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Assets.Core.Scripts.Helpers.AllianceCity;
using UnityEngine;
using Braredex.Vikings.Server.API;

public class WorldEnemyUserButtonBlock : ThreeButtonBlock {

    /// <summary>
    /// Filled only by AllianceInfoHandler with the user's own alliance members sorted by name;
    /// OpenSendResourcesPanel looks up the location owner in it.
    /// </summary>
    private List<AllianceMemberData> _members;

    /// <summary>
    /// Set in UpdateControls and read by the click handlers, so they stay false until the first
    /// UpdateControls runs.
    /// </summary>
    private bool _isResourceLocation;

    private bool _isAllianceMember;

    /// <summary>
    /// Observable backing value for the dignity button position; SetDignityPosition rewrites it on
    /// every UpdateControls.
    /// </summary>
    private readonly Property<Vector3> _privateDignityPositionProperty = new Property<Vector3>();

    private readonly Property<bool> _privateShowOnlyDignityProperty = new Property<bool>();

    private readonly Property<bool> _privateMoveButtonVisibleProperty = new Property<bool>();

    private readonly Property<string> _privateMoveTextProperty = new Property<string>();

    /// <summary>
    /// Cached from the location in CreateControls and refreshed by LocationReceivedHandler; the
    /// dignity button is enabled only while this is None.
    /// </summary>
    private DignityId _dignityId;

    /// <summary>
    /// Label of the secondary button in MoveClick's out-of-range dialog; protected so subclasses
    /// can replace it.
    /// </summary>
    protected string CancelButtonName = Language.Common.Close;

    public WorldEnemyUserButtonBlock ()
        : base( null ) {
    }

    public Property<Vector3> DignityPositionProperty {
        get { return _privateDignityPositionProperty; }
    }

    public Vector3 DignityPosition {
        get { return DignityPositionProperty.GetValue(); }
        set { DignityPositionProperty.SetValue(value); }
    }

    public Property<bool> ShowOnlyDignityProperty {
        get { return _privateShowOnlyDignityProperty; }
    }

    public bool ShowOnlyDignity {
        get { return ShowOnlyDignityProperty.GetValue(); }
        set { ShowOnlyDignityProperty.SetValue(value); }
    }

    public Property<bool> MoveButtonVisibleProperty {
        get { return _privateMoveButtonVisibleProperty; }
    }

    public bool MoveButtonVisible {
        get { return MoveButtonVisibleProperty.GetValue(); }
        set { MoveButtonVisibleProperty.SetValue(value); }
    }

    public Property<string> MoveTextProperty {
        get { return _privateMoveTextProperty; }
    }

    public string MoveText {
        get { return MoveTextProperty.GetValue(); }
        set { MoveTextProperty.SetValue(value); }
    }

    /// <summary>
    /// The warning is shown only when the target is a phantom city, the user's current city also
    /// has a phantom, and both sit in the same kingdom (Point.Z); the action then runs only if the
    /// user confirms.
    /// </summary>
    public override void LeftClick () {
        if ( Data != null
            && Data.WorldLocation.Data.Type == LocationType.CityPhantom
            && CoreBase.Game.User.CurrentCity.CityPhantom != null
            && CoreBase.Game.User.CurrentCity.Point.Z == Data.WorldLocation.Data.Point.Z ) {
            ShowKingdomsAlertDialog( LeftClickAction );
        } else {
            LeftClickAction();
        }
    }

    /// <summary>
    /// Same cross-kingdom phantom check as LeftClick, guarding the spy or send-resources action.
    /// </summary>
    public override void RightClick () {

        if ( Data != null
            && Data.WorldLocation.Data.Type == LocationType.CityPhantom
            && CoreBase.Game.User.CurrentCity.CityPhantom != null
            && CoreBase.Game.User.CurrentCity.Point.Z == Data.WorldLocation.Data.Point.Z ) {

            ShowKingdomsAlertDialog( RightClickAction );
        } else {
            RightClickAction();
        }
    }

    /// <summary>
    /// Same cross-kingdom phantom check as LeftClick, guarding the assault action.
    /// </summary>
    public override void CenterClick () {
        if ( Data != null
            && Data.WorldLocation.Data.Type == LocationType.CityPhantom
            && CoreBase.Game.User.CurrentCity.CityPhantom != null
            && CoreBase.Game.User.CurrentCity.Point.Z == Data.WorldLocation.Data.Point.Z ) {
            ShowKingdomsAlertDialog( CenterClickAction );
        } else {
            CenterClickAction();
        }
    }

    /// <summary>
    /// Returns null when the location has no owner, otherwise the owner's alliance.
    /// </summary>
    private AllianceData GetLocationAlliance () {
        UserData user = Data.WorldLocation.Data.User;

        return user != null ? user.Alliance : null;
    }

    /// <summary>
    /// One-shot handler: it unsubscribes first so later AllianceInfo broadcasts do not reopen the
    /// panel, and it ignores info for any alliance other than the user's own.
    /// </summary>
    private void AllianceInfoHandler ( AllianceData ally ) {
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;

        AllianceData alliance = CoreBase.Game.User.Alliance;

        if ( alliance == null || alliance.Id != ally.Id ) {
            return;
        }

        _members = ally.Members.List;

        // Case-insensitive ordering by member name, so "bjorn" sorts before "Erik".
        _members.Sort( ( AllianceMemberData mmb1, AllianceMemberData mmb2 ) => {
            return string.Compare( mmb1.User.Name, mmb2.User.Name, StringComparison.InvariantCultureIgnoreCase );
        }
        );

        OpenSendResourcesPanel();
    }

    /// <summary>
    /// Opens the send-resources panel only if the location owner is found in _members; if the owner
    /// is not listed, nothing opens.
    /// </summary>
    private void OpenSendResourcesPanel () {

        if ( Data == null ) {
            return;
        }

        if ( Data.WorldLocation == null ) {
            return;
        }

        if ( Data.WorldLocation.Data == null ) {
            return;
        }

        if ( Data.WorldLocation.Data.User == null ) {
            return;
        }

        // Compared against the current city's march limit; for example with a limit of 3 and 3
        // marches out, the alert is shown instead of the panel.
        int currentMarch = CoreBase.Game.User.CurrentCity.March.Count;

        for ( int i = 0; i < _members.Count; i++ ) {
            if ( _members[i].User.Id != Data.WorldLocation.Data.User.Id ) {
                continue;
            }

            if ( currentMarch >= DataHelper.GetMaxMarch( CoreBase.Game.User.CurrentCityId ) ) {
                PanelManager.OpenAlertDialog(
                    Language.Message.Attention,
                    string.Format( Language.Market_Dialog.ReachedMaxNumberOfTradingCaravansSentAtTheSameTime ),
                    () => {
                        PanelManager.Back();
                        SoundManager.Instance.PlaySoundByName( "window_close" );
                    },
                    Language.Common.Back,
                    null, null, false );
            } else {
                PanelManager.OpenSendResourcePanel( _members[i], Data.CityId );
            }

            // Stops at the first member matching the owner id.
            break;
        }
    }

    /// <summary>
    /// Opens the dignity selection panel only when the whole chain down to the owner user exists,
    /// the same chain DataIsActual checks.
    /// </summary>
    public override void DignityClick () {

        if ( Data == null ) {
            return;
        }

        if ( Data.WorldLocation == null ) {
            return;
        }

        if ( Data.WorldLocation.Data == null ) {
            return;
        }

        if ( Data.WorldLocation.Data.User == null ) {
            return;
        }

        PanelManager.ShowDignitySelectPanel( Data.WorldLocation );
    }

    /// <summary>
    /// True only for a regular City target when the user is in an alliance with a non-zero id, the
    /// alliance city is Valid, a Cannon exists at level above 0, the target is not an alliance
    /// member, and it lies within the Hall's grace radius of the alliance city.
    /// </summary>
    protected bool CanMoveOtherCity {
        get {
            if ( Data != null
                && Data.WorldLocation.Data.Type == LocationType.City
                && CoreBase.Game.User.Alliance != null
                && CoreBase.Game.User.Alliance.Id != 0
                && CoreBase.Game.User.AllianceCity.Status == AllianceCityStatus.Valid ) {

                // The bonus is cast to int below, so a radius of 7.9 is checked as 7.
                double grace = DataHelper.GetBuildingBonus( AllianceBuildingType.Hall, DictionaryInfo.BuildingBonusType.AllianceCityGraceRadius );

                bool locationAlliancecityInGrace = LocationHelper.IsInRadiusFromAllianceCity( CoreBase.Game.User.AllianceCity.Data.Point, Data.WorldLocationPoint, (int) grace );
                AllianceCityBuildingData building = DataHelper.GetBuildingByType( AllianceBuildingType.Cannon );

                return building != null && building.Level > 0 && !DataHelper.IsAllianceMember( Data.WorldLocation ) && locationAlliancecityInGrace;
            }

            return false;
        }
    }

    /// <summary>
    /// Returns true outright when neither a kingdom competition nor an alliance battle is active;
    /// during those events it still allows unowned targets, owners at or above the minimum city
    /// level, owners in an alliance, and owners with a phantom city.
    /// </summary>
    private bool CanAttackUser {
        get {

            if ( !CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive()
                 && !AllianceBattleHelper.GetSuitable().IsActive() ) {
                return true;
            }

            UserData user = Data.WorldLocation.Data.User;
            // Dictionary threshold compared with the owner's city level; with a value of 6, an
            // owner at level 4 falls through to the kingdom checks.
            float minCityLevelForAttacksValue = CoreBase.Game.Dictionary.Commons[CommonConstants.MinCityLevelForAttacksValue].Value;

            if ( user == null || user.CityLevel >= minCityLevelForAttacksValue ) {
                return true;
            }

            if ( user.Alliance != null && user.Alliance.Id != 0 ) {
                return true;
            }

            if ( user != null && user.CityPhantom != null ) {
                return true;
            }

            CityData myCity = CoreBase.Game.User.CurrentCity;
            int kingdom = Data.WorldLocation.Point.Z;

            if ( myCity.CityPhantom == null && user.CityPhantom != null ) {
                return true;
            }

            // Because && binds tighter than ||, this blocks when the user's phantom is in the
            // target's kingdom or when the user has no phantom and the target is in another
            // kingdom; for example, no phantom, KingdomId 4 and target Z 4 reaches the true below.
            if ( myCity.CityPhantom != null
                && myCity.KingdomId == kingdom
                || myCity.CityPhantom == null
                && myCity.KingdomId != kingdom
                || user.CityPhantom != null ) {

                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// True when every link from Data down to the location's owner user is non-null.
    /// </summary>
    private bool DataIsActual {
        get {
            return Data != null && Data.WorldLocation != null && Data.WorldLocation.Data != null && Data.WorldLocation.Data.User != null;
        }
    }

    /// <summary>
    /// Width is fixed at 570; height starts at 150, drops to 80 when no dignity or center button
    /// shows, and gains 70 for the move row, which needs the dignity button visible, so the tallest
    /// case is 220.
    /// </summary>
    public override Point PreferableSize {
        get {

            int y = 150;

            if ( !DignityVisible && !CenterButtonVisible && !CenterDisabledButtonVisible ) {
                y = 80;
            }

            if ( CanMoveOtherCity && DignityVisible ) {
                y = y + 70;
            }

            return new Point( 570, y );
        }
    }

    /// <summary>
    /// Dignity applies only to another player's non-phantom City in the user's kingdom, when the
    /// user's alliance holds the wonder and the user is leader or rank 4.
    /// </summary>
    protected override bool HasDignityMechanics {
        get {
            return
                DataIsActual
                && Data.WorldLocation.Data.Type == LocationType.City
                && !Data.WorldLocation.IsMyLocation && Data.WorldLocation.IsMyKingdom
                && Data.WorldLocation.Data.User.CityPhantom == null
                && CoreBase.Game.User.Alliance != null
                && CoreBase.Game.User.WonderState != null
                && CoreBase.Game.User.Alliance.Id == CoreBase.Game.User.WonderState.AllianceId
                && CoreBase.Game.User.IsAllianceLeaderOrRang4;
        }
    }

    /// <summary>
    /// Detaches every handler this block may have added, including the one-shot wonder-state and
    /// alliance-info handlers, before base cleanup.
    /// </summary>
    public override void Clean () {
        CoreBase.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;
        CoreBase.Game.KingdomManager.LocationReceived -= LocationReceivedHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
        CoreBase.Game.AllianceCityManager.AllianceCityChanged -= AllianceCityChangedHandler;

        base.Clean();
    }

    /// <summary>
    /// Uses the Cannon's radius, truncated to int: inside it the cannon dialog opens with the
    /// location under the "location" key; outside it an alert offers to open the Cannon building
    /// panel for an upgrade.
    /// </summary>
    public void MoveClick () {

        int cannonRadius = (int) DataHelper.GetBuildingBonus( AllianceBuildingType.Cannon, DictionaryInfo.BuildingBonusType.AllianceCityCannonRadius );

        if ( LocationHelper.IsInRadiusFromAllianceCity( CoreBase.Game.User.AllianceCity.Data.Point, Data.WorldLocationPoint, cannonRadius ) ) {

            PanelData data = new PanelData();
            data.Set( "location", Data.WorldLocation.Data );
            PanelManager.Instance.OpenPanel( IoCSetup.ResolveType<AllianceCityCannonDialog>(), data, -1 );
        } else {

            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                GetBeyondRangeText(),
                () => PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(AllianceBuildingType.Cannon)),
                Language.Common.Improve,
                PanelManager.Back, CancelButtonName, false
            );
        }
    }

    /// <summary>
    /// With the move button present the center button moves to (-139, -109), matching
    /// SetDignityPosition, which drops the dignity button to y -179.
    /// </summary>
    protected override void SetCenterButtonsPosition () {

        if ( CanMoveOtherCity ) {
            CenterBtnPosition = new Vector3( -139f, -109f );
        } else {
            base.SetCenterButtonsPosition();
        }
    }

    /// <summary>
    /// Builds bracketed colour markup where [-] ends the current colour; the owner name is wrapped
    /// so the outer colour closes, the name gets its own colour, and the outer colour reopens after
    /// it.
    /// </summary>
    protected virtual string GetBeyondRangeText () {

        UserData user = Data.WorldLocation.Data.User;

        string text = string.Format
        (
            "[dca563]{0}\n\n{1}[-]",
            string.Format( Language.ClanCity.TownJarlLocatedBeyondRange, string.Format( "[-][ffe49c]{0}[-][dca563]", user.Name ) ),
            Language.ClanCity.UpgradeBuildingExpandThingDominion
        );

        return text;
    }

    /// <summary>
    /// Message depends on whether an alliance battle is active; confirming goes back and runs the
    /// given action, cancelling goes back and plays the close sound.
    /// </summary>
    protected virtual void ShowKingdomsAlertDialog ( Action action ) {
        PanelManager.OpenAlertDialog(
            Language.Message.Attention,
            AllianceBattleHelper.GetSuitable().IsActive() ? Language.Message.AttackEnemyOrdenInAnotherKingdom : Language.KingdomsWar.YouCannotCapturePlaceOfPowerInEnemyKingdom_Text,
            () => {
                PanelManager.Back();
                action();
            },
            Language.Common.GoOn,
            () => {
                PanelManager.Back();
                SoundManager.Instance.PlaySoundByName( "window_close" );
            },
            Language.Common.Cancel,
            true
        );
    }

    /// <summary>
    /// Caches the dignity id, builds base controls, requests wonder state only for City targets
    /// when the user is leader or rank 4, then subscribes the handlers that Clean removes.
    /// </summary>
    protected override void CreateControls () {
        _dignityId = Data.WorldLocation.Data.DignityId;
        base.CreateControls();

        if ( Data.WorldLocation.Data.Type == LocationType.City && CoreBase.Game.User.IsAllianceLeaderOrRang4 ) {
            GetWonderData();
        }

        CoreBase.Game.KingdomManager.LocationReceived += LocationReceivedHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
        CoreBase.Game.AllianceCityManager.AllianceCityChanged += AllianceCityChangedHandler;
    }

    /// <summary>
    /// Teammates get the dignity button at (0, -109); others at (140, -109), or (0, -179) when the
    /// move button applies; z is kept from the current value.
    /// </summary>
    protected virtual void SetDignityPosition () {
        if ( isTeamMate() ) {
            Vector3 dignityPosition = DignityPosition;
            dignityPosition.x = 0;
            dignityPosition.y = -109;
            DignityPosition = dignityPosition;
        } else {
            Vector3 dignityPosition = DignityPosition;
            dignityPosition.x = 140;
            dignityPosition.y = -109;

            if ( CanMoveOtherCity ) {
                dignityPosition.x = 0;
                dignityPosition.y = -179;
            }

            DignityPosition = dignityPosition;
        }
    }

    /// <summary>
    /// Order matters: resource and alliance flags are cached first, then labels and visibility are
    /// set, and the kingdom and CanAttackUser checks at the end override earlier button visibility.
    /// </summary>
    protected override void UpdateControls () {
        base.UpdateControls();

        if ( Data == null || Data.WorldLocation == null ) {
            return;
        }

        SetDignityPosition();

        WorldLocationData worldLocation = Data.WorldLocation;

        _isResourceLocation = DataHelper.IsResourceLocation( Data.WorldLocation );
        _isAllianceMember = DataHelper.IsAllianceMember( Data.WorldLocation );

        // Resource locations use a fixed widget height of 90 and the attack, spy and assault
        // labels; other targets switch to reinforcement and help labels for alliance members.
        if ( _isResourceLocation ) {
            UIWidget.height = 90;
            LeftText = Language.Common.ToAttack;
            RightText = Language.Common.Spy;
            CenterText = Language.Common.Assault;
        } else {
            LeftText = _isAllianceMember ? Language.Common.Reinforcement : Language.Common.ToAttack;
            RightText = _isAllianceMember ? Language.Common.Help : Language.Common.Spy;
            CenterText = Language.Common.Onslaught;
        }

        // Shown for owned locations that are not the user's own, and always for phantom cities.
        if ( worldLocation.Data != null ) {
            Visible = !worldLocation.IsMyLocation && worldLocation.Data.User != null
              || worldLocation.Data.Type == LocationType.CityPhantom;
        }

        if ( _isResourceLocation ) {
            LeftButtonVisible = !_isAllianceMember;
            RightButtonVisible = !_isAllianceMember;
            CenterButtonVisible = false;
            CenterDisabledButtonVisible = false;

            // An outgoing march from this city to the same point; while one exists, an enemy-owned
            // resource location hides the block.
            MarchData anotherMarch = DataHelper.GetMarchByPoint( worldLocation.Data.Point, Data.CityId, MarchDirection.Outgoing );

            // Unowned resource locations hide the block, and the user's own resource location
            // hides it as well.
            if ( !DataHelper.IsAnyPlayerOwnLocation( worldLocation ) ) {
                Visible = false;
            } else if ( DataHelper.IsEnemyPlayerOwnLocation( worldLocation ) ) {
                Visible = anotherMarch == null;
            } else {
                Visible = !DataHelper.IsMyResourceLocation( worldLocation );
            }
        } else {
            // Enabled only once the wonder is past NotCaptured and Capturing and the target has no
            // dignity yet.
            DignityButtonEnabled = CoreBase.Game.User.WonderState != null
                                   && CoreBase.Game.User.WonderState.State != WonderLocationState.NotCaptured
                                   && CoreBase.Game.User.WonderState.State != WonderLocationState.Capturing
                                   && _dignityId == DignityId.None;

            if ( _isAllianceMember ) {
                CenterButtonVisible = false;
                CenterDisabledButtonVisible = false;
                if ( worldLocation.Data.Type == LocationType.CityPhantom ) {
                    RightButtonVisible = false;
                }
            }
        }

        MoveButtonVisible = CanMoveOtherCity;

        // Outside the user's kingdom all three march buttons are hidden regardless of earlier
        // settings; resource locations skip the CanAttackUser check.
        if ( !worldLocation.IsMyKingdom ) {
            LeftButtonVisible = false;
            RightButtonVisible = false;
            CenterButtonVisible = false;
        } else {
            if ( !_isResourceLocation && !CanAttackUser ) {
                LeftButtonVisible = false;
                RightButtonVisible = false;
                CenterButtonVisible = false;
            }
        }
    }

    /// <summary>
    /// True for another player's City whose owner is in the user's alliance, when that alliance
    /// holds the wonder and the user is leader or rank 4.
    /// </summary>
    protected bool isTeamMate () {

        if ( !DataIsActual ) {
            return false;
        }

        WorldLocationData location = Data.WorldLocation;
        UserData user = location.Data.User;

        return Data.WorldLocation.Data.Type == LocationType.City
               && !Data.WorldLocation.IsMyLocation
               && CoreBase.Game.User.Alliance != null
               && CoreBase.Game.User.WonderState != null
               && CoreBase.Game.User.Alliance.Id == CoreBase.Game.User.WonderState.AllianceId
               && user != null
               && user.Alliance != null
               && user.Alliance.Id == CoreBase.Game.User.Alliance.Id
               && CoreBase.Game.User.IsAllianceLeaderOrRang4;
    }

    /// <summary>
    /// Subscribes before sending the request so the response is caught; the handler removes itself
    /// afterwards.
    /// </summary>
    protected virtual void GetWonderData () {
        CoreBase.Server.Alliance.UpdateWonderState += WonderStateRecieveHandler;
        CoreBase.Server.Alliance.RequestWonderState( CoreBase.Game.User.CurrentCity.KingdomId );
    }

    /// <summary>
    /// Returns silently while a server command or panel opening is pending, or when the city cannot
    /// attack or send a march.
    /// </summary>
    protected void LeftClickAction () {
        if ( Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening ) {
            return;
        }

        if ( Data == null || Data.WorldLocation == null || !MarchManager.CanAttackCity( Data.WorldLocation.Data ) ) {
            return;
        }

        if ( !MarchManager.CanSendMarch( Data.CityId, true, false ) ) {
            return;
        }

        bool hasUnits = DataHelper.HasUnits( MarchType.Attack );

        // For alliance members at non-resource locations, spy units also count as available
        // forces.
        if ( !_isResourceLocation && _isAllianceMember ) {
            hasUnits |= DataHelper.HasUnits( MarchType.Spy );
        }

        if ( !hasUnits ) {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.NoAvailableForces,
                () => {
                    PanelManager.Back();
                    SoundManager.Instance.PlaySoundByName( "window_close" );
                },
                Language.Common.Close,
                null, null, false
            );
            return;
        }

        SoundManager.Instance.PlaySoundByName( "click_base" );

        if ( Data == null ) {
            PanelManager.ShowImposibleAction();
            return;
        }

        // Members receive reinforcements directly; other targets go through the
        // kingdom-competition check, which is handed AttackAction.
        if ( DataHelper.IsAllianceMember( Data.WorldLocation ) ) {
            ReinforceAction();
        } else {
            CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy( AttackAction, Data.WorldLocation );
        }
    }

    /// <summary>
    /// For a City owned by a non-member at level 5 or below (level 5 yes, level 6 no), shows the
    /// low-level dialog and returns true so the caller stops.
    /// </summary>
    private bool CheckPlayerLessThanLevelSix ( MarchType marchType ) {
        if ( Data.WorldLocation.Data.Type == LocationType.City
            && Data.WorldLocation.Data.User.CityLevel <= 5
            && !DataHelper.IsAllianceMember( Data.WorldLocation ) ) {

            PanelManager.ShowPlayerLessThanLevelSixDialog( this, Data.WorldLocation, marchType );

            return true;
        }

        return false;
    }

    /// <summary>
    /// When showNoPointDialog is true the low-level check is skipped.
    /// </summary>
    private void AttackAction ( bool showNoPointDialog = false ) {
        if ( Data == null ) {
            PanelManager.ShowImposibleAction();
            return;
        }

        if ( !showNoPointDialog ) {
            if ( CheckPlayerLessThanLevelSix( MarchType.Attack ) ) {
                return;
            }
        }

        PanelManager.ShowWorldSendUnitsPanel( Data.WorldLocation, MarchType.Attack );
    }

    private void ReinforceAction () {
        if ( Data == null ) {
            PanelManager.ShowImposibleAction();
            return;
        }

        PanelManager.ShowWorldSendUnitsPanel( Data.WorldLocation, MarchType.Reinforcement );
    }

    /// <summary>
    /// Alliance members take the send-resources path, which needs a Market in the current city;
    /// others get the spy path through the competition check.
    /// </summary>
    private void RightClickAction () {
        if ( Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening ) {
            return;
        }

        if ( Data == null || Data.WorldLocation == null || ( !_isAllianceMember && !MarchManager.CanAttackCity( Data.WorldLocation.Data ) ) ) {
            return;
        }

        if ( !MarchManager.CanSendMarch( Data.CityId, false, !_isAllianceMember ) ) {
            return;
        }

        if ( _isAllianceMember ) {
            List<BuildingData> building = DataHelper.GetBuildingsByType( DictionaryInfo.BuildingType.Market, CoreBase.Game.User.CurrentCityId );

            if ( building.Count == 0 ) {
                // The alert names the level-0 Market building so the user knows what to build.
                string buildingName = DataHelper.GetBuildingName( DataHelper.GetBuildingInfo( DictionaryInfo.BuildingType.Market, CityType.City ), 0 );
                string instructionMessageText = string.Format( Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, buildingName );
                PanelManager.OpenAlertWithoutYesButton(
                    Language.Message.Attention,
                    instructionMessageText,
                    () => {
                        PanelManager.Back();
                        SoundManager.Instance.PlaySoundByName( "window_close" );
                    },
                    Language.Common.Close
                );
                return;
            }

            // The panel opens later in AllianceInfoHandler once the alliance info arrives.
            CoreBase.Server.Alliance.AllianceInfo += AllianceInfoHandler;
            CoreBase.Game.AllianceManager.GetAllianceInfo( CoreBase.Game.User.Alliance.Id );
        } else {
            SoundManager.Instance.PlaySoundByName( "click_base" );
            CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy( SpyAction, Data.WorldLocation );
        }
    }

    /// <summary>
    /// The parameter is unused; the spy panel opens directly.
    /// </summary>
    private void SpyAction ( bool showNoPointDialog = false ) {
        PanelManager.ShowWorldSendUnitsPanel( Data.WorldLocation, MarchType.Spy );
    }

    private void CenterClickAction () {
        if ( PanelManager.Instance.IsPanelOpening ) {
            return;
        }

        if ( !MarchManager.CanAttackCity( Data.WorldLocation.Data ) ) {
            return;
        }

        if ( !MarchManager.CanSendMarch( Data.CityId, true, false ) ) {
            return;
        }

        if ( !DataHelper.HasUnits( MarchType.Attack ) ) {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.NoAvailableForces,
                () => {
                    PanelManager.Back();
                    SoundManager.Instance.PlaySoundByName( "window_close" );
                },
                Language.Common.Close,
                null, null, false
            );

            return;
        }

        // Returns silently if this city already has an assault-creator march.
        if ( MarchManager.IsAssaultCreatorMarchExist( Data.CityId ) ) {
            return;
        }

        BuildingData militaryBlock = DataHelper.GetBuildingByType( DictionaryInfo.BuildingType.MilitaryBlock, CoreBase.Game.User.CurrentCityId );

        bool isDone = militaryBlock != null && militaryBlock.CurrentLevelBuilding != null;

        bool isInAlliance = CoreBase.Game.User.Alliance != null;

        // Castle means a non-phantom city above level 14, so level 15 qualifies.
        bool isCastle = Data.WorldLocation.Data.Type != LocationType.CityPhantom && Data.WorldLocation.Data.User.CityLevel > 14;

        bool isAlliance = GetLocationAlliance() != null && GetLocationAlliance().Name != string.Empty;

        // Needs a built military block and alliance membership, plus a target that is a phantom, a
        // castle, or owned by a named alliance; otherwise the requirements dialog shows which
        // conditions are met.
        if ( isDone && isInAlliance ) {
            if ( Data.WorldLocation.Data.Type == LocationType.CityPhantom || isCastle || isAlliance ) {
                CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy( StormAction, Data.WorldLocation );
                return;
            }
        }

        SoundManager.Instance.PlaySoundByName( "click_base" );

        if ( Data.WorldLocation.Data.Type == LocationType.CityPhantom ) {
            PanelManager.OpenAssaultRequirementsDialog( isDone, isInAlliance );
        } else {
            PanelManager.OpenAssaultRequirementsDialog( isDone, isInAlliance, isCastle, isAlliance );
        }
    }

    /// <summary>
    /// Opens the start-time panel for an AssaultCreator march from the current city, after the
    /// low-level check unless showNoPointDialog is true.
    /// </summary>
    private void StormAction ( bool showNoPointDialog = false ) {
        if ( Data == null ) {
            PanelManager.OpenAlertDialog( Language.Message.Attention, Language.Message.ImpossibleAction, PanelManager.Back, Language.Common.Close, null, null, false );
            return;
        }

        if ( !showNoPointDialog ) {
            if ( CheckPlayerLessThanLevelSix( MarchType.AssaultCreator ) ) {
                return;
            }
        }

        PanelData panelData = new PanelData();
        panelData.CityId = CoreBase.Game.User.CurrentCityId;
        panelData.WorldLocation = Data.WorldLocation;
        panelData.Set( "marchType", MarchType.AssaultCreator );
        PanelManager.Instance.OpenPanel( IoCSetup.ResolveType<SelectAssaultStartTimePanel>(), panelData, -1 );
    }

    /// <summary>
    /// One-shot: detaches itself, then refreshes the parent panel.
    /// </summary>
    protected virtual void WonderStateRecieveHandler ( WonderStateData state ) {
        CoreBase.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;
        ParentPanel.Update();
    }

    /// <summary>
    /// Rebuilds button state after an alliance change, then refreshes the parent panel if one is
    /// attached.
    /// </summary>
    private void AllianceChangedHandler ( UpdateTypes v ) {
        UpdateControls();

        if ( ParentPanel != null ) {
            ParentPanel.Update();
        }
    }

    /// <summary>
    /// Reacts only to updates for the same owner user id, taking the new dignity id before
    /// refreshing.
    /// </summary>
    private void LocationReceivedHandler ( LocationData location ) {
        if ( location == null || location.User == null ) {
            return;
        }

        if ( !DataIsActual ) {
            return;
        }

        if ( Data.WorldLocation.Data.User.Id != location.User.Id ) {
            return;
        }

        _dignityId = location.DignityId;
        Update();
    }

    /// <summary>
    /// Same refresh as AllianceChangedHandler, for alliance-city changes.
    /// </summary>
    private void AllianceCityChangedHandler ( UpdateTypes v ) {
        UpdateControls();

        if ( ParentPanel != null ) {
            ParentPanel.Update();
        }
    }
}
