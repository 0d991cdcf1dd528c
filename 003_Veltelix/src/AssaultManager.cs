/*
 * Mirrors the server's assault events into the current city's assault dictionary and raises them
 * again for the UI. Add and create events store each assault by id and start its timer. Update
 * events merge into the stored instance, or store the assault when it is new. Delete events stop
 * the timer and drop the entry, and the event is raised even for an unknown id. Party, count and
 * buy-slot events are passed on unchanged, except that party additions also start timers.
 */
using System.Collections.Generic;
using Data;

/// <summary>
/// Keeps the assaults the player takes part in (in the current city's list) and hands on the
/// server's assault events.
/// </summary>
public class AssaultManager : BaseManager
{
	public AssaultManager()
	{
		CoreBase.Server.Assault.AssaultAdd += AssaultAddHandler;
		CoreBase.Server.Assault.AssaultCreate += AssaultCreateHandler;
		CoreBase.Server.Assault.AssaultUpdate += AssaultUpdateHandler;
		CoreBase.Server.Assault.AssaultDelete += AssaultDeleteHandler;
		CoreBase.Server.Assault.AssaultPartyAdd += AssaultPartyAddHandler;
		CoreBase.Server.Assault.AssaultPartyUpdate += AssaultPartyUpdateHandler;
		CoreBase.Server.Assault.AssaultPartyReached += AssaultPartyReachedHandler;
		CoreBase.Server.Assault.AssaultCount += AssaultCountHandler;
		CoreBase.Server.Assault.AssaultNeedBuySlot += AssaultNeedBuySlotHandler;
	}

	public event ParameterHandler<List<AssaultData>> AssaultAdd;

	public event ParameterHandler<AssaultData> AssaultUpdate;

	public event ParameterHandler<string> AssaultDelete;

	public event ParameterHandler<List<AssaultPartyData>> AssaultPartyAdd;

	public event ParameterHandler<AssaultPartyData> AssaultPartyUpdate;

	public event ParameterHandler<AssaultPartyReachedData> AssaultPartyReached;

	public event EmptyHandler AssaultCountUpdate;

	public event ParameterHandler<string> AssaultNeedBuySlot;

	public void RequestAssaultList()
	{
		CoreBase.Server.Assault.RequestAssaultList();
	}

	/// <summary>
	/// Read afresh on every access, so changing the current city changes which dictionary is used.
	/// </summary>
	static Dictionary<string, AssaultData> Assaults
	{
		get { return User.CurrentCity.Assault; }
	}

	void AssaultAddHandler(List<AssaultData> list)
	{
		foreach (var assault in list)
		{
			// Assigning through the indexer replaces an assault with the same id instead of
			// throwing on a duplicate.
			Assaults[assault.Id] = assault;
			AddTimer(assault);
		}
		if (AssaultAdd != null)
			AssaultAdd(list);
	}

	void AssaultCreateHandler(AssaultData assault)
	{
		// A created assault is handled as a one-item addition, so it also raises AssaultAdd.
		AssaultAddHandler(new List<AssaultData> { assault });
	}

	void AssaultUpdateHandler(AssaultData assault)
	{
		AssaultData known;
		if (Assaults.TryGetValue(assault.Id, out known))
			known.Update(assault);
		else
		{
			Assaults[assault.Id] = known = assault;
			AddTimer(assault);
		}
		// The listeners get the update itself: its removed users (rmc) are read when it is made.
		if (AssaultUpdate != null)
			AssaultUpdate(assault);
	}

	void AssaultDeleteHandler(string assaultId)
	{
		AssaultData known;
		if (Assaults.TryGetValue(assaultId, out known))
		{
			RemoveTimer(known);
			// The timer is removed before the entry, while the stored instance is still at hand.
			Assaults.Remove(assaultId);
		}
		if (AssaultDelete != null)
			AssaultDelete(assaultId);
	}

	void AssaultPartyAddHandler(List<AssaultPartyData> list)
	{
		foreach (var party in list)
			AddTimer(party);
		if (AssaultPartyAdd != null)
			AssaultPartyAdd(list);
	}

	void AssaultPartyUpdateHandler(AssaultPartyData party)
	{
		if (AssaultPartyUpdate != null)
			AssaultPartyUpdate(party);
	}

	void AssaultPartyReachedHandler(AssaultPartyReachedData data)
	{
		if (AssaultPartyReached != null)
			AssaultPartyReached(data);
	}

	void AssaultCountHandler()
	{
		if (AssaultCountUpdate != null)
			AssaultCountUpdate();
	}

	void AssaultNeedBuySlotHandler(string assaultId)
	{
		if (AssaultNeedBuySlot != null)
			AssaultNeedBuySlot(assaultId);
	}
}
