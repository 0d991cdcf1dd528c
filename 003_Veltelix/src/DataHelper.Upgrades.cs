using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using DictionaryInfo;
using BuildingType = DictionaryInfo.BuildingType;

/// <summary>
/// Upgrades: what a level of a building, research, unit improvement, ace, recipe or unit costs
/// (the Virtual condition of its obtains is paid with resources and takes time, the Real one is
/// paid with money), and which of its prices and requirements the player does not meet yet.
/// A problems condition holds the dictionary's own price and requirement objects that fail; it is
/// null when there is nothing to upgrade to.
/// </summary>
public static partial class DataHelper
{
	#region Obtains of a level

	private static Obtains GetLevelObtains<TLevel>(Dictionary<int, TLevel> levels, int level) where TLevel : Level
	{
		TLevel found;
		return levels != null && levels.TryGetValue(level, out found) ? found.Obtains : null;
	}

	public static Obtains GetUpgradeObtains(int unitImproveId, int level)
	{
		UnitImprove improve;
		return Dictionary.UnitImproves.TryGetValue(unitImproveId, out improve) ? GetLevelObtains(improve.Levels, level) : null;
	}

	public static Obtains GetUpgradeObtains(ResearchType type, int level)
	{
		Research research;
		return Dictionary.Research.TryGetValue(type, out research) ? GetLevelObtains(research.Levels, level) : null;
	}

	public static Obtains GetUpgradeObtains(AllianceResearchType type, int level)
	{
		Research research;
		return Dictionary.AllianceResearches.TryGetValue(type, out research) ? GetLevelObtains(research.Levels, level) : null;
	}

	public static Obtains GetUpgradeObtains(Building building, int level)
	{
		return building == null ? null : GetLevelObtains(building.Levels, level);
	}

	private static Obtains GetUpgradeObtains(Ace ace, int level)
	{
		return ace == null ? null : GetLevelObtains(ace.Levels, level);
	}

	#endregion

	#region Prices, time and money

	/// <summary>
	/// The resource price of the Virtual condition, summed over its prices of that resource.
	/// </summary>
	private static long GetResourcePrice(Obtains obtains, ResourceType resourceType)
	{
		if (obtains == null || obtains.Virtual == null || obtains.Virtual.Prices == null)
		{
			return 0;
		}
		long sum = 0;
		foreach (var price in obtains.Virtual.Prices)
		{
			var resourcePrice = price as ResourcePrice;
			if (resourcePrice != null && price.Type != PriceType.AllianceResource && resourcePrice.ResourceType == resourceType)
			{
				sum += price.Value;
			}
		}
		return sum;
	}

	private static long GetResourcePrice(Obtains obtains, AllianceResourceType resourceType)
	{
		if (obtains == null || obtains.Virtual == null || obtains.Virtual.Prices == null)
		{
			return 0;
		}
		long sum = 0;
		foreach (var price in obtains.Virtual.Prices)
		{
			var resourcePrice = price as ResourcePrice;
			if (resourcePrice != null && price.Type == PriceType.AllianceResource && resourcePrice.AllianceResourceType == resourceType)
			{
				sum += price.Value;
			}
		}
		return sum;
	}

	public static long GetUpgradePrice(int unitImproveId, int level, ResourceType resourceType)
	{
		return GetResourcePrice(GetUpgradeObtains(unitImproveId, level), resourceType);
	}

	public static long GetUpgradePrice(ResearchType type, int level, ResourceType resourceType)
	{
		return GetResourcePrice(GetUpgradeObtains(type, level), resourceType);
	}

	public static long GetUpgradePrice(AllianceResearchType type, int level, ResourceType resourceType)
	{
		return GetResourcePrice(GetUpgradeObtains(type, level), resourceType);
	}

	public static long GetUpgradePrice(AllianceResearchType type, int level, AllianceResourceType resourceType)
	{
		return GetResourcePrice(GetUpgradeObtains(type, level), resourceType);
	}

	public static long GetUpgradePrice(Building building, ResourceType resourceType, int level)
	{
		return GetResourcePrice(GetUpgradeObtains(building, level), resourceType);
	}

	public static long GetUpgradePrice(Building building, AllianceResourceType resourceType, int level)
	{
		return GetResourcePrice(GetUpgradeObtains(building, level), resourceType);
	}

	public static long GetUpgradePrice(AllianceCityRecipe recipe, ResourceType resourceType)
	{
		return recipe == null ? 0 : GetResourcePrice(recipe.Obtains, resourceType);
	}

	public static long GetUpgradePrice(AllianceCityRecipe recipe, AllianceResourceType resourceType)
	{
		return recipe == null ? 0 : GetResourcePrice(recipe.Obtains, resourceType);
	}

	/// <summary>
	/// The price of one unit in the resource.
	/// </summary>
	public static long GetUpgradePrice(Unit unit, ResourceType resourceType)
	{
		return unit == null ? 0 : GetResourcePrice(unit.Obtains, resourceType);
	}

	/// <summary>
	/// The time of the Virtual condition in seconds; 0 when there is none.
	/// </summary>
	private static int GetUpgradeTime(Obtains obtains)
	{
		return obtains == null || obtains.Virtual == null ? 0 : obtains.Virtual.Time;
	}

	public static int GetUpgradeTime(int unitImproveId, int level)
	{
		return GetUpgradeTime(GetUpgradeObtains(unitImproveId, level));
	}

	public static int GetUpgradeTime(ResearchType type, int level)
	{
		return GetUpgradeTime(GetUpgradeObtains(type, level));
	}

	public static int GetUpgradeTime(AllianceResearchType type, int level)
	{
		return GetUpgradeTime(GetUpgradeObtains(type, level));
	}

	public static int GetUpgradeTime(Building building, int level)
	{
		return GetUpgradeTime(GetUpgradeObtains(building, level));
	}

	public static int GetUpgradeTime(AllianceCityRecipe recipe)
	{
		return recipe == null ? 0 : GetUpgradeTime(recipe.Obtains);
	}

	/// <summary>
	/// The time to train one unit, in seconds.
	/// </summary>
	public static double GetTrainTime(Unit unit)
	{
		return unit == null ? 0 : GetUpgradeTime(unit.Obtains);
	}

	/// <summary>
	/// The money price of the Real condition; -1 when the level cannot be bought with money.
	/// </summary>
	public static long GetUpgradeMoney(Obtains obtains)
	{
		if (obtains == null || obtains.Real == null || obtains.Real.Prices == null)
		{
			return -1;
		}
		long sum = 0;
		bool found = false;
		foreach (var price in obtains.Real.Prices)
		{
			if (price.Type == PriceType.Money)
			{
				sum += price.Value;
				found = true;
			}
		}
		return found ? sum : -1;
	}

	public static long GetUpgradeMoney(int unitImproveId, int level)
	{
		return GetUpgradeMoney(GetUpgradeObtains(unitImproveId, level));
	}

	public static long GetUpgradeMoney(ResearchType type, int level)
	{
		return GetUpgradeMoney(GetUpgradeObtains(type, level));
	}

	/// <summary>
	/// The money price of one unit.
	/// </summary>
	public static long GetUpgradeMoney(Unit unit)
	{
		return unit == null ? -1 : GetUpgradeMoney(unit.Obtains);
	}

	/// <summary>
	/// The item price of the ace's Special condition at its first level, or null.
	/// </summary>
	public static ItemPrice GetSpecialItemPrice(Ace ace)
	{
		if (ace == null)
		{
			return null;
		}
		foreach (var pair in ace.Levels)
		{
			var obtains = pair.Value.Obtains;
			if (obtains == null || obtains.Special == null || obtains.Special.Prices == null)
			{
				continue;
			}
			foreach (var price in obtains.Special.Prices)
			{
				var itemPrice = price as ItemPrice;
				if (itemPrice != null)
				{
					return itemPrice;
				}
			}
		}
		return null;
	}

	#endregion

	#region Prices the player can pay

	/// <summary>
	/// What the player holds of the price's currency, from the city (or from the alliance city).
	/// </summary>
	private static double GetOwnedForPrice(PriceBase price, int cityId, bool isAllianceCity)
	{
		var resourcePrice = price as ResourcePrice;
		if (resourcePrice != null)
		{
			if (price.Type == PriceType.AllianceResource)
			{
				return GetAllianceCityResourceCountInDouble(resourcePrice.AllianceResourceType);
			}
			return isAllianceCity
				? GetAllianceCityStoreCount(resourcePrice.ResourceType)
				: GetResourceCountInDouble(resourcePrice.ResourceType, cityId);
		}
		var itemPrice = price as ItemPrice;
		if (itemPrice != null)
		{
			var item = isAllianceCity ? GetAllianceCityItem(itemPrice.ItemId) : GetUserItem(itemPrice.ItemId);
			return item == null ? 0 : item.Count;
		}
		var materialPrice = price as MaterialPrice;
		if (materialPrice != null)
		{
			MaterialData material;
			int count;
			return User.Materials.TryGetValue(materialPrice.MaterialId, out material) && material.Classes.TryGetValue(materialPrice.Class, out count)
				? count
				: 0;
		}
		if (price is MoneyPrice)
		{
			return User.Money;
		}
		if (price.Type == PriceType.LoyaltyPoint)
		{
			return User.LoyaltyPoints;
		}
		// Other prices (jewelry) are not counted by the client.
		return double.MaxValue;
	}

	/// <summary>
	/// True when the player holds less than the price count times over. The cost bonus scales the
	/// total and the fraction is dropped, as the price is shown (999 at 0.5 is 499); items and
	/// materials are counted whole and take no cost bonus.
	/// </summary>
	public static bool IsProblem(PriceBase price, int cityId, double count = 1, double costBonus = 1, bool isAllianceCity = false)
	{
		if (price == null)
		{
			return false;
		}
		double needed;
		if (price is ItemPrice || price is MaterialPrice)
		{
			needed = price.Value * count;
		}
		else
		{
			needed = Math.Floor(price.Value * count * costBonus);
		}
		return GetOwnedForPrice(price, cityId, isAllianceCity) < needed;
	}

	#endregion

	#region Requirements the player meets

	/// <summary>
	/// True when the requirement is met in the city. Hero and counselor skill requirements are read
	/// from the given human, or from the city's hero and active counselor.
	/// </summary>
	private static bool IsRequirementMet(RequirementBase requirement, int cityId, HumanDataProvider human = null)
	{
		var city = GetCity(cityId);
		switch (requirement.Type)
		{
			case RequirementType.Building:
			{
				var buildingRequirement = (BuildingRequirement)requirement;
				// The requirement names the building by id, or by type when it gives no id.
				foreach (var building in city.Buildings.Values)
				{
					bool isNamed = buildingRequirement.BuildingId != 0
						? building.Id == buildingRequirement.BuildingId
						: building.Building != null && (int)building.Building.Type == (int)buildingRequirement.BuildingType;
					if (isNamed && building.Level >= buildingRequirement.Level)
					{
						return true;
					}
				}
				return false;
			}
			case RequirementType.Research:
			{
				var researchRequirement = (ResearchRequirement)requirement;
				return GetUserResearchLevel(researchRequirement.ResearchType) >= researchRequirement.Level;
			}
			case RequirementType.AllianceBuilding:
			{
				var buildingRequirement = (AllianceBuildingRequirement)requirement;
				var building = GetAllianceCityBuildingById(buildingRequirement.BuildingId);
				return building != null && building.Level >= buildingRequirement.Level;
			}
			case RequirementType.AllianceResearch:
			{
				var researchRequirement = (AllianceResearchRequirement)requirement;
				return GetAllianceCityResearchLevel(researchRequirement.ResearchType) >= researchRequirement.Level;
			}
			case RequirementType.AllianceCityRecipe:
				return HasAllianceCityRecipe(((AllianceCityRecipeRequirement)requirement).RecipeId);
			case RequirementType.UnitsImprove:
			{
				var improveRequirement = (UnitImproveRequirement)requirement;
				return GetUserUnitImproveLevel(improveRequirement.ImproveId) >= improveRequirement.Level;
			}
			case RequirementType.CounselorLevel:
			{
				var counselorRequirement = (CounselorLevelRequirement)requirement;
				var counselor = city.TryGetCounselorData(counselorRequirement.CounselorId);
				return counselor != null && counselor.Level >= counselorRequirement.Level;
			}
			case RequirementType.CounselorSkill:
			{
				var skillRequirement = (CounselorSkillRequirement)requirement;
				Dictionary<int, int> skills = null;
				if (human != null && human.HumanData is CounselorData && ((CounselorData)human.HumanData).Id == skillRequirement.CounselorId)
				{
					skills = human.SkillsLevels;
				}
				else
				{
					var counselor = city.TryGetCounselorData(skillRequirement.CounselorId);
					skills = counselor != null ? counselor.Skills : null;
				}
				int level;
				return skills != null && skills.TryGetValue(skillRequirement.SkillId, out level) && level >= skillRequirement.Level;
			}
			case RequirementType.HeroSkill:
			{
				var skillRequirement = (HumanSkillRequirement)requirement;
				Dictionary<int, int> skills = human != null ? human.SkillsLevels : (city.Hero != null ? city.Hero.Skills : null);
				int level;
				return skills != null && skills.TryGetValue(skillRequirement.SkillId, out level) && level >= skillRequirement.Level;
			}
			default:
				return true;
		}
	}

	#endregion

	#region Problems

	private static Condition CreateProblems(Condition condition, int cityId, double count, double costBonus, bool isAllianceCity, HumanDataProvider human)
	{
		return CreateProblems(condition, cityId, count, price => costBonus, isAllianceCity, human);
	}

	/// <summary>
	/// The cost bonus may differ by price (alliance city prices are lowered per resource).
	/// </summary>
	private static Condition CreateProblems(Condition condition, int cityId, double count, Func<PriceBase, double> costBonusOf, bool isAllianceCity, HumanDataProvider human)
	{
		var problems = new Condition();
		if (condition == null)
		{
			return problems;
		}
		if (condition.Prices != null)
		{
			foreach (var price in condition.Prices)
			{
				if (IsProblem(price, cityId, count, costBonusOf(price), isAllianceCity))
				{
					problems.Prices.Add(price);
				}
			}
		}
		if (condition.Requirements != null)
		{
			foreach (var requirement in condition.Requirements)
			{
				if (!IsRequirementMet(requirement, cityId, human))
				{
					problems.Requirements.Add(requirement);
				}
			}
		}
		return problems;
	}

	/// <summary>
	/// The prices and requirements of the obtains' Virtual condition that the player does not
	/// meet, for count items at the cost bonus; null without obtains.
	/// </summary>
	public static Condition GetUpgradeProblems(int cityId, Obtains obtains, double count = 1, double costBonus = 1)
	{
		return obtains == null ? null : CreateProblems(obtains.Virtual, cityId, count, costBonus, false, null);
	}

	/// <summary>
	/// The requirements of the obtains' Virtual condition that the player does not meet (prices
	/// left out); null without obtains.
	/// </summary>
	public static List<RequirementBase> GetRequirementProblems(int cityId, Obtains obtains)
	{
		return obtains == null ? null : CreateProblems(obtains.Virtual, cityId, 1, 1, false, null).Requirements;
	}

	/// <summary>
	/// Unit improvement prices are raised by the unit type's cost ratio.
	/// </summary>
	public static Condition GetUpgradeProblems(int unitImproveId, int level)
	{
		return GetUpgradeProblems(0, GetUpgradeObtains(unitImproveId, level), 1, GetUnitImproveRatio(unitImproveId));
	}

	/// <summary>
	/// Research prices are lowered by the player's research cost bonus.
	/// </summary>
	public static Condition GetUpgradeProblems(ResearchType type, int level)
	{
		return GetUpgradeProblems(0, GetUpgradeObtains(type, level), 1, GetResearchCostBonus());
	}

	/// <summary>
	/// Alliance research is paid from the alliance city, each resource lowered by its research cost
	/// bonus.
	/// </summary>
	public static Condition GetUpgradeProblems(AllianceResearchType type, int level)
	{
		var obtains = GetUpgradeObtains(type, level);
		return obtains == null ? null : CreateProblems(obtains.Virtual, 0, 1, price => GetAllianceCostBonus(price, GetResearchCostBonus), true, null);
	}

	/// <summary>
	/// An alliance city building is paid from the alliance city, each resource lowered by its
	/// construction cost bonus.
	/// </summary>
	public static Condition GetUpgradeProblems(int cityId, int level, Building building)
	{
		var obtains = GetUpgradeObtains(building, level);
		if (obtains == null)
		{
			return null;
		}
		return building.IsAllianceBuilding
			? CreateProblems(obtains.Virtual, cityId, 1, price => GetAllianceCostBonus(price, GetBuildingCostBonus), true, null)
			: CreateProblems(obtains.Virtual, cityId, 1, 1, false, null);
	}

	private static double GetAllianceCostBonus(PriceBase price, Func<AllianceResourceType, double> bonusOf)
	{
		var resourcePrice = price as ResourcePrice;
		return resourcePrice != null && price.Type == PriceType.AllianceResource ? bonusOf(resourcePrice.AllianceResourceType) : 1;
	}

	public static Condition GetUpgradeProblems(int cityId, int level, BuildingType type)
	{
		return GetUpgradeProblems(cityId, level, GetBuildingInfo(type));
	}

	/// <summary>
	/// The problems of the building's next level; null at its last level.
	/// </summary>
	public static Condition GetUpgradeProblems(BuildingData building)
	{
		if (building == null || building.Building == null)
		{
			return null;
		}
		return GetUpgradeProblems(building.IsAllianceBuilding ? 0 : building.CityId, building.Level + 1, building.Building);
	}

	public static Condition GetUpgradeProblems(int cityId, int level, Ace ace)
	{
		return GetUpgradeProblems(cityId, GetUpgradeObtains(ace, level));
	}

	/// <summary>
	/// The problems of training count units at the cost bonus.
	/// </summary>
	public static Condition GetUpgradeProblems(int cityId, Unit unit, double count = 1, double costBonus = 1)
	{
		return unit == null ? null : GetUpgradeProblems(cityId, unit.Obtains, count, costBonus);
	}

	/// <summary>
	/// A recipe is learned by the alliance city.
	/// </summary>
	public static Condition GetUpgradeProblems(AllianceCityRecipe recipe)
	{
		return recipe == null || recipe.Obtains == null ? null : CreateProblems(recipe.Obtains.Virtual, 0, 1, 1, true, null);
	}

	/// <summary>
	/// The problems of raising the human's skill to the level.
	/// </summary>
	public static Condition GetHumanSkillUpgradeProblems(int skillId, int level, HumanDataProvider human, int cityId = 0)
	{
		var obtains = GetHumanSkillObtains(skillId, level, human);
		return obtains == null ? null : CreateProblems(obtains.Virtual, cityId, 1, 1, false, human);
	}

	/// <summary>
	/// True when a requirement of the human's skill level is not met.
	/// </summary>
	public static bool GetHumanSkillRequirementProblems(int skillId, int level, HumanDataProvider human)
	{
		var problems = GetHumanSkillUpgradeProblems(skillId, level, human);
		return problems != null && problems.Requirements.Count > 0;
	}

	private static Obtains GetHumanSkillObtains(int skillId, int level, HumanDataProvider human)
	{
		IHumanSkill skill;
		IHumanSkillLevel skillLevel;
		if (human == null || !human.TryGetDictionarySkillById(skillId, out skill) || !skill.TryGetLevelById(level, out skillLevel))
		{
			return null;
		}
		// Hero and counselor skill levels both carry obtains; the interface does not.
		var humanLevel = skillLevel as Level;
		if (humanLevel != null)
		{
			return humanLevel.Obtains;
		}
		var counselorLevel = skillLevel as CounselorSkillLevel;
		return counselorLevel == null ? null : counselorLevel.Obtains;
	}

	/// <summary>
	/// True when a research requirement of the level is not met (other requirements and prices
	/// are left out).
	/// </summary>
	public static bool GetUpgradeResearchesRequirementProblems(ResearchType type, int level)
	{
		return HasResearchRequirementProblems(GetUpgradeObtains(type, level));
	}

	public static bool GetUpgradeResearchesRequirementProblems(AllianceResearchType type, int level)
	{
		return HasResearchRequirementProblems(GetUpgradeObtains(type, level));
	}

	private static bool HasResearchRequirementProblems(Obtains obtains)
	{
		if (obtains == null || obtains.Virtual == null || obtains.Virtual.Requirements == null)
		{
			return false;
		}
		foreach (var requirement in obtains.Virtual.Requirements)
		{
			if ((requirement.Type == RequirementType.Research || requirement.Type == RequirementType.AllianceResearch)
				&& !IsRequirementMet(requirement, 0))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when a requirement of the unit improvement's level is not met.
	/// </summary>
	public static bool GetUpgradeUnitImproveRequirementProblems(int unitImproveId, int level)
	{
		var problems = GetUpgradeProblems(unitImproveId, level);
		return problems != null && problems.Requirements.Count > 0;
	}

	#endregion
}
