/*
 * Subscribes to the alliance server events in its constructor, mirrors each one into the player's
 * data on User, then raises its own events so views can redraw. Member, help-request and gift
 * changes are merged entry by entry. The member list, the membership requests and the gift list
 * can also arrive whole and replace what was stored. Help requests the player made carry timers,
 * which are added and removed together with their entries.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// Keeps the player's alliance: the alliance itself, its members, the membership requests, the
/// help requests, the alliance shop's items and the player's valour and help points.
/// </summary>
public class AllianceManager : BaseManager
{
	/// <summary>
	/// Each server event is subscribed once here; nothing in this class unsubscribes them.
	/// </summary>
	public AllianceManager()
	{
		var alliance = CoreBase.Server.Alliance;
		alliance.AllianceAdded += AllianceAddedHandler;
		alliance.AllianceUpdate += AllianceUpdateHandler;
		alliance.AllianceRemoved += AllianceRemovedHandler;
		alliance.AllianceMemberList += AllianceMemberListHandler;
		// Added and updated members share one handler because both are merged by player id.
		alliance.AllianceAddMember += AllianceMemberChangedHandler;
		alliance.AllianceMemberUpdate += AllianceMemberChangedHandler;
		alliance.AllianceMemberRemoved += AllianceMemberRemovedHandler;
		alliance.Requests += RequestsHandler;
		alliance.CurrentUserHelpAdd += CurrentUserHelpAddHandler;
		alliance.CurrentUserHelpUpdate += CurrentUserHelpUpdateHandler;
		alliance.CurrentUserHelpDel += CurrentUserHelpDelHandler;
		alliance.AllianceHelpAdd += AllianceHelpAddHandler;
		// An updated clan help request is merged exactly like a new one.
		alliance.AllianceHelpUpd += AllianceHelpAddHandler;
		alliance.AllianceHelpDel += AllianceHelpDelHandler;
		alliance.AllianceHelpPointsUpd += AllianceHelpPointsHandler;
		alliance.AllianceItemsUpdateChanged += AllianceItemsHandler;
		alliance.ValourPointsChanged += ValourPointsHandler;
		alliance.AllianceMarketHistoryCount += AllianceMarketHistoryCountHandler;
		alliance.UpdateWonderState += WonderStateHandler;
		alliance.AllianceGiftsList += AllianceGiftsListHandler;
		alliance.AllianceGiftAdd += AllianceGiftAddHandler;
		alliance.AllianceGiftRemove += AllianceGiftRemoveHandler;
	}

	public event ParameterHandler<UpdateTypes> AllianceChanged;

	public event ParameterHandler<AllianceMemberEventData> AllianceMemberChanged;

	public event EmptyHandler RequestsChanged;

	public event EmptyHandler AllianceHelpRequestsChanged;

	/// <summary>
	/// Gets the ids of the alliance shop's items that changed.
	/// </summary>
	public event ParameterHandler<List<int>> AllianceItemsChanged;

	/// <summary>
	/// Asks for an alliance's information; it comes as the AlliancePlugin's AllianceInfo.
	/// </summary>
	public void GetAllianceInfo(int allianceId)
	{
		CoreBase.Server.Alliance.GetAllianceInfo(allianceId);
	}

	/// <summary>
	/// Asks the player first; leaves on yes. A leader with other members passes the leadership
	/// first (the panel leaves afterwards).
	/// </summary>
	public void LeaveAlliance()
	{
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Alliance_PlayerIn_Dialog.QuitClan,
			() =>
			{
				// The yes action first calls Back, the same call the no button makes, and only
				// then opens the next panel or leaves.
				PanelManager.Back();
				if (User.AllianceRole == AllianceMemberRoleType.Leader && User.AllianceMembersCount > 1)
					PanelManager.OpenChangeLeaderPanel(true);
				else
					LeaveAllianceWithoutDialog();
			},
			Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
	}

	public void LeaveAllianceWithoutDialog()
	{
		CoreBase.Server.Alliance.LeaveAlliance();
	}

	void FireAllianceChanged(UpdateTypes type)
	{
		if (AllianceChanged != null)
			AllianceChanged(type);
	}

	void AllianceAddedHandler(AllianceData data)
	{
		User.Alliance = data;
		User.AllianceMembersCount = data.MembersCount;
		FireAllianceChanged(UpdateTypes.Create);
	}

	void AllianceUpdateHandler(AllianceData data)
	{
		// A different alliance id replaces the stored object; the same id is merged into it with
		// Update.
		if (User.Alliance == null || User.Alliance.Id != data.Id)
			User.Alliance = data;
		else
			User.Alliance.Update(data);
		// The count is read from the stored alliance after the merge, not from data.
		User.AllianceMembersCount = User.Alliance.MembersCount;
		FireAllianceChanged(UpdateTypes.Update);
	}

	/// <summary>
	/// Leaving the alliance drops everything the player had of it.
	/// </summary>
	void AllianceRemovedHandler()
	{
		User.Alliance = null;
		User.AllianceRole = AllianceMemberRoleType.Undefined;
		User.AllianceMembersCount = 0;
		User.AllianceMembers.List.Clear();
		// Timers are removed while the requests are still listed, because clearing first would
		// lose the entries that own them.
		foreach (var request in User.UserHelpRequests)
			RemoveTimer(request);
		User.UserHelpRequests.Clear();
		User.AllianceHelpRequests.Clear();
		User.AllianceMarketItems.Clear();
		FireAllianceChanged(UpdateTypes.Remove);
		// The help lists were emptied too, so help views are told as well as alliance views.
		if (AllianceHelpRequestsChanged != null)
			AllianceHelpRequestsChanged();
	}

	/// <summary>
	/// The player's own entry among the members gives the player's rank.
	/// </summary>
	void TakeRole(AllianceMemberEventData data)
	{
		// If the player appears more than once, the last entry wins; if not at all, the role is
		// left unchanged.
		foreach (var member in data.List)
			if (member.User.Id == User.Id)
				User.AllianceRole = member.Role;
	}

	void AllianceMemberListHandler(AllianceMemberEventData data)
	{
		TakeRole(data);
		User.AllianceMembers = data;
		// The count follows the received list rather than any count carried by the alliance.
		User.AllianceMembersCount = data.List.Count;
		if (AllianceMemberChanged != null)
			AllianceMemberChanged(data);
	}

	/// <summary>
	/// Added and updated members replace the entry of the same player.
	/// </summary>
	void AllianceMemberChangedHandler(AllianceMemberEventData data)
	{
		TakeRole(data);
		var members = User.AllianceMembers.List;
		// Example: stored A and B plus received B2 and C give A, B2, C and a count of 3, yet the
		// event still carries only B2 and C.
		foreach (var member in data.List)
		{
			int index = members.FindIndex(m => m.User.Id == member.User.Id);
			if (index >= 0)
				members[index] = member;
			else
				members.Add(member);
		}
		User.AllianceMembersCount = members.Count;
		if (AllianceMemberChanged != null)
			AllianceMemberChanged(data);
	}

	void AllianceMemberRemovedHandler(UserData user)
	{
		User.AllianceMembers.List.RemoveAll(m => m.User.Id == user.Id);
		User.AllianceMembersCount = User.AllianceMembers.List.Count;
		// Unlike the other member events, this one passes the whole remaining list.
		if (AllianceMemberChanged != null)
			AllianceMemberChanged(User.AllianceMembers);
	}

	void RequestsHandler(UpdateTypes type, AllianceShortRequestEventData data)
	{
		// The update type is ignored; the received data always replaces what was stored.
		User.Requests = data;
		if (RequestsChanged != null)
			RequestsChanged();
	}

	void FireHelpRequestsChanged()
	{
		if (AllianceHelpRequestsChanged != null)
			AllianceHelpRequestsChanged();
	}

	static void Put(List<AllianceHelpRequestData> list, AllianceHelpRequestData request)
	{
		// Two entries are the same request when type, process key and city id all match; the new
		// one then takes the old one's place.
		int index = list.FindIndex(r => r.Type == request.Type && r.ProcessKey == request.ProcessKey && r.CityId == request.CityId);
		if (index >= 0)
			list[index] = request;
		else
			list.Add(request);
	}

	void CurrentUserHelpAddHandler(AllianceHelpRequestEventData data)
	{
		foreach (var request in data.List)
		{
			Put(User.UserHelpRequests, request);
			// Every request the player made gets a timer, including one that only replaced an
			// existing entry.
			AddTimer(request);
		}
		FireHelpRequestsChanged();
	}

	void CurrentUserHelpUpdateHandler(AllianceHelpRequestData request)
	{
		Put(User.UserHelpRequests, request);
		AddTimer(request);
		FireHelpRequestsChanged();
	}

	void CurrentUserHelpDelHandler(AllianceHelpRequestData request)
	{
		User.UserHelpRequests.RemoveAll(r =>
		{
			// Matching ignores the city id, so the player's entries with this type and key are
			// removed in every city, each with its timer.
			bool same = r.Type == request.Type && r.ProcessKey == request.ProcessKey;
			if (same)
				RemoveTimer(r);
			return same;
		});
		FireHelpRequestsChanged();
	}

	void AllianceHelpAddHandler(AllianceHelpRequestEventData data)
	{
		// Other clansmen's requests get no timers, unlike the player's own.
		foreach (var request in data.List)
			Put(User.AllianceHelpRequests, request);
		FireHelpRequestsChanged();
	}

	void AllianceHelpDelHandler(AllianceHelpRequestEventData data)
	{
		foreach (var request in data.List)
			User.AllianceHelpRequests.RemoveAll(r => r.Type == request.Type && r.ProcessKey == request.ProcessKey);
		FireHelpRequestsChanged();
	}

	void AllianceHelpPointsHandler(AllianceHelpPointsData data)
	{
		User.HelpPointsData = data;
		// Point changes are reported through the help event, so help views redraw with them.
		FireHelpRequestsChanged();
	}

	void AllianceItemsHandler(ItemEventData data)
	{
		var list = new List<int>();
		// A negative count is an item the shop never runs out of, so every item stays listed.
		foreach (var item in data.List)
		{
			// Items are stored by id, a newer entry replacing the older one; the event lists only
			// the ids received.
			User.AllianceMarketItems[item.Id] = item;
			list.Add(item.Id);
		}
		if (AllianceItemsChanged != null)
			AllianceItemsChanged(list);
	}

	void ValourPointsHandler(long points)
	{
		User.ValourPoints = points;
		// Valour changes are reported as an alliance update.
		FireAllianceChanged(UpdateTypes.Update);
	}

	void AllianceMarketHistoryCountHandler(int count)
	{
		// The market history count, and the wonder state below, are stored without raising any
		// event.
		User.AllianceMarketHistoryCount = count;
	}

	void WonderStateHandler(WonderStateData data)
	{
		User.WonderState = data;
	}

	void AllianceGiftsListHandler(AllianceGiftEventData data)
	{
		// The full gift list replaces the old one, while single adds and removals work by gift id.
		User.AllianceGifts.Clear();
		foreach (var gift in data.List)
			User.AllianceGifts[gift.Id] = gift;
	}

	void AllianceGiftAddHandler(AllianceGiftData gift)
	{
		User.AllianceGifts[gift.Id] = gift;
	}

	void AllianceGiftRemoveHandler(int giftId)
	{
		User.AllianceGifts.Remove(giftId);
	}
}
