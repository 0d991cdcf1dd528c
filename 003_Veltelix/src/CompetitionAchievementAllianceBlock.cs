/*
 * Fills the clan version of the competition achievements block: the clan texts for the caption,
 * description and points label, plus a details button that opens the clan members' ratings. The
 * button is enabled only when the user belongs to an alliance and the competition has started or
 * finished. Both AddTexts and the click handler read the inherited _competitionData and do nothing
 * while it is null.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using EZData;

public class CompetitionAchievementAllianceBlock: CompetitionAchievementsBlock
{
    private readonly Property<bool> _privateDetailsEnableProperty = new Property<bool>();
    public Property<bool> DetailsEnableProperty
    {
        get { return _privateDetailsEnableProperty; }
    }
    public bool DetailsEnable
    {
        get { return DetailsEnableProperty.GetValue(); }
        set { DetailsEnableProperty.SetValue(value); }
    }
    private readonly Property<string> _privateDetailsButtonTextProperty = new Property<string>();
    public Property<string> DetailsButtonTextProperty
    {
        get { return _privateDetailsButtonTextProperty; }
    }
    public string DetailsButtonText
    {
        get { return DetailsButtonTextProperty.GetValue(); }
        set { DetailsButtonTextProperty.SetValue(value); }
    }

    public void DetailsButtonClick()
    {
        // The members panel gets only the timer id under "timerId" and looks up the competition
        // from that.
        if (_competitionData == null) return;

        PanelData data = new PanelData();
        data.Set("timerId", _competitionData.TimerId);
        PanelManager.Instance.OpenPanel(typeof(CompetitionAllianceMembersPanel), data);
    }

    public CompetitionAchievementAllianceBlock()
        : base("Competitions/CompetitionAchievementAllianceBlock")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 360); }
    }

    protected override void AddTexts()
    {
        if (_competitionData == null) return;

        // Looks up the user's own copy of the competition by timer id; if none exists, no texts
        // are set at all.
        CompetitionData data = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (data == null) return;

        Caption = Language.DailyCompetitions_Dialog.ClanAchievements;
        Text = Language.DailyCompetitions_Dialog.EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition;
        ScoresText = Language.DailyCompetitions_Dialog.ClanPoints;

        // Example: a user with no alliance gets false whatever the status; a member gets true for
        // Started or Finished, and false for any other status.
        DetailsEnable = CoreBase.Game.User.Alliance != null &&
            (data.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Started ||
             data.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Finished);

        DetailsButtonText = Language.Common.Information;
    }

}
