using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// Keeps the alliance city's learned recipes and the recipe research under way.
/// AllianceCityPlugin brings the researches, each carrying what happened to it.
/// </summary>
public class AllianceCityRecipeManager : BaseManager
{
	public AllianceCityRecipeManager()
	{
		CoreBase.Server.AllianceCity.RecipeResearchChanged += RecipeResearchHandler;
	}

	public event Parameter2Handler<AllianceCityRecipeResearchData, UpdateTypes> RecipeResearhChanged;

	/// <summary>
	/// A research that starts or changes waits under its recipe; a cancelled one leaves; a
	/// completed one leaves and its recipe is learned.
	/// </summary>
	void RecipeResearchHandler(AllianceCityRecipeResearchData research)
	{
		var city = User.AllianceCity;
		UpdateTypes type;
		switch (research.UpdateType)
		{
			case AllianceCityUpdateType.Add:
			case AllianceCityUpdateType.Start:
			case AllianceCityUpdateType.Upgrade:
				city.RecipeResearches[research.RecipeId] = research;
				AddTimer(research);
				type = UpdateTypes.Add;
				break;
			case AllianceCityUpdateType.Update:
				if (city.RecipeResearches.ContainsKey(research.RecipeId))
					city.RecipeResearches[research.RecipeId].Update(research);
				else
					city.RecipeResearches[research.RecipeId] = research;
				type = UpdateTypes.Update;
				break;
			default:
				if (city.RecipeResearches.ContainsKey(research.RecipeId))
				{
					RemoveTimer(city.RecipeResearches[research.RecipeId]);
					city.RecipeResearches.Remove(research.RecipeId);
				}
				if (research.UpdateType == AllianceCityUpdateType.Complete)
					city.Recipes.Add(research.RecipeId);
				type = UpdateTypes.Remove;
				break;
		}

		if (RecipeResearhChanged != null)
			RecipeResearhChanged(research, type);
	}
}
