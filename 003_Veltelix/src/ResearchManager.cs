/*
 * Mirrors the server's research events into User.Research (type to level) and User.ResearchQueue
 * (queue key to entry), then raises Changed or QueueChanged with the types or keys the event
 * touched. Both handlers are attached in the constructor. Queue entries that are added or
 * refreshed get a timer, and removed ones lose it.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// Keeps the player's research levels and the research queue.
/// </summary>
public class ResearchManager : BaseManager
{
	public ResearchManager()
	{
		CoreBase.Server.Research.Changed += ChangedHandler;
		CoreBase.Server.Research.QueueChanged += QueueChangedHandler;
	}

	public event Parameter2Handler<UpdateTypes, List<ResearchType>> Changed;

	public event Parameter2Handler<UpdateTypes, List<string>> QueueChanged;

	/// <summary>
	/// The queued research of that type, or null.
	/// </summary>
	public static ResearchData FindResearchQueueByType(ResearchType type)
	{
		// Linear scan; if several queued entries share a type, the first in dictionary order is
		// returned.
		foreach (var pair in User.ResearchQueue)
		{
			if (pair.Value.Type == type)
				return pair.Value;
		}
		return null;
	}

	void ChangedHandler(UpdateTypes type, ResearchEventData data)
	{
		// Refresh replaces the level map: it is cleared, then filled from the event's list.
		if (type == UpdateTypes.Refresh)
			User.Research.Clear();

		var list = new List<ResearchType>();
		foreach (var item in data.List)
		{
			// Every type other than Remove writes the level, so Add, Update and Refresh all insert
			// or overwrite.
			if (type == UpdateTypes.Remove)
				User.Research.Remove(item.Type);
			else
				User.Research[item.Type] = item.Level;
			// The list holds every type in the event, removed ones included.
			list.Add(item.Type);
		}

		if (Changed != null)
			Changed(type, list);
	}

	void QueueChangedHandler(UpdateTypes type, ResearchEventData data)
	{
		var list = new List<string>();
		foreach (var item in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
				case UpdateTypes.Refresh:
					// Add and Refresh store the event's entry and start its timer; Refresh does
					// not drop queue entries missing from the list.
					User.ResearchQueue[item.QueueKey] = item;
					AddTimer(item);
					break;
				case UpdateTypes.Update:
					// Update merges into the existing entry; an unknown key is ignored, not added.
					if (User.ResearchQueue.ContainsKey(item.QueueKey))
						User.ResearchQueue[item.QueueKey].Update(item);
					break;
				case UpdateTypes.Remove:
					if (User.ResearchQueue.ContainsKey(item.QueueKey))
					{
						// The timer is removed while the entry is still in the queue, then the
						// entry itself.
						RemoveTimer(User.ResearchQueue[item.QueueKey]);
						User.ResearchQueue.Remove(item.QueueKey);
					}
					break;
			}
			list.Add(item.QueueKey);
		}

		if (QueueChanged != null)
			QueueChanged(type, list);
	}
}
