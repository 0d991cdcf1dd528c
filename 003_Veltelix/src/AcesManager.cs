using System.Collections.Generic;
using Data;

/// <summary>
/// Keeps the aces of the player's cities and their upgrade queue.
/// </summary>
public class AcesManager : BaseManager
{
	public AcesManager()
	{
		CoreBase.Server.Aces.Changed += ChangedHandler;
		CoreBase.Server.Aces.UpgradeQueueChanged += UpgradeQueueChangedHandler;
	}

	/// <summary>
	/// Gets the ids of the aces that changed.
	/// </summary>
	public event Parameter2Handler<UpdateTypes, List<int>> Changed;

	/// <summary>
	/// Gets the queue key of the upgrade that changed.
	/// </summary>
	public event Parameter2Handler<UpdateTypes, string> UpgradeQueueChanged;

	static CityData CityOf(AceData ace)
	{
		return ace.CityId > 0 ? GetCity(ace.CityId) : User.CurrentCity;
	}

	void ChangedHandler(UpdateTypes type, AceEventData data)
	{
		var list = new List<int>();
		foreach (var ace in data.List)
		{
			var aces = CityOf(ace).Aces;
			if (type == UpdateTypes.Remove)
				aces.Remove(ace.Id);
			else if (type == UpdateTypes.Update && aces.ContainsKey(ace.Id))
				aces[ace.Id].Update(ace);
			else
				aces[ace.Id] = ace;
			list.Add(ace.Id);
		}

		if (Changed != null)
			Changed(type, list);
	}

	void UpgradeQueueChangedHandler(UpdateTypes type, AceData ace)
	{
		var queue = CityOf(ace).AcesUpgradeQueue;
		switch (type)
		{
			case UpdateTypes.Add:
				queue[ace.QueueKey] = ace;
				AddTimer(ace);
				break;
			case UpdateTypes.Update:
				if (queue.ContainsKey(ace.QueueKey))
					queue[ace.QueueKey].Update(ace);
				break;
			case UpdateTypes.Remove:
				if (queue.ContainsKey(ace.QueueKey))
				{
					RemoveTimer(queue[ace.QueueKey]);
					queue.Remove(ace.QueueKey);
				}
				break;
		}

		if (UpgradeQueueChanged != null)
			UpgradeQueueChanged(type, ace.QueueKey);
	}
}
