/*
 * Tab content that shows league info for the competition the user has open. If no competition is
 * open yet, it reads the timer id from its data and sends the user back to the events list when
 * that competition is unknown. Otherwise it requests open info from the server and builds itself
 * when the manager's Opened event fires. Initialize picks the league type and adds the resolved
 * league content after the TopBorder hook.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.Controls;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

public class CompetitionRatingsAndAwardsTab : DynamicControl
{
    public CompetitionRatingsAndAwardsTab(string prefabName = "EmptyControlWithBackground")
        : base(prefabName)
    {
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;
    }

    /// <summary>
    /// Hook for subclasses to add content above the league info; empty here.
    /// </summary>
    protected virtual void TopBorder()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        if (CoreBase.Game.User.CompetitionOpened == null)
        {
            var id = Data.Get<int>("timerId");

            if (!CoreBase.Game.User.Competitions.ContainsKey(id))
            {
                PanelManager.OpenEventsListPanel();
                // Returns before Update, leaving the tab empty.
                return;
            }
            // Subscribed before the request; EventOpenHandler detaches itself, and Clean detaches
            // it if the tab closes first.
            CoreBase.Game.CompetitionsManager.Opened += EventOpenHandler;
            CoreBase.Server.Competitions.GetOpenInfo(id);
        }
        else
        {
            Initialize();
        }
        Update();
    }

    private void Initialize()
    {
        var opened = CoreBase.Game.User.CompetitionOpened;
        CompetitionData competitionData;
        if (!CoreBase.Game.User.Competitions.TryGetValue(opened.TimerId, out competitionData))
        {
            return;
        }
        // Alliance competitions use league type None when the user has no alliance or its id is 0;
        // every other case takes the opened league type.
        var type = CompetitionLeagueType.None;
        if (competitionData.CompetitionsType != CompetitionsType.Alliance || (competitionData.CompetitionsType == CompetitionsType.Alliance && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id != 0))
        {
            type = opened.LeagueType;
        }

        TopBorder();

        AddChild(IoCSetup.Resolve<CompetitionLeagueInfoContent>(type));
    }

    private void EventOpenHandler(CompetitionData competitionData)
    {
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;
        Initialize();
        Update();
    }
}
