/*
 * Hosts the alliance battle rating content once an opened competition is known. When none is open
 * yet, it reads the timer id from its data and shows the events list panel if the user has no such
 * competition. Otherwise it asks the server for the open info and builds the content when the
 * Opened event fires.
 */
using Braredex.Vikings.Server.API;
using Server;

public class AllianceBattleAlliancesRatingTab : DynamicControl
{
	public AllianceBattleAlliancesRatingTab()
	: base("EmptyControlWithBackground")
	{
	}

	public override void Clean() {
		base.Clean();

		// Also unsubscribes here in case the tab is cleaned before the open info arrives.
		CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;

		if (CoreBase.Game.User.CompetitionOpened == null)
		{
			var timerId = Data.Get<int>("timerId");

			if (!CoreBase.Game.User.Competitions.ContainsKey(timerId))
			{
				PanelManager.OpenEventsListPanel();
				return;
			}

			CoreBase.Game.CompetitionsManager.Opened += EventOpenHandler;
			CoreBase.Server.Competitions.GetOpenInfo(timerId);
		}
		else
		{
			Initialize();
		}

		Update();
	}

	void Initialize()
	{
		var data = CoreBase.Game.User.CompetitionOpened;
		if (data == null) return;

		CompetitionData userCompetition;
		if (!CoreBase.Game.User.Competitions.TryGetValue(data.TimerId, out userCompetition)) return;

		AddChild(IoCSetup.Resolve<AllianceBattleContent>());
	}

	void EventOpenHandler(CompetitionData competitionData)
	{
		// Unsubscribes first so that only the first Opened event after the request builds the
		// content.
		CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;

		Initialize();
        Update();
	}
}
