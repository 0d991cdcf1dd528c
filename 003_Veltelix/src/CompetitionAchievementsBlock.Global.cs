/*
 * Shows the current user's competition progress as a three-segment points bar with three
 * checkpoints, together with league info and captions for solo or alliance competitions.
 * CreateControls reads the opened competition, feeds the larger of team and personal points into
 * UpdatePoints, fills league fields through UpdateView, and picks texts by CompetitionsType. It
 * then subscribes to CompetitionsManager events, and alliance competitions also subscribe to
 * alliance add/remove events. Those handlers reread CompetitionOpened and repeat the same updates,
 * and Clean removes every subscription. _competitionData is the state shared by all handlers and
 * by DetailsButtonClick.
 */
using System;
using UnityEngine;
using EZData;
using static Language;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionAchievementsBlock : DynamicControl
{
    /// <summary>
    /// Set in CreateControls and replaced by the points and opened handlers. Every path that reads
    /// it checks it for null first, except UpdatePoints, whose callers check it.
    /// </summary>
    protected CompetitionData _competitionData;

    public CompetitionAchievementsBlock()
        : base("Competitions/CompetitionAchievementsBlock")
    {

    }
    
    /// <summary>
    /// Each field below follows one pattern: a private readonly Property for binding and a wrapper
    /// property that reads or writes through GetValue/SetValue.
    /// </summary>
    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
    
    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty { get { return _privateTextProperty; } }
    
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateLeagueTextProperty = new Property<string>();
    public Property<string> LeagueTextProperty { get { return _privateLeagueTextProperty; } }
    
    public string LeagueText
    {
        get { return LeagueTextProperty.GetValue(); }
        set { LeagueTextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateLeagueTitleProperty = new Property<string>();
    public Property<string> LeagueTitleProperty { get { return _privateLeagueTitleProperty; } }
    
    public string LeagueTitle
    {
        get { return LeagueTitleProperty.GetValue(); }
        set { LeagueTitleProperty.SetValue(value); }
    }
    
    private readonly Property<int> _privateLeagueTypeProperty = new Property<int>();
    public Property<int> LeagueTypeProperty { get { return _privateLeagueTypeProperty; } }
    
    public int LeagueType
    {
        get { return LeagueTypeProperty.GetValue(); }
        set { LeagueTypeProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateScoresTextProperty = new Property<string>();
    public Property<string> ScoresTextProperty { get { return _privateScoresTextProperty; } }
    
    public string ScoresText
    {
        get { return ScoresTextProperty.GetValue(); }
        set { ScoresTextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateScoresValueProperty = new Property<string>();
    public Property<string> ScoresValueProperty { get { return _privateScoresValueProperty; } }
    
    public string ScoresValue
    {
        get { return ScoresValueProperty.GetValue(); }
        set { ScoresValueProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Fill fractions of the three bar segments, each in 0..1 as computed in UpdatePoints.
    /// </summary>
    private readonly Property<float> _privateScrollValue1Property = new Property<float>();
    public Property<float> ScrollValue1Property { get { return _privateScrollValue1Property; } }
    
    public float ScrollValue1
    {
        get { return ScrollValue1Property.GetValue(); }
        set { ScrollValue1Property.SetValue(value); }
    }
    
    private readonly Property<float> _privateScrollValue2Property = new Property<float>();
    public Property<float> ScrollValue2Property { get { return _privateScrollValue2Property; } }
    
    public float ScrollValue2
    {
        get { return ScrollValue2Property.GetValue(); }
        set { ScrollValue2Property.SetValue(value); }
    }
    
    private readonly Property<float> _privateScrollValue3Property = new Property<float>();
    public Property<float> ScrollValue3Property { get { return _privateScrollValue3Property; } }
    
    public float ScrollValue3
    {
        get { return ScrollValue3Property.GetValue(); }
        set { ScrollValue3Property.SetValue(value); }
    }
    
    /// <summary>
    /// X positions of the three checkpoint markers, derived in UpdatePoints from PointsBarMaxSize
    /// and CheckPointOffset.
    /// </summary>
    private readonly Property<UnityEngine.Vector3> _privateCheckPoint1PositionProperty = new Property<UnityEngine.Vector3>();
    public Property<UnityEngine.Vector3> CheckPoint1PositionProperty { get { return _privateCheckPoint1PositionProperty; } }
    
    public UnityEngine.Vector3 CheckPoint1Position
    {
        get { return CheckPoint1PositionProperty.GetValue(); }
        set { CheckPoint1PositionProperty.SetValue(value); }
    }
    
    private readonly Property<UnityEngine.Vector3> _privateCheckPoint2PositionProperty = new Property<UnityEngine.Vector3>();
    public Property<UnityEngine.Vector3> CheckPoint2PositionProperty { get { return _privateCheckPoint2PositionProperty; } }
    
    public UnityEngine.Vector3 CheckPoint2Position
    {
        get { return CheckPoint2PositionProperty.GetValue(); }
        set { CheckPoint2PositionProperty.SetValue(value); }
    }
    
    private readonly Property<UnityEngine.Vector3> _privateCheckPoint3PositionProperty = new Property<UnityEngine.Vector3>();
    public Property<UnityEngine.Vector3> CheckPoint3PositionProperty { get { return _privateCheckPoint3PositionProperty; } }
    
    public UnityEngine.Vector3 CheckPoint3Position
    {
        get { return CheckPoint3PositionProperty.GetValue(); }
        set { CheckPoint3PositionProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateCheckPoint1TextProperty = new Property<string>();
    public Property<string> CheckPoint1TextProperty { get { return _privateCheckPoint1TextProperty; } }
    
    public string CheckPoint1Text
    {
        get { return CheckPoint1TextProperty.GetValue(); }
        set { CheckPoint1TextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateCheckPoint2TextProperty = new Property<string>();
    public Property<string> CheckPoint2TextProperty { get { return _privateCheckPoint2TextProperty; } }
    
    public string CheckPoint2Text
    {
        get { return CheckPoint2TextProperty.GetValue(); }
        set { CheckPoint2TextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateCheckPoint3TextProperty = new Property<string>();
    public Property<string> CheckPoint3TextProperty { get { return _privateCheckPoint3TextProperty; } }
    
    public string CheckPoint3Text
    {
        get { return CheckPoint3TextProperty.GetValue(); }
        set { CheckPoint3TextProperty.SetValue(value); }
    }
    
    /// <summary>
    /// X position of the current-points marker along the bar.
    /// </summary>
    private readonly Property<UnityEngine.Vector3> _privateCurrentPositionProperty = new Property<UnityEngine.Vector3>();
    public Property<UnityEngine.Vector3> CurrentPositionProperty { get { return _privateCurrentPositionProperty; } }
    
    public UnityEngine.Vector3 CurrentPosition
    {
        get { return CurrentPositionProperty.GetValue(); }
        set { CurrentPositionProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateDetailsEnableProperty = new Property<bool>();
    public Property<bool> DetailsEnableProperty { get { return _privateDetailsEnableProperty; } }
    
    public bool DetailsEnable
    {
        get { return DetailsEnableProperty.GetValue(); }
        set { DetailsEnableProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateDetailsButtonTextProperty = new Property<string>();
    public Property<string> DetailsButtonTextProperty { get { return _privateDetailsButtonTextProperty; } }
    
    public string DetailsButtonText
    {
        get { return DetailsButtonTextProperty.GetValue(); }
        set { DetailsButtonTextProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Set to true only by InitAllianceTexts and never reset in this class.
    /// </summary>
    private readonly Property<bool> _privateAllianceTypeProperty = new Property<bool>();
    public Property<bool> AllianceTypeProperty { get { return _privateAllianceTypeProperty; } }
    
    public bool AllianceType
    {
        get { return AllianceTypeProperty.GetValue(); }
        set { AllianceTypeProperty.SetValue(value); }
    }

    /// <summary>
    /// The click needs opened competition data and an alliance, and the TimerId must map to a
    /// non-null entry in the user's Competitions.
    /// </summary>
    public void DetailsButtonClick()
    {
        if (_competitionData == null || CoreBase.Game.User.Alliance == null) return;

        SoundManager.Instance.PlaySoundByName("click_base", false);

        var competition = CoreBase.Game.User.Competitions[_competitionData.TimerId];

        if (competition == null) return;
        
        // Kingdom and alliance-battle competitions switch the nearest parent TabControl to index
        // 3, if there is one. Every other competition opens the alliance members panel with the
        // timer id.
        if (competition.IsKingdom || competition.IsAllianceBattle)
        {
            var tabControl = this.FindParent<TabControl>();
            if (tabControl != null)
            {
                tabControl.SetSelectedIndex(3);
            }
        }
        else
        {
            PanelData data = new PanelData();
            data.Set("timerId", _competitionData.TimerId);
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CompetitionAllianceMembersPanel>(), data);
        }
    }

    /// <summary>
    /// Unsubscribing always removes all five handlers, including the alliance ones that only
    /// InitAllianceTexts adds. Removing a handler that was never added leaves the event unchanged.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        
        CoreBase.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
        CoreBase.Server.Alliance.AllianceAdded -= AllianceAddedHandler;
        CoreBase.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
    }

    /// <summary>
    /// Layout constants for the bar, virtual so subclasses can resize it. With 708, one third is
    /// 236 in integer division and two thirds is 472.
    /// </summary>
    protected virtual int PointsBarMaxSize { get { return 708; } }
    protected virtual int CurrentPositionOffset1 { get { return -39; } }
    protected virtual int CurrentPositionOffset2 { get { return 0; } }
    protected virtual int CurrentPositionOffset3 { get { return 0; } }
    /// <summary>
    /// Offset added to each checkpoint X. With defaults, the markers sit at 236-43=193, 472-43=429
    /// and 708-43=665.
    /// </summary>
    protected virtual int CheckPointOffset { get { return -43; } }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        
        _competitionData = CoreBase.Game.User.CompetitionOpened;
        // Both early returns skip every event subscription, so the block then stays static until
        // recreated.
        if (_competitionData == null) return;

        var competition = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (competition == null) return;
        // Takes the larger of team and personal points. Math.Round rounds halves to even, so 120.5
        // becomes 120 and 121.5 becomes 122.
        double points = _competitionData.Points > _competitionData.PersonalPoints ? _competitionData.Points : _competitionData.PersonalPoints;
        UpdatePoints(Math.Round(points));
        
        UpdateView();
        // Only Solo and the four alliance types listed set texts. Any other type leaves Caption,
        // Text and ScoresText empty.
        switch (competition.CompetitionsType)
        {
            case CompetitionsType.Solo:
                InitSoloTexts();
                break;
            case CompetitionsType.ThemedAlliance:
            case CompetitionsType.AllianceRush:
            case CompetitionsType.CrystalQuest:
            case CompetitionsType.LegionQuest:
                InitAllianceTexts(competition);
                break;
        }
        
        CoreBase.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
        CoreBase.Game.CompetitionsManager.Opened += EventOpenedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
    }
    
    protected virtual void InitSoloTexts()
    {
        Caption = Language.DailyCompetitions_Dialog.Achievements;
        Text = Language.DailyCompetitions_Dialog.EarnPointsByCompletingFollowingTasksDependingOnNumberOfCompletedTasksAndAsResultScoredPointsWillChangeSizeOfRewardYouGetAfterCompletionOfCompetition;
        ScoresText = Language.DailyCompetitions_Dialog.Points+":";
    }
    
    /// <summary>
    /// Also subscribes the alliance events, which Clean later removes.
    /// </summary>
    protected virtual void InitAllianceTexts(CompetitionData data)
    {
        AllianceType = true;
        Caption = Language.DailyCompetitions_Dialog.ClanAchievements;
        Text = Language.DailyCompetitions_Dialog.EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition;
        ScoresText = Language.DailyCompetitions_Dialog.ClanPoints+":";
        // Details need an alliance, and then either a kingdom or alliance-battle competition or a
        // status of Started or Rewarding.
        DetailsEnable = (CoreBase.Game.User.Alliance != null) && (data.IsKingdom || data.IsAllianceBattle || data.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Started || data.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Rewarding);
        // For kingdom and alliance-battle competitions, a true value is narrowed further by the
        // user's membership check.
        if (data.IsKingdom && DetailsEnable)
        {
            DetailsEnable = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember(data);
        }
        if (data.IsAllianceBattle && DetailsEnable)
        {
            DetailsEnable = AllianceBattleHelper.GetCustom(_competitionData).IsAllianceBattleMember();
        }
        // Replaces the generic alliance Text set above for alliance battles only.
        if (data.IsAllianceBattle)
        {
            Text = Language.DailyCompetitions_Dialog.ThisCompetitionBetweenClansWhichAnyJarl_Task_Text;
        }
        DetailsButtonText = Language.Common.Information;

        CoreBase.Server.Alliance.AllianceAdded += AllianceAddedHandler;
        CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
    }
    
    /// <summary>
    /// Sets the score text, then, when checkpoints exist, places the markers and fills the
    /// segments. Update() runs in either case.
    /// </summary>
    protected virtual void UpdatePoints(double points)
    {
        ScoresValue = Helper.FormatNumberWithSeparator(points,",");
        
        if (_competitionData.CheckPoints.Count > 0)
        {
            // Reads CheckPoints entries 1, 2 and 3 whenever the collection is non-empty.
            long point1 = _competitionData.CheckPoints[1].Value;
            long point2 = _competitionData.CheckPoints[2].Value;
            long point3 = _competitionData.CheckPoints[3].Value;
            
            CheckPoint1Text = Helper.FormatNumberWithSeparator(point1,",");
            CheckPoint2Text = Helper.FormatNumberWithSeparator(point2,",");
            CheckPoint3Text = Helper.FormatNumberWithSeparator(point3,",");
            
            int barMaxSize = PointsBarMaxSize;
            
            CheckPoint1Position = new Vector3(barMaxSize / 3 + CheckPointOffset, 0, 0);
            CheckPoint2Position = new Vector3(barMaxSize * 2 / 3 + CheckPointOffset, 0, 0);
            CheckPoint3Position = new Vector3(barMaxSize + CheckPointOffset, 0, 0);
            
            // Caps progress at the last checkpoint, so the bar never overfills. Then it caps at
            // Single.MaxValue so the float casts below stay finite.
            if (points > point3)
            {
                points = point3;
            }
            if (points>Convert.ToDouble(Single.MaxValue))
                points = Convert.ToDouble(Single.MaxValue);
            // Example with checkpoints 100, 300 and 600 and 50 points: ScrollValue1 = 0.5 and X =
            // 236*50/100 - 39 = 79.
            if (points <= point1)
            {
                ScrollValue1 = ((float)points) / point1;
                CurrentPosition = new Vector3((barMaxSize / 3 * ((float) points) / point1 + CurrentPositionOffset1), 0, 0);
            }
            else if (points <= point2)
            {
                ScrollValue1 = 1;
                // Same checkpoints with 200 points: ScrollValue2 = 100/200 = 0.5 and X = 193 +
                // 236*100/200 + 0 = 311.
                ScrollValue2 = ((float)(points - point1)) / (point2 - point1);
                CurrentPosition = new Vector3(CheckPoint1Position.x + ((barMaxSize / 3 * ((float)points - point1)) / (point2 - point1) + CurrentPositionOffset2), 0, 0);
            }
            else
            {
                ScrollValue1 = 1;
                ScrollValue2 = 1;
                // With 600 points or more, ScrollValue3 = 1 and X = 429 + 236 = 665, the last
                // checkpoint's position.
                ScrollValue3 = ((float)(points - point2)) / (point3 - point2);
                CurrentPosition = new Vector3(CheckPoint2Position.x + ((barMaxSize / 3 * ((float)points - point2)) / (point3 - point2) + CurrentPositionOffset3), 0, 0);
            }
        }
        Update();
    }

    private void UpdateView()
    {
        if (_competitionData == null) return;
        if (!CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
        {
            // If the competition has left the user's Competitions, the code opens the events list
            // panel instead of updating the fields.
            PanelManager.OpenEventsListPanel();
            return;
        }
        var competition = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (competition == null) return;
        LeagueText = Language.DailyCompetitions_Dialog.YourLeague+":";
        // LeagueName is indexed by the league type's integer value, and that same value goes to
        // LeagueType.
        LeagueTitle = Language.DailyCompetitions_Dialog.LeagueName[(int)_competitionData.LeagueType];
        LeagueType = (int)_competitionData.LeagueType;
    }

    /// <summary>
    /// Recomputes DetailsEnable after the user joins or leaves an alliance. Only kingdom status,
    /// Started and Rewarding count here, plus the kingdom membership check.
    /// </summary>
    private void UpdateAllianceView()
    {
        if (_competitionData == null) return;
        if (!CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
        {
            PanelManager.OpenEventsListPanel();
            return;
        }
        var competition = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (competition == null) return;
        DetailsEnable = (CoreBase.Game.User.Alliance != null) && (competition.IsKingdom || competition.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Started || competition.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Rewarding);
        if (competition.IsKingdom && DetailsEnable)
        {
            DetailsEnable = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember(competition);
        }
    }
    
    /// <summary>
    /// Ignores its argument and rereads CompetitionOpened, so the bar always reflects the currently
    /// opened competition.
    /// </summary>
    private void EventUpdatePointsHandler(CompetitionData competitionData)
    {
        _competitionData = CoreBase.Game.User.CompetitionOpened;
        if (_competitionData == null) return;
        double points = _competitionData.Points > _competitionData.PersonalPoints ? _competitionData.Points : _competitionData.PersonalPoints;
        UpdatePoints(Math.Round(points));
    }
    
    private void EventUpdateStatusHandler(CompetitionData competitionData)
    {
        UpdateView();
    }

    private void EventOpenedHandler(CompetitionData competitionData)
    {
        // Unsubscribes itself first, so each CreateControls subscription handles only one Opened
        // event.
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
        _competitionData = CoreBase.Game.User.CompetitionOpened;
        UpdateView();
    }
    
    private void AllianceAddedHandler(AllianceData allianceData)
    {
        UpdateAllianceView();
    }
    
    private void AllianceRemovedHandler()
    {
        UpdateAllianceView();
    }
}
