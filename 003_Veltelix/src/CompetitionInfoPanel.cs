/*
 * Panel that shows one competition, chosen by the timerId in its panel data, as a set of tabs.
 * CreateControls loads the competition, subscribes to competition and alliance events, asks the
 * server for open info and builds the tabs. Every Opened event tears the tabs down and builds them
 * again. Which tabs appear depends on the competition type, its status, kingdom or alliance-battle
 * membership and whether the user is in an alliance. The selected tab index is kept in panel data,
 * so a rebuild returns to the user's tab when that index still exists.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Kingdom;
using UnityEngine;
using CompetitionsType = Braredex.Vikings.Server.API.Dictionary.CompetitionsType;

public class CompetitionInfoPanel : CaptionPanel
{
    protected CompetitionData _competitionData;
    protected TabControl _tabs;

    protected bool IsThroneBattle
    {
        get { return _competitionData != null && _competitionData.CompetitionsType == CompetitionsType.ThroneBattle; }
    }

    /// <summary>
    /// True for Alliance-type, kingdom and alliance-battle competitions.
    /// </summary>
    protected bool IsAlliance
    {
        get 
        { 
            return _competitionData != null && _competitionData.CompetitionsType == CompetitionsType.Alliance
                || _competitionData.IsKingdom || _competitionData.IsAllianceBattle; 
        }
    }

	/// <summary>
	/// Removes every handler that CreateControls adds, before the base cleanup.
	/// </summary>
	public override void Clean () 
    {
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;
        CoreBase.Game.CompetitionsManager.Added -= CompetitionsAddedHandler;
        CoreBase.Game.CompetitionsManager.Deleted -= CompetitionDeletedHandler;

        CoreBase.Server.Alliance.AllianceAdded -= AllianceAddedHandler;
        CoreBase.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;

		base.Clean ();
	}

    protected override void CreateControls()
    {
        base.CreateControls();

        DontCleanPanel = true;

        int timerId = Data.Get<int>("timerId");
        _competitionData = CoreBase.Game.User.Competitions[timerId];
        // With no competition found, the panel stays without caption, tabs or subscriptions.
        if (_competitionData == null)
            return;

        PanelCaption = _competitionData.GetCaption();

        CoreBase.Game.CompetitionsManager.Added += CompetitionsAddedHandler;
        CoreBase.Game.CompetitionsManager.Opened += EventOpenHandler;
        CoreBase.Game.CompetitionsManager.Deleted += CompetitionDeletedHandler;

        CoreBase.Server.Alliance.AllianceAdded += AllianceAddedHandler;
        CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;

        // The answer arrives through the Opened event, whose handler rebuilds the tabs; the tabs
        // built just below use whatever opened details exist at this moment.
        CoreBase.Server.Competitions.GetOpenInfo(timerId);

        InitializeTabs();
    }

    /// <summary>
    /// Joining or leaving an alliance re-requests open info only for throne-battle and
    /// alliance-type competitions, and the reply rebuilds the tabs.
    /// </summary>
    private void AllianceAddedHandler(AllianceData alli)
    {
        if (IsThroneBattle || IsAlliance)
            CoreBase.Server.Competitions.GetOpenInfo(_competitionData.TimerId);
    }

    private void AllianceRemovedHandler()
    {
        if (IsThroneBattle || IsAlliance)
            CoreBase.Server.Competitions.GetOpenInfo(_competitionData.TimerId);
    }

    protected virtual void TopBorder()
    {
        
    }

	/// <summary>
	/// Overridable icon for the alliance-battle clan rating tab; the default is the plain rating
	/// icon.
	/// </summary>
	protected virtual string GetAllianceBattleRatingTabIcon()
    {
        return TabButtonIcons.Rating;
    }

    private void InitializeTabs()
    {
        _tabs = AddChild<TabControl>(new TabControl("TabButton", "TabControl"));

        _tabs.Changed += TabChangedHandler;

        // Child tabs read these keys from the panel data, so they must be set before any tab is
        // added. The details are this competition's once its open info came (another's before).
        Data.Set("competitionData", _competitionData);
        CompetitionData opened = CoreBase.Game.User.CompetitionOpened;
        Data.Set("competitionDataDetails", opened != null && opened.TimerId == _competitionData.TimerId ? opened : null);

        // Throne battles use their own tab set and skip every tab below.
        if (IsThroneBattle)
        {
            InitializeThroneBattleTabs();
            return;
        }

        // Tab order: info, kingdoms (kingdom), clan rating (alliance battle), rating or clan, then
        // clansmen. For a kingdom member or an alliance-battle competition, the clansmen tab, when
        // added, therefore sits at index 3.
        AddInfoTab();

        if (_competitionData.IsKingdom)
            AddKingdomCompetitionRatingTabs();

        if (_competitionData.IsAllianceBattle)
            AddAllianceBattleRatingTabs();

        if (_competitionData.IsKingdom)
            AddKingdomCompetitionRatingAndAwardTabs();
        else
            AddCompetitionRatingAndAwardTab();

        AddMembersTab();
        var tabIndex = Data.Get<int>("tabIndex");
        // A saved index past the current tab count, e.g. 3 after a rebuild with only 2 tabs, falls
        // back to the first tab.
        _tabs.SetSelectedIndex(tabIndex >= _tabs.TabsCount ? 0 : tabIndex);
    }

    private void InitializeThroneBattleTabs()
    {
        var infoTab = IoCSetup.Resolve<ThroneBattleCompetitionInfoTab>();
        var tabButton = _tabs.AddTab(infoTab, TabButtonIcons.Info);
        tabButton.Text = Language.DailyCompetitions_Dialog.Tab_Info;

        var membersTab = IoCSetup.Resolve<ThroneBattleAllianceMembersTab>();
        tabButton = _tabs.AddTab(membersTab, TabButtonIcons.ClanMembersPoints);
        tabButton.Text = Language.DailyCompetitions_Dialog.Tab_Clansmen;

        // The rating tab appears only after the throne battle has closed.
        if (_competitionData.CompetitionStatus == CompetitionStatus.Closed)
        {
            var ratingTab = IoCSetup.Resolve<ThroneBattleRatingTab>();
            tabButton = _tabs.AddTab(ratingTab, TabButtonIcons.Rating);
            tabButton.Text = Language.DailyCompetitions_Dialog.Tab_Rating;
        }

        var tabIndex = Data.Get<int>("tabIndex");
        _tabs.SetSelectedIndex(tabIndex >= _tabs.TabsCount ? 0 : tabIndex);
    }

    protected void AddInfoTab()
    {
        var infoTab = IoCSetup.Resolve<CompetitionInfoTab>();
        var tabButton = _tabs.AddTab(infoTab, TabButtonIcons.Info);
        tabButton.Text = Language.DailyCompetitions_Dialog.Tab_Info;
    }

    protected void AddKingdomCompetitionRatingTabs()
    {
        var kingdomsRatingTab = new KingdomCompetitionKingdomsRatingTab();
        var tabButton = _tabs.AddTab(kingdomsRatingTab, TabButtonIcons.Kingdoms);
        tabButton.Text = Language.DailyCompetitions_Dialog.Tab_Kingdoms;
    }

	/// <summary>
	/// Adds the clan tab only when the user's side is a member of this kingdom competition.
	/// </summary>
	protected void AddKingdomCompetitionRatingAndAwardTabs()
    {
        var isMember = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember(_competitionData);
        if (!isMember)
            return;

        var ratingAndAwards = IoCSetup.Resolve<CompetitionRatingsAndAwardsTab>();
		var tabButton = _tabs.AddTab(ratingAndAwards, TabButtonIcons.Rating);
		tabButton.Text = Language.DailyCompetitions_Dialog.Tab_Clan;
    }

    /// <summary>
    /// Skips the rating tab for global Alliance competitions that are not yet closed; otherwise
    /// adds it, with the clan icon for Alliance and alliance-battle competitions.
    /// </summary>
    protected void AddCompetitionRatingAndAwardTab()
    {	
        var isCompetitionActive = _competitionData.CompetitionStatus != CompetitionStatus.Closed;
		var isGlobal = _competitionData.KingdomType == KingdomType.Global;
		var isAllianceCompetition = _competitionData.CompetitionsType == CompetitionsType.Alliance;

		if (isGlobal && isCompetitionActive && isAllianceCompetition)
            return;

        var ratingAndAwards = IoCSetup.Resolve<CompetitionRatingsAndAwardsTab>();
        var tabButton = _tabs.AddTab(ratingAndAwards,
            _competitionData.CompetitionsType == CompetitionsType.Alliance || _competitionData.IsAllianceBattle
                ? TabButtonIcons.ClanRating
                : TabButtonIcons.Rating);
        tabButton.Text = Language.DailyCompetitions_Dialog.Tab_Rating;
    }

	protected void AddAllianceBattleRatingTabs()
    {
        var tab = IoCSetup.Resolve<AllianceBattleAlliancesRatingTab>();
        var tabButton = _tabs.AddTab(tab, GetAllianceBattleRatingTabIcon());
        tabButton.Text = Language.DailyCompetitions_Dialog.Tab_Clan;
    }

    /// <summary>
    /// Needs an alliance; then adds the clansmen tab when any one of three holds: kingdom member,
    /// alliance-battle member, or an Alliance competition in Open, Announcement or Closed status.
    /// isKingdomMember collects all three.
    /// </summary>
    protected virtual void AddMembersTab()
    {
        if (CoreBase.Game.User.Alliance == null)
            return;

        var isKingdomMember = _competitionData.IsKingdom && CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember(_competitionData);
        var isAllianceBattleMember = _competitionData.IsAllianceBattle && AllianceBattleHelper.GetCustom(_competitionData).IsAllianceBattleMember();
        var isActive = _competitionData.CompetitionsType == CompetitionsType.Alliance
                    && (_competitionData.CompetitionStatus == CompetitionStatus.Open
                    || _competitionData.CompetitionStatus == CompetitionStatus.Announcement
                    || _competitionData.CompetitionStatus == CompetitionStatus.Closed);

        isKingdomMember |= isAllianceBattleMember;
        isKingdomMember |= isActive;

        if (isKingdomMember)
            AddClanMembersPointsTab();
    }

    private void AddClanMembersPointsTab()
    {
        var membersTab = IoCSetup.Resolve<KingdomCompetitionMembersPointsTab>();
        var tabButton = _tabs.AddTab(membersTab, TabButtonIcons.ClanMembersPoints);
        tabButton.Text = Language.DailyCompetitions_Dialog.Tab_Clansmen;
    }

 	/// <summary>
 	/// Rebuilds on every Opened event, whichever competition it carries; InitializeTabs uses the
 	/// opened details only when the timer id matches. The old control's change handler is detached
 	/// before cleaning, so the old control no longer writes tabIndex.
 	/// </summary>
 	private void EventOpenHandler(CompetitionData competitionData)
    {
        if (_tabs != null)
        {
            _tabs.Changed -= TabChangedHandler;
            _tabs.Clean();
            _tabs = null;
        }
        InitializeTabs();
    }

    /// <summary>
    /// Goes back only when the deleted competition is the one this panel shows.
    /// </summary>
    private void CompetitionDeletedHandler(CompetitionData competition)
    {
        var timerId = Data.Get<int>("timerId");
        if (timerId != competition.TimerId)
            return;

        PanelManager.Back();
    }

    private void TabChangedHandler()
    {
        Data.Set("tabIndex", _tabs.SelectedIndex);
    }

    /// <summary>
    /// Re-requests open info only when the added timer ids include this competition.
    /// </summary>
    private void CompetitionsAddedHandler(List<int> timeIds)
    {
        if (!timeIds.Contains(_competitionData.TimerId))
            return;

        CoreBase.Server.Competitions.GetOpenInfo(_competitionData.TimerId);
    }
}
