using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// What one way of obtaining something asks for (an entry of an "obtains" array): the time in
	/// seconds, the prices and the requirements. The same shape lists the unmet part of an upgrade
	/// (DataHelper.GetUpgradeProblems), where empty lists mean nothing is missing.
	/// </summary>
	public class Condition
	{
		public readonly List<PriceBase> Prices = new List<PriceBase>();
		public readonly List<RequirementBase> Requirements = new List<RequirementBase>();

		public Condition()
		{
		}

		public int Time { get; set; }

		/// <summary>
		/// Reads "time", "prices" and "requirements". A price or requirement of a type that has no
		/// class is left out.
		/// </summary>
		public static Condition Create(JSONNode data)
		{
			var condition = new Condition();
			condition.Time = data["time"].AsInt;

			var prices = data["prices"].AsArray;
			if (prices != null) {
				foreach (JSONNode price in prices) {
					var item = CreatePrice(price);
					if (item != null) {
						condition.Prices.Add(item);
					}
				}
			}

			var requirements = data["requirements"].AsArray;
			if (requirements != null) {
				foreach (JSONNode requirement in requirements) {
					var item = CreateRequirement(requirement);
					if (item != null) {
						condition.Requirements.Add(item);
					}
				}
			}

			return condition;
		}

		private static PriceBase CreatePrice(JSONNode data)
		{
			switch ((PriceType)data["type"].AsInt) {
				case PriceType.Item:
				case PriceType.UserItem:
					return new ItemPrice(data);
				case PriceType.Money:
					return new MoneyPrice(data);
				case PriceType.Resource:
				case PriceType.Resources:
				case PriceType.AllianceResource:
					return new ResourcePrice(data);
				case PriceType.Material:
					return new MaterialPrice(data);
				case PriceType.Jewelry:
					return new JewelSimplePrice(data);
				case PriceType.RuneFragment:
					return new RuneFragmetPrice(data);
				default:
					return null;
			}
		}

		private static RequirementBase CreateRequirement(JSONNode data)
		{
			switch ((RequirementType)data["type"].AsInt) {
				case RequirementType.Building:
					return new BuildingRequirement(data);
				case RequirementType.Research:
					return new ResearchRequirement(data);
				case RequirementType.HeroSkill:
					return new HeroSkillRequirement(data);
				case RequirementType.AllianceBuilding:
					return new AllianceBuildingRequirement(data);
				case RequirementType.AllianceResearch:
					return new AllianceResearchRequirement(data);
				case RequirementType.AllianceCityRecipe:
					return new AllianceCityRecipeRequirement(data);
				case RequirementType.CounselorSkill:
					return new CounselorSkillRequirement(data);
				case RequirementType.CounselorLevel:
					return new CounselorLevelRequirement(data);
				case RequirementType.UnitsImprove:
					return new UnitImproveRequirement(data);
				default:
					return null;
			}
		}
	}
}
