/*
 * Picks one of three explanatory messages about why points are not counted, using the competition
 * found by id and the currently opened competition, and reports a preferred height from the
 * rendered text. The constructor chooses the message once. PreferableSize measures the "Text"
 * widget on every read and hands that height to the size controller before deferring to the base
 * size.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

// ReSharper disable once CheckNamespace
public class CompetitionPointsAchieveInfoBlock : DynamicControl
{
    protected readonly int _competitionId;
	public CompetitionPointsAchieveInfoBlock(int competitionId = -1) : base("Competitions/CompetitionPointsAchieveInfoBlock")
	{
        _competitionId = competitionId;

        CompetitionData targetComp;
        // When the id is not in the dictionary, targetComp stays null and the first message is
        // chosen.
        CoreBase.Game.User.Competitions.TryGetValue(competitionId, out targetComp);
	    
	    // The opened competition is only dereferenced once targetComp is known to be a kingdom
	    // competition, because the || conditions short-circuit.
	    CompetitionData cmp = CoreBase.Game.User.CompetitionOpened;
        if (targetComp == null || !targetComp.IsKingdom || 
            cmp.PersonalAchievementsData == null ||
            cmp.PersonalAchievementsData.CheckPoints.Count <= 0)
        {
            // Chosen when the target competition is missing, is not a kingdom competition, or the
            // opened competition has no personal achievement data or no checkpoints.
            Text = Language.DailyCompetitions_Dialog.PointsJarlsWhoJoinedTheClanAfterCompetitionNotCountTheTotalClanPoints;
        }
	    else if (!cmp.CanAchieveAnyPoints)
	    {
	        // Reached only when checkpoints exist but CanAchieveAnyPoints is false on the opened
	        // competition.
	        Text = Language.DailyCompetitions_Dialog.YouMovedKingdomAfterAnnounofCompetinInEventsWindow;
	    }
        else
        {
            Text = Language.DailyCompetitions_Dialog.PointsPersonalClanAchievementsAreNotAccrued;
        }
    }
    
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty { get { return _privateTextProperty; } }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            var array = NGUIMath.CalculateRelativeWidgetBounds(Find("Text"));
            var messageHeight = (int) array.size.y;
            // The measured height is set before calling the base getter, so the base size is
            // computed with the current text height.
            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }
}
