/*
 * Requirement naming one recipe id, read from the capitalised "RecipeId" key after the base reads
 * the type.
 */
namespace DictionaryInfo
{
	public class AllianceCityRecipeRequirement : RequirementBase
	{
		public AllianceCityRecipeRequirement(SimpleJson.JSONNode data) : base(data)
		{
			RecipeId = data["RecipeId"].AsInt;
		}

		public int RecipeId { get; private set; }
	}
}
