// ReSharper disable once CheckNamespace
public class KingdomCompetitionKingdomsRatingTab : DynamicControl
{
	public KingdomCompetitionKingdomsRatingTab() : base("EmptyControlWithBackground")
	{
	}
    public override void Clean() 
    { 
        base.Clean();
        // Both handlers are removed, since they are attached on every creation path that does not
        // return early.
        CoreBase.Game.CompetitionsManager.Opened -= EventChangedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus -= EventChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        if (CoreBase.Game.User.CompetitionOpened == null)
        {
            // With no opened competition, the timer id comes from Data. An unknown id sends the
            // user to the events list and skips the subscriptions. A known id requests open info,
            // and the Opened event then builds the content.
            int timerId = Data.Get<int>("timerId");
            if (!CoreBase.Game.User.Competitions.ContainsKey(timerId))
            {
                PanelManager.OpenEventsListPanel();
                return;
            }
            CoreBase.Server.Competitions.GetOpenInfo(timerId);
        }
        else
        {
            Initialize();
            Update();
        }

        // Opening or a status change later clears all children and rebuilds the content.
        CoreBase.Game.CompetitionsManager.Opened += EventChangedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus += EventChangedHandler;
    }

    private void Initialize()
    {
        CompetitionData competition = CoreBase.Game.User.CompetitionOpened;
        if (competition == null)
        {
            return;
        }

        CompetitionData userCompetition;
        if (!CoreBase.Game.User.Competitions.TryGetValue(competition.TimerId, out userCompetition))
        {
            return;
        }

        // Content is added only when the opened competition is also present in the user's
        // Competitions.
        AddChild<KingdomCompetitionContent>(IoCSetup.Resolve<KingdomCompetitionContent>());
    }

    private void EventChangedHandler(CompetitionData competitionData)
    {
        // Every child is removed first, so each event leaves exactly one fresh content control.
        CleanChilds();
        Initialize();
        Update();
    }
}
