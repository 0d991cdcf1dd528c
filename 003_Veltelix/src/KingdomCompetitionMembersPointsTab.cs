/*
 * Lists the alliance's members for the opened competition: members with points sorted by points in
 * descending order, then any other alliance members sorted by name. The work runs as a chain of
 * one-shot server requests. Open info is fetched if needed (Opened), then the competition's
 * alliance members (CompetitionAllianceMembers), then the user's alliance requests (RequestsInfo),
 * whose handler builds the scroll. Each handler unsubscribes itself before the next step starts,
 * and Clean removes whichever handler is still pending.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class KingdomCompetitionMembersPointsTab : DynamicControl
{
	public KingdomCompetitionMembersPointsTab() : base("EmptyControlWithBackground")
	{
	}
    public override void Clean()
    {
        base.Clean();

        // Clean removes all three chain handlers, covering whichever step has not fired yet.
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;
        CoreBase.Server.Competitions.CompetitionAllianceMembers -= CompetitionAllianceMembersHandler;
        CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        TopBorder();
        AddTopSpacing();

        // With no opened competition, the timer id comes from Data. An unknown id opens the events
        // list; a known id requests open info, and EventOpenHandler continues the chain.
        if (CoreBase.Game.User.CompetitionOpened == null)
        {
            int timerId = Data.Get<int>("timerId");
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

    protected virtual void TopBorder() { }
    protected virtual void AddBottomSpacing() { AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16)); }
    protected virtual void AddTopSpacing() { AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16)); }
    /// <summary>
    /// Usable only after UserRequestsInfoHandler has created Scroll.
    /// </summary>
    protected virtual void AddScrollSpacing() { Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8)); }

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

        // The handler is subscribed before the request so the response cannot be missed.
        CoreBase.Server.Competitions.CompetitionAllianceMembers += CompetitionAllianceMembersHandler;
        CoreBase.Server.Competitions.GetAllianceMembers(competition.TimerId);

    }

    private void EventOpenHandler(CompetitionData competitionData)
    {
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;

        Initialize();
        Update();
    }
    
    private CompetitionData _competitionData;
    private void CompetitionAllianceMembersHandler(CompetitionData competition)
    {
        // The members response is kept, and the build waits for the alliance requests response
        // that follows.
        CoreBase.Server.Competitions.CompetitionAllianceMembers -= CompetitionAllianceMembersHandler;

        _competitionData = competition;

        CoreBase.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
        CoreBase.Server.Alliance.GetUserRequests();
    }

    protected Scroll Scroll;

    private void UserRequestsInfoHandler(AllianceRequestEventData alliance)
    {
        CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
        // Nothing is built if the members response never arrived.
        if (_competitionData == null)
        {
            return;
        }
        Scroll = AddChild<Scroll>();
        Scroll.Sticked = false;
        Scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        // Rows outside the view are disabled; ItemVisibleChangedHandler switches each member row's
        // object on and off as it scrolls.
        Scroll.DisableInvisibleItems = true;

        List<UserCompetitionMemberData> members = _competitionData.Members;
        // Sorts the response's list in place by points, highest first. For example, 5, 12, 0
        // becomes 12, 5, 0.
        members.Sort((x, y) => y.Points.CompareTo(x.Points));

        CompetitionData data;
        if (!CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.User.CompetitionOpened.TimerId, out data))
        {
            // The scroll already exists at this point but stays empty if the opened competition is
            // missing from Competitions.
            return;
        }

        // The earned-points header appears only for a kingdom competition with at least one
        // scoring member.
        var isKingdom = data != null && data.IsKingdom && members.Count > 0;
        if (isKingdom) 
        {
            Scroll.AddChild<CompetitionTitleControl>(new CompetitionTitleControl(Language.DailyCompetitions_Dialog.JarlsWhoEarnedPoints));
            AddScrollSpacing();
        }

        foreach (var member in members)
        {
            Scroll.AddChild<CompetitionAllianceMemberControl>(new CompetitionAllianceMemberControl(member));
        }

        var allianceMembers = CoreBase.Game.User.AllianceMembers.List;
        // The second section is added only when the two list counts differ.
        if (members.Count != allianceMembers.Count)
        {
            isKingdom = data != null && data.IsKingdom;
            if (isKingdom)
            {
                Scroll.AddChild<CompetitionTitleControl>(new CompetitionTitleControl(Language.KingdomsWar.JarlsWithoutPoints));
                Scroll.AddChild<CompetitionMembersNotAchievePointsInfoBlock>(new CompetitionMembersNotAchievePointsInfoBlock());
            }
            else
            {
                Scroll.AddChild<KingdomCompetitionMembersListTitle>();
                AddScrollSpacing();
            }
            // Sorts the shared alliance list in place by user name, using invariant culture.
            allianceMembers.Sort((mmb1, mmb2) => string.Compare(mmb1.User.Name, mmb2.User.Name, System.StringComparison.InvariantCulture));
            for (var i = 0; i < allianceMembers.Count; i++)
            {
                bool isInList = false;
                AllianceMemberData allianceMember = allianceMembers[i];
                // Linear search by user id. An alliance member is added as a row only if no
                // competition member has the same id.
                for (int j = 0; j < members.Count; j++)
                {
                    if (members[j].User.Id != allianceMember.User.Id) continue;
                    isInList = true;
                    break;
                }
                if (!isInList)
                {
                    Scroll.AddChild<CompetitionAllianceMemberControl>(new CompetitionAllianceMemberControl(allianceMember));
                }
            }
        }
        
        AddBottomSpacing();

        Update();
    }

    void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        CompetitionAllianceMemberControl icon = control as CompetitionAllianceMemberControl;
        if (icon == null) { return; }
        // Toggles the row's Unity object to match the visibility the scroll reports; other control
        // types are ignored.
        icon.Instance.SetActive(isVisible);
    }
}
