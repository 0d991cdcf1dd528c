using Data;

/// <summary>
/// The study of an alliance city workshop draft being sped up.
/// </summary>
public class AllianceCityRicpeResearchSpeedupBlock : QueueSpeedupBlock
{
	private readonly int _recipeId;

	public AllianceCityRicpeResearchSpeedupBlock(int recipeId)
	{
		_recipeId = recipeId;
	}

	protected override TimerData GetQueueData()
	{
		AllianceCityRecipeResearchData research;
		return CoreBase.Game.User.AllianceCity.RecipeResearches.TryGetValue(_recipeId, out research) ? research : null;
	}
}
