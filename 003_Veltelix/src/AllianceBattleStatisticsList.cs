/*
 * Shows a collapsible statistics list comparing the user's alliance with its opponent, one item
 * per competition rule type. Toggling the list builds the items on expand and removes them on
 * collapse, then asks the parent to update so it picks up the new PreferableSize. Pairs come from
 * CompetitionRating, and rules from CompetitionOpened.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class AllianceBattleStatisticsList : DynamicControl
{
    private CompetitionData _competitionData;

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();

    public AllianceBattleStatisticsList() : base("Competitions/Kingdom/KingdomCompetitionStatisticsList")
    {
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public Property<bool> IsExpandedProperty
    {
        get { return _privateIsExpandedProperty; }
    }

    public bool IsExpanded
    {
        get { return IsExpandedProperty.GetValue(); }
        set { IsExpandedProperty.SetValue(value); }
    }

    /// <summary>
    /// Items are rebuilt from current data on every expand rather than kept while collapsed.
    /// </summary>
    public void ShowBtnClick()
    {
        IsExpanded = !IsExpanded;
        SoundManager.Instance.PlaySoundByName("click_base");

        if (IsExpanded)
            AddItems();
        else
            CleanChilds();

        Parent.Update();
    }

    /// <summary>
    /// OnPressStart and OnPressEnd toggle only the bound press effect.
    /// </summary>
    public void OnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void OnPressEnd()
    {
        ClickEffectEnable = false;
    }

    public override Transform ContentTransform
    {
        get
        {
            return Find("childs");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            var _controlBounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            // Width is always 0. Height is the content bounds plus 80 when expanded or 60 when
            // collapsed; e.g. 240 of content gives 320 expanded.
            return new Point(Mathf.RoundToInt(0), (IsExpanded ? (Mathf.RoundToInt(_controlBounds.size.y) + 80) : (Mathf.RoundToInt(_controlBounds.size.y) + 60)));
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.KingdomsWar.CompetitionStatistics;
        _competitionData = CoreBase.Game.User.CompetitionRating;
    }

    private void AddItems()
    {
        List<CompetitionAlliancesPair> statisticsList = _competitionData.OwnAlliancesPair;
        // Index 0 is used when the user's alliance is AllianceId1, otherwise 1, and the opponent
        // is at 1 - selfIndex. OwnAlliancesPair needs at least one entry.
        int selfIndex = CoreBase.Game.User.Alliance.Id == statisticsList[0].AllianceId1 ? 0 : 1;
        // Rules can repeat a type, so the set keeps one item per type, in the order each type
        // first appears.
        HashSet<CompetitionRuleType> types = new HashSet<CompetitionRuleType>();
        List<CompetitionData.RuleData> rules = CoreBase.Game.User.CompetitionOpened.Rules;
        for (int i = 0; i < rules.Count; i++)
        {
            CompetitionRuleType type = rules[i].Type;
            if(types.Contains(type))
                continue;
            types.Add(type);
            AddChild<KingdomsCompetitionStatisticsItem>(new KingdomsCompetitionStatisticsItem(type,
                statisticsList[selfIndex].RuleValues[type],
                statisticsList[1 - selfIndex].RuleValues[type]));
        }
    }
}
