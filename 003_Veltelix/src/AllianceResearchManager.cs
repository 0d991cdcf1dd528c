using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// Keeps the alliance city's research levels and the research under way, as AllianceResearchPlugin
/// brings the researches and what happened to each.
/// </summary>
public class AllianceResearchManager : BaseManager
{
	public AllianceResearchManager()
	{
		CoreBase.Server.AllianceResearch.ExplorationChanged += ExplorationHandler;
	}

	public event Parameter2Handler<AllianceResearchData, UpdateTypes> ExplorationChanged;

	public event Parameter2Handler<AllianceResearchType, UpdateTypes> ResearchChanged;

	/// <summary>
	/// The alliance research of that type under way, or null.
	/// </summary>
	public static AllianceResearchData FindExplorationQueueByType(AllianceResearchType type)
	{
		foreach (var pair in User.AllianceCity.ExplorationsQueue)
		{
			if (pair.Value.AllianceResearchType == type)
				return pair.Value;
		}
		return null;
	}

	/// <summary>
	/// A research that starts or changes waits in the queue; a cancelled one leaves it; a
	/// completed one leaves it and sets the level.
	/// </summary>
	void ExplorationHandler(AllianceResearchData research, AllianceCityUpdateType updateType)
	{
		var city = User.AllianceCity;
		string key = research.QueueKey;
		UpdateTypes type;
		switch (updateType)
		{
			case AllianceCityUpdateType.Add:
				city.ExplorationsQueue[key] = research;
				AddTimer(research);
				type = UpdateTypes.Add;
				break;
			case AllianceCityUpdateType.Update:
				if (city.ExplorationsQueue.ContainsKey(key))
					city.ExplorationsQueue[key].Update(research);
				type = UpdateTypes.Update;
				break;
			default:
				if (city.ExplorationsQueue.ContainsKey(key))
				{
					RemoveTimer(city.ExplorationsQueue[key]);
					city.ExplorationsQueue.Remove(key);
				}
				type = UpdateTypes.Remove;
				break;
		}

		if (ExplorationChanged != null)
			ExplorationChanged(research, type);

		if (updateType == AllianceCityUpdateType.Complete)
		{
			city.Researches[research.AllianceResearchType] = research.Level;
			if (ResearchChanged != null)
				ResearchChanged(research.AllianceResearchType, UpdateTypes.Update);
		}
	}
}
