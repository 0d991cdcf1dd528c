/*
 * A base control for one world location in the sentinel search list. It holds the location data,
 * the owner's alliance when its id is nonzero, and a resolved SentinelButtons row, and it offers
 * the actions those buttons call: attack, spy, help, reinforce, capture, info, recall and sending
 * resources. Most actions pass MarchManager and unit checks before opening a send-units panel, and
 * show an alert otherwise. ShowPlayerInfo waits on the user statistic event, and Help waits on
 * alliance info, whose handler fills Members and opens the resource panel. Clean removes both
 * subscriptions.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class SentinelLocation : DynamicControl
{
    public enum LocationState
    {
        FriendFriendState,
        EnemyLocationState,
        MylocationState,
        NeutralLocation,
        KvKIgnore
    }

    protected readonly Data.WorldLocationData WorldLocationData;
    /// <summary>
    /// This flag is set while a statistic request is pending, so repeated ShowPlayerInfo calls send
    /// only one request. It is cleared when the matching statistic arrives.
    /// </summary>
    protected bool StatisticRequested;
    /// <summary>
    /// This stays null unless the location's user has an alliance with a nonzero id, and IsFriend
    /// relies on that.
    /// </summary>
    protected Data.AllianceData AllianceData;
    /// <summary>
    /// AllianceInfoHandler fills this list and sorts it by user name. OpenSendResourcesPanel does
    /// nothing while it is null.
    /// </summary>
    protected List<Data.AllianceMemberData> Members;
    protected CompetitionData MonsterCompetitionData;
    protected SentinelButtons Buttons;
    /// <summary>
    /// CreateControls copies Data.CityId into this field, and GetMarch reads it, so it is 0 until
    /// then.
    /// </summary>
    protected int CityId;

    private readonly EZData.Property<int> _privateLocationOwnerStateProperty =
        new EZData.Property<int>();
    public EZData.Property<int> LocationOwnerStateProperty
    {
        get
        {
            return _privateLocationOwnerStateProperty;
        }
    }
    /// <summary>
    /// This is the integer form of State for the view binding. CreateControls writes it from State.
    /// </summary>
    public int LocationOwnerState
    {
        get
        {
            return LocationOwnerStateProperty.GetValue();
        }
        set
        {
            LocationOwnerStateProperty.SetValue(value);
        }
    }

    public LocationState State { get; protected set; }

    public SentinelLocation(Data.WorldLocationData worldLocationData, string prefabName)
        : base(prefabName)
    {
        WorldLocationData = worldLocationData;

        Data.UserData userData = WorldLocationData.Data.User;
        Data.AllianceData allianceData = userData != null ? userData.Alliance : null;
        // An alliance id of 0 counts as no alliance, so AllianceData stays null in that case.
        if (allianceData != null && allianceData.Id != 0)
        {
            AllianceData = allianceData;
        }
    }

    private bool CanAttackInKingdomCompetition
    {
        get
        {
            if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
            {
                return true;
            }
            if (WorldLocationData.Data.User.CityPhantom != null || WorldLocationData.Data.Point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Removes both server subscriptions that ShowPlayerInfo and Help may have added. Removing a
    /// handler that was never added has no effect in C#.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
        CoreBase.Server.Enemy.UserStatisticReceivedEvent -= OnStatisticReceived;
    }

    public void ShowPlayerInfo()
    {
        if (StatisticRequested)
        {
            return;
        }

        // The flag is set before the request goes out, so a second call made before the answer
        // arrives returns early.
        StatisticRequested = true;
        CoreBase.Server.Enemy.RequestUserStatistic(WorldLocationData.Data.User.Id);
        CoreBase.Server.Enemy.UserStatisticReceivedEvent += OnStatisticReceived;
    }

    /// <summary>
    /// Returns true only when both sides have an alliance and the ids match, so a location without
    /// an alliance is never a friend.
    /// </summary>
    protected bool IsFriend()
    {
        return AllianceData != null && CoreBase.Game.User.Alliance != null && AllianceData.Id == CoreBase.Game.User.Alliance.Id;
    }

    protected Data.MarchData GetMarch()
    {
        // Looks for this city's march to the point in the order outbound, returning, then at the
        // target, and takes the first one found, or null when there is none.
        Data.MarchData march =
        DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, CityId, MarchDirection.ToTarget) ??
        DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, CityId, MarchDirection.BackToSource) ??
        DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, CityId, MarchDirection.AtTarget);
        return march;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CityId = Data.CityId;
        // Takes the value State has at this moment; later changes to State don't update the
        // binding here.
        LocationOwnerState = (int)State;
        // SentinelButtons is abstract, so the concrete button row comes from the IoC resolver.
        Buttons = IoCSetup.Resolve<SentinelButtons>();
        AddChild(Buttons);
    }

    /// <summary>
    /// The checks run in order: the target can be attacked, a march can leave Data.CityId, attack
    /// units exist, and the kingdom competition rule passes. Failing either of the first two
    /// returns silently, and lacking units shows an alert.
    /// </summary>
    protected void Attack(bool showNoPointDialog = false)
    {
        if (!MarchManager.CanAttackCity(WorldLocationData.Data))
        {
            return;
        }
        if (!MarchManager.CanSendMarch(Data.CityId, true, false))
        {
            return;
        }
        if (!DataHelper.HasUnits(MarchType.Attack, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces,
            () => PanelManager.Back(), Language.Common.Close, null, null, false);
        }
        else if (CanAttackOrSpyInKingdomCompetition)
        {
            if (WorldLocationData != null)
            {
                if (!showNoPointDialog)
                {
                    // A city at level 5 or below asks for confirmation first, where Yes runs
                    // ConfirmAttackAction and No goes back with a close sound; a level 6 city goes
                    // straight through. Passing showNoPointDialog as true skips this question.
                    if (WorldLocationData.Data.Type == LocationType.City &&
                        WorldLocationData.Data.User.CityLevel <= 5)
                    {
                        PanelManager.OpenAlertDialog(Language.Message.Attention,
                            Language.Message.AttackCityLvlLessSix, ConfirmAttackAction, Language.Common.Yes,
                            () =>
                            {
                                PanelManager.Back();
                                SoundManager.Instance.PlaySoundByName(
                                    "window_close", string.Empty, null);
                            }, Language.Common.Noo, true);
                    }
                    else
                    {
                        ConfirmAttackAction();
                    }
                }
                else
                {
                    ConfirmAttackAction();
                }
            }
        }
    }

    protected void ConfirmAttackAction()
    {
        // Closes any open alert, including the low-level question, before the attack panel opens.
        PanelManager.CloseAlerts();
        SoundManager.Instance.PlaySoundByName(
            "click_base", string.Empty, null);
        PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Attack);
    }

    /// <summary>
    /// Runs the same checks as Attack but for the current city and spy units, and opens the spy
    /// panel with no level question.
    /// </summary>
    protected void Spy(bool showNoPointDialog = false)
    {
        if (!MarchManager.CanAttackCity(WorldLocationData.Data))
        {
            return;
        }
        if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId, false, true))
        {
            return;
        }
        if (!DataHelper.HasUnits(MarchType.Spy, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces,
            () => PanelManager.Back(), Language.Common.Close, null, null, false);
        }
        else if (CanAttackOrSpyInKingdomCompetition)
        {
            if (WorldLocationData != null)
            {
                PanelManager.CloseAlerts();
                SoundManager.Instance.PlaySoundByName(
                    "click_base", string.Empty, null);
                PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Spy);
            }
        }
    }

    /// <summary>
    /// Returns true at once when both the location and the current city are in the throne kingdom.
    /// Otherwise, when neither a kingdom competition nor an alliance battle is active, a target
    /// with a city phantom or with Point.Z different from the current KingdomId opens a warning and
    /// returns false. Every other case returns true, so reading this property can open a dialog.
    /// </summary>
    private bool CanAttackOrSpyInKingdomCompetition
    {
        get
        {
            var isCityPhantomeLocation = DataHelper.IsThroneKingdom(WorldLocationData)
                                         && DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.Point);
            if (isCityPhantomeLocation)
            {
                return true;
            }

            bool hasNoActiveKvK = !CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive();
            hasNoActiveKvK = hasNoActiveKvK && !AllianceBattleHelper.GetSuitable().IsActive();
            if (hasNoActiveKvK)
            {
                if (WorldLocationData.Data.User.CityPhantom != null ||
                    WorldLocationData.Data.Point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
                {
                    string message = (string) Language.Message.Warnings[108];

                    PanelManager.OpenAlertDialog(Language.Message.Attention, message,
                        () =>
                        {
                            // The close action asks the enclosing SentinelContent, when there is
                            // one, to SendMessage before going back.
                            SentinelContent controlInstance = FindParent<SentinelContent>();
                            if (controlInstance != null)
                            {
                                controlInstance.SendMessage();
                                PanelManager.Back();
                            }
                            else
                            {
                                PanelManager.Back();
                            }
                        }, Language.Common.Close, null, null, false);

                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Returns while the server plugin is waiting on a command. Alliance members need a market in
    /// the current city, after which the alliance info reply carries the flow on. Non-members must
    /// pass the attack check and get the spy panel instead.
    /// </summary>
    protected void Help()
    {
        if (Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        bool isMember = DataHelper.IsAllianceMember(WorldLocationData);

        if (!isMember && !MarchManager.CanAttackCity(WorldLocationData.Data))
        {
            return;
        }

        if (!MarchManager.CanSendMarch(Data.CityId, false, !isMember))
        {
            return;
        }

        if (isMember)
        {
            List<Data.BuildingData> buildings = DataHelper.GetBuildingsByType(
                DictionaryInfo.BuildingType.Market, CoreBase.Game.User.CurrentCityId);
            // With no market, an alert names the market building from the capital info at level 0,
            // and the method stops before subscribing to anything.
            if (buildings.Count == 0)
            {
                string message = string.Format(
                    Language.Message.ToPerformThisActionYouHaveToConstructBuildingN,
                    DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Market, CityType.Capital), 0));

                PanelManager.OpenAlertWithoutYesButton(Language.Message.Attention, message,
                    () => PanelManager.Back(), Language.Common.Close, true, null);
                return;
            }

            // Subscribing before the request means a reply raised during GetAllianceInfo still
            // reaches the handler, which unsubscribes itself.
            CoreBase.Server.Alliance.AllianceInfo += AllianceInfoHandler;
            CoreBase.Game.AllianceManager.GetAllianceInfo(
                CoreBase.Game.User.Alliance.Id);
        }
        else
        {
            PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Spy);
        }
    }

    /// <summary>
    /// Sends units of MarchType.Return to the location. There is no attack check, only march
    /// capacity and available units.
    /// </summary>
    protected void Reinforce()
    {
        if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId, true, false))
        {
            return;
        }
        if (!DataHelper.HasUnits(MarchType.Return, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces,
                () => PanelManager.Back(), Language.Common.Close, null, null, false);
        }
        else if (WorldLocationData != null)
        {
            SoundManager.Instance.PlaySoundByName(
                "click_base", false, string.Empty, null);
            PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Return);
        }
    }

    /// <summary>
    /// Runs the first checks of Attack but skips the competition rule and the level question,
    /// opening the attack panel directly.
    /// </summary>
    protected void Capture()
    {
        if (!MarchManager.CanAttackCity(WorldLocationData.Data))
        {
            return;
        }

        if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId, true, false))
        {
            return;
        }

        if (!DataHelper.HasUnits(MarchType.Attack, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces,
                () => PanelManager.Back(), Language.Common.Close, null, null, false);
        }
        else if (WorldLocationData != null)
        {
            SoundManager.Instance.PlaySoundByName(
                "click_base", false, string.Empty, null);
            PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Attack);
        }
    }

    protected void Info()
    {
        if (WorldLocationData == null)
        {
            return;
        }
        PanelManager.ShowWorldLocationDialog(WorldLocationData, WorldLocationData.Point);
    }

    protected void Recall()
    {
        if (WorldLocationData == null)
        {
            return;
        }
        // Looks for an outbound march first and a returning one second; when neither is found,
        // nothing happens.
        Data.MarchData march =
            DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, Data.CityId, MarchDirection.ToTarget) ??
            DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, Data.CityId, MarchDirection.BackToSource);
        if (march == null)
        {
            return;
        }
        if (march.Direction == MarchDirection.BackToSource || march.Direction == MarchDirection.ToTarget)
        {
            PanelManager.OpenCancelMarchDialog(march);
        }
        else if (march.Direction != MarchDirection.Destroyed)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.YourForcesOnTheirWay, () => PanelManager.Back(), Language.Common.Back, null, null, false);
        }
    }

    /// <summary>
    /// Needs Members from AllianceInfoHandler and a user on the location, then looks up that user
    /// by id in Members.
    /// </summary>
    protected void OpenSendResourcesPanel()
    {
        if (Members == null)
        {
            return;
        }

        if (WorldLocationData == null || WorldLocationData.Data == null || WorldLocationData.Data.User == null)
        {
            return;
        }

        bool found = false;
        for (int i = 0; i < Members.Count; i++)
        {
            if (Members[i].User.Id == WorldLocationData.Data.User.Id)
            {
                // When the current city already has its maximum number of marches, for example 3
                // of 3, an alert is shown instead of the resource panel.
                if (CoreBase.Game.User.CurrentCity.March.Count >= DataHelper.GetMaxMarch(CoreBase.Game.User.CurrentCityId))
                {

                    PanelManager.OpenAlertDialog(
                        Language.Message.Attention,
                        string.Format(Language.Market_Dialog.ReachedMaxNumberOfTradingCaravansSentAtTheSameTime),
                        () => PanelManager.Back(), Language.Common.Back);
                }
                else
                {
                    PanelManager.OpenSendResourcePanel(Members[i], Data.CityId);
                }
                // A matching member ends the search whichever branch ran, so the not-found warning
                // shows only when the user is absent from the list.
                found = true;
                break;
            }
        }

        if (!found)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                (string)Language.Message.Warnings[51],
                () => PanelManager.Back(),
                Language.Common.Back);
        }
    }

    #region Handlers

    private void AllianceInfoHandler(Data.AllianceData ally)
    {
        // Unsubscribes first, so the handler runs once per Help call even when the reply is for
        // another alliance or has no member list.
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
        if (CoreBase.Game.User.Alliance == null || ally.Id != CoreBase.Game.User.Alliance.Id)
        {
            return;
        }
        if (ally.Members == null || ally.Members.List == null)
        {
            return;
        }
        Members = ally.Members.List;
        // Sorts the member list in place by user name with string.Compare before the resource
        // panel flow runs.
        Members.Sort((mmb1, mmb2) => string.Compare(mmb1.User.Name, mmb2.User.Name));
        OpenSendResourcesPanel();
    }

    private void OnStatisticReceived(Data.UserStatistic statistic)
    {
        // Statistics of other players, asked for elsewhere, are not this location's.
        if (statistic.User.Id != WorldLocationData.Data.User.Id)
        {
            return;
        }
        // Only a statistic for the matching user unsubscribes and clears the flag, so
        // ShowPlayerInfo can ask again afterwards.
        CoreBase.Server.Enemy.UserStatisticReceivedEvent -= OnStatisticReceived;
        PanelManager.ShowEnemyPlayerPanel(statistic, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
        StatisticRequested = false;
    }

    #endregion
}
