/*
 * Shows a titled list of the other alliance pairs in the current competition. CreateControls sets
 * the title and then calls UpdateView. UpdateView reads the user's CompetitionRating and appends
 * one AllianceBattleOtherWarsBlock per entry in OtherAlliancesPairs under the "childs" transform.
 */
using EZData;
using UnityEngine;

public class AllianceBattleOtherWars : DynamicControl
{
    private CompetitionData _competitionData;

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public AllianceBattleOtherWars() : base("Competitions/Kingdom/KingdomsCompetitionOtherWars")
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

    public override Transform ContentTransform
    {
        get { return Find("childs"); }
    }

    public void UpdateView()
    {
        // The data is re-read on every call, and blocks are appended in list order; an empty
        // OtherAlliancesPairs adds nothing.
        _competitionData = CoreBase.Game.User.CompetitionRating;

        for (int i = 0; i < _competitionData.OtherAlliancesPairs.Count; i++)
        {
            AddChild<AllianceBattleOtherWarsBlock>(new AllianceBattleOtherWarsBlock(_competitionData.OtherAlliancesPairs[i]));
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        SetTitleText();
        UpdateView();
    }

    /// <summary>
    /// This is virtual, so a subclass can replace the title text that CreateControls sets before
    /// the blocks are added.
    /// </summary>
    protected virtual void SetTitleText()
    {
        Title = Language.KingdomsWar.OtherOppositions;
    }
}
