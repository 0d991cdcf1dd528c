/*
 * Expandable panel that compares points per rule between the user's kingdom and the opposing
 * kingdom for one stage. ShowBtnClick toggles expansion, then builds or clears the rows and asks
 * the parent to lay out again. UpdateStage records the selected stage and rebuilds rows only while
 * the panel is expanded. CreateControls captures the rating data, and the rows take their rules
 * from the opened competition.
 */
using EZData;
using UnityEngine;
using Data;

// ReSharper disable once CheckNamespace
public class KingdomCompetitionStatisticsList : DynamicControl
{
    //constructor

    public KingdomCompetitionStatisticsList() : base("Competitions/Kingdom/KingdomCompetitionStatisticsList")
    {
    }

    //fields

    private CompetitionData _competitionData;
    /// <summary>
    /// An index into StageInfo, not a stage id. It starts at 0 and is set by UpdateStage.
    /// </summary>
    private int _currentStageIndex;

    //properties

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();

    public Property<bool> IsExpandedProperty
    {
        get { return _privateIsExpandedProperty; }
    }

    public bool IsExpanded
    {
        get { return IsExpandedProperty.GetValue(); }
        set { IsExpandedProperty.SetValue(value); }
    }

    //methods

    public void ShowBtnClick()
    {
        // The flag flips first, so the branch below acts on the new state.
        IsExpanded = !IsExpanded;

        SoundManager.Instance.PlaySoundByName("click_base", "");
        if (IsExpanded)
        {
            AddItems(); 
        }
        else
        {
            CleanChilds();
        }

        // The parent lays out again because the panel's height changes with the rows.
        Parent.Update();
    }

    public void OnPressStart()
    {
        // The press-effect flag is on from press start until press end.
        ClickEffectEnable = true;
    }

    public void OnPressEnd()
    {
        ClickEffectEnable = false;
    }

    //overrides

    public override Transform ContentTransform
    {
        // Rows are placed under the "childs" transform, and PreferableSize measures that same
        // transform.
        get { return Find("childs"); }
    }

    public override Point PreferableSize
    {
        get
        {
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            // Height is content height plus 80 when expanded and plus 60 when collapsed. For
            // example, rows 300 high give 380. Width is 0.
            return new Point(Mathf.RoundToInt(0), IsExpanded ? Mathf.RoundToInt(bounds.size.y) + 80 : Mathf.RoundToInt(bounds.size.y) + 60);
        }
    }

    public void UpdateStage(int stageIndex, CompetitionStageState state)
    {
        _currentStageIndex = stageIndex;
        // While collapsed, only the index is stored, and the next expansion builds rows for it.
        if (!IsExpanded)
        {
            return;
        }

        // Rows are cleared and re-added between LockUpdate(true) and LockUpdate(false).
        LockUpdate(true);
        CleanChilds();
        AddItems();
        LockUpdate(false);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.KingdomsWar.CompetitionStatistics;

        // Captured once here; AddItems reads TimerId and the own pair provider from it.
        _competitionData = CoreBase.Game.User.CompetitionRating;
    }

    /// <summary>
    /// Hook for subclasses, called after each row with the row index and the rule count.
    /// </summary>
    protected virtual void AddSpacingBetweenItems(int i, int count) { }

    //members

    private void AddItems()
    {
        CompetitionData competitionData;
        if (!CoreBase.Game.User.Competitions.TryGetValue(_competitionData.TimerId, out competitionData))
        {
            return;
        }

        // With no stages, no rows are added. Otherwise _currentStageIndex must be below
        // StageInfo.Count.
        if (competitionData.StageInfo.Count == 0)
        {
            return;
        }

        int stageId = competitionData.StageInfo[_currentStageIndex].StageId;

        // The own kingdom is the pair's first kingdom when the user's base kingdom is first in the
        // pair; the enemy is the other kingdom.
        bool ownIsFirst = _competitionData.OwnKingdomsPairProvider.IsFirstKingdom(CoreBase.Game.User.GetBaseKingdomId());
        CompetitionKingdomsStagePointsData own = ownIsFirst ? _competitionData.OwnKingdomsPairProvider.Kingdom1StagePoints :
                                                              _competitionData.OwnKingdomsPairProvider.Kingdom2StagePoints;
        CompetitionKingdomsStagePointsData enemy = ownIsFirst ? _competitionData.OwnKingdomsPairProvider.Kingdom2StagePoints :
                                                                _competitionData.OwnKingdomsPairProvider.Kingdom1StagePoints;

        int count = CoreBase.Game.User.CompetitionOpened.Rules.Count;
        for (int i = 0; i < count; i++)
        {
            CompetitionData.RuleData rule = CoreBase.Game.User.CompetitionOpened.Rules[i];

            // One row per rule of the opened competition, holding the rule type and the own and
            // enemy points for the selected stage id.
            AddChild<KingdomsCompetitionStatisticsItem>(IoCSetup.Resolve<KingdomsCompetitionStatisticsItem>(
                                                            rule.Type,
                                                            own.GetRulePointValue(stageId, rule.Type),
                                                            enemy.GetRulePointValue(stageId, rule.Type)));
            AddSpacingBetweenItems(i, count);
        }
    }
}
