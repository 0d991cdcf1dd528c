using SimpleJson;

namespace Data
{
	public class AllianceCityRecipeResearchData : BaseData
	{
		public AllianceCityRecipeResearchData(JSONNode data) : base(data) { }
	}
}
