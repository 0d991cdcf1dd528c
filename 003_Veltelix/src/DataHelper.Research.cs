using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using DictionaryInfo;

/// <summary>
/// Research (the player's and the alliance city's) and unit improvements: levels, the values those
/// levels give, queues, icons, and the cost ratio of unit improvements.
/// </summary>
public static partial class DataHelper
{
	#region Player research

	public static Research GetResearch(ResearchType type)
	{
		Research research;
		return Dictionary.Research.TryGetValue(type, out research) ? research : null;
	}

	/// <summary>
	/// Every enabled research of the class, in dictionary order.
	/// </summary>
	public static List<Research> GetResearchByClass(ResearchClass researchClass)
	{
		return Dictionary.Research.Values.Where(r => r.Class == researchClass && r.Enabled).ToList();
	}

	/// <summary>
	/// The research types of the class that the player has studied.
	/// </summary>
	public static List<ResearchType> GetUserResearchByClass(ResearchClass researchClass)
	{
		var result = new List<ResearchType>();
		foreach (var pair in User.Research)
		{
			var research = GetResearch(pair.Key);
			if (research != null && research.Class == researchClass && pair.Value > 0)
			{
				result.Add(pair.Key);
			}
		}
		return result;
	}

	/// <summary>
	/// The player's level of the research; 0 when never studied.
	/// </summary>
	public static int GetUserResearchLevel(ResearchType type)
	{
		int level;
		return User.Research.TryGetValue(type, out level) ? level : 0;
	}

	private static double GetResearchLevelValue(Research research, int level)
	{
		ResearchLevel researchLevel;
		return research != null && level > 0 && research.Levels.TryGetValue(level, out researchLevel) ? researchLevel.Value : 0;
	}

	/// <summary>
	/// The value the player's level of the research gives (a percent for most research); 0 when
	/// never studied.
	/// </summary>
	public static float GetUserResearchValue(ResearchType type)
	{
		return (float)GetResearchLevelValue(GetResearch(type), GetUserResearchLevel(type));
	}

	public static float GetUserResearchValuesSum(params ResearchType[] types)
	{
		float sum = 0;
		foreach (var type in types)
		{
			sum += GetUserResearchValue(type);
		}
		return sum;
	}

	public static string GetResearchIcon(Research research)
	{
		return research == null ? null : GetByFraction(research.Icons, 0);
	}

	/// <summary>
	/// The research queue entry with the queue key, from the player's queue or from the alliance
	/// city's.
	/// </summary>
	public static ResearchData GetResearchQueueData(string queueKey, bool isAllianceResearch)
	{
		if (queueKey == null)
		{
			return null;
		}
		if (isAllianceResearch)
		{
			AllianceResearchData allianceResearch;
			if (User.AllianceCity.ExplorationsQueue.TryGetValue(queueKey, out allianceResearch))
			{
				return allianceResearch;
			}
			return User.AllianceCity.ExplorationsQueue.Values.FirstOrDefault(r => r.QueueKey == queueKey);
		}
		ResearchData research;
		if (User.ResearchQueue.TryGetValue(queueKey, out research))
		{
			return research;
		}
		return User.ResearchQueue.Values.FirstOrDefault(r => r.QueueKey == queueKey);
	}

	#endregion

	#region Alliance city research

	public static int GetAllianceCityResearchLevel(AllianceResearchType type)
	{
		int level;
		return User.AllianceCity.Researches.TryGetValue(type, out level) ? level : 0;
	}

	/// <summary>
	/// The value the alliance city's level of the research gives; 0 when not studied.
	/// </summary>
	public static float GetAllianceCityResearchValue(AllianceResearchType type)
	{
		Research research;
		Dictionary.AllianceResearches.TryGetValue(type, out research);
		return (float)GetResearchLevelValue(research, GetAllianceCityResearchLevel(type));
	}

	public static double GetAllianceCityResearchValuesSum(params AllianceResearchType[] types)
	{
		double sum = 0;
		foreach (var type in types)
		{
			sum += GetAllianceCityResearchValue(type);
		}
		return sum;
	}

	/// <summary>
	/// The factor on the player's research prices: 1 less the percents of the hero's research cost
	/// skill and of research cost effects.
	/// </summary>
	public static double GetResearchCostBonus()
	{
		double percent = GetHeroBonusValue(HeroSkillsType.ResearchCost) + GetAllEffectsBonusValue(EffectBonusType.CostResearch);
		return System.Math.Max(0, 1 - percent * 0.01);
	}

	/// <summary>
	/// The factor on an alliance city research price in the resource: 1 less the percent of the
	/// alliance research that lowers research costs in that resource.
	/// </summary>
	public static double GetResearchCostBonus(AllianceResourceType resourceType)
	{
		switch (resourceType)
		{
			case AllianceResourceType.Food:
				return 1 - GetAllianceCityResearchValue(AllianceResearchType.FoodDecreaseCostResearch) * 0.01;
			case AllianceResourceType.Wood:
				return 1 - GetAllianceCityResearchValue(AllianceResearchType.WoodDecreaseCostResearch) * 0.01;
			case AllianceResourceType.Stone:
				return 1 - GetAllianceCityResearchValue(AllianceResearchType.StoneDecreaseCostResearch) * 0.01;
			case AllianceResourceType.Iron:
				return 1 - GetAllianceCityResearchValue(AllianceResearchType.MetalDecreaseCostResearch) * 0.01;
			case AllianceResourceType.Silver:
				return 1 - GetAllianceCityResearchValue(AllianceResearchType.SilverDecreaseCostResearch) * 0.01;
			default:
				return 1;
		}
	}

	/// <summary>
	/// The factor on an alliance city building price in the resource: 1 less the percent of the
	/// alliance research that lowers construction costs in that resource.
	/// </summary>
	public static double GetBuildingCostBonus(AllianceResourceType resourceType)
	{
		switch (resourceType)
		{
			case AllianceResourceType.Food:
				return 1 - GetAllianceCityResearchValue(AllianceResearchType.FoodDecreaseCostConstruction) * 0.01;
			case AllianceResourceType.Wood:
				return 1 - GetAllianceCityResearchValue(AllianceResearchType.WoodDecreaseCostConstruction) * 0.01;
			case AllianceResourceType.Stone:
				return 1 - GetAllianceCityResearchValue(AllianceResearchType.StoneDecreaseCostConstruction) * 0.01;
			case AllianceResourceType.Iron:
				return 1 - GetAllianceCityResearchValue(AllianceResearchType.MetalDecreaseCostConstruction) * 0.01;
			default:
				return 1;
		}
	}

	#endregion

	#region Unit improvements

	/// <summary>
	/// The player's level of the unit improvement; 0 when never improved.
	/// </summary>
	public static int GetUserUnitImproveLevel(UnitImprove improve)
	{
		if (improve == null)
		{
			return 0;
		}
		UnitsImproveData data;
		int level;
		return User.UnitsImprove.TryGetValue(improve.UnitType, out data) && data.Levels.TryGetValue(improve.Id, out level) ? level : 0;
	}

	public static int GetUserUnitImproveLevel(int unitImproveId)
	{
		UnitImprove improve;
		return Dictionary.UnitImproves.TryGetValue(unitImproveId, out improve) ? GetUserUnitImproveLevel(improve) : 0;
	}

	public static string GetImproveIcon(UnitImprove improve)
	{
		return improve == null ? null : GetByFraction(improve.Icons, 0);
	}

	public static UnitImproveQueueData GetUnitImproveQueueData(string queueKey)
	{
		if (queueKey == null)
		{
			return null;
		}
		UnitImproveQueueData queue;
		if (User.UnitsImproveQueue.TryGetValue(queueKey, out queue))
		{
			return queue;
		}
		return User.UnitsImproveQueue.Values.FirstOrDefault(q => q.QueueKey == queueKey);
	}

	private static UnitImproveQueueData GetUnitImproveQueueData(UnitType unitType)
	{
		foreach (var queue in User.UnitsImproveQueue.Values)
		{
			UnitImprove improve;
			if (Dictionary.UnitImproves.TryGetValue(queue.ImproveId, out improve) && improve.UnitType == unitType)
			{
				return queue;
			}
		}
		return null;
	}

	/// <summary>
	/// True when an improvement of the unit type is being learned.
	/// </summary>
	public static bool IsUnitImproveInQueue(UnitType unitType)
	{
		return GetUnitImproveQueueData(unitType) != null;
	}

	/// <summary>
	/// True when the player has learned an improvement of the unit type.
	/// </summary>
	public static bool HasUnitTypeImproves(UnitType unitType)
	{
		UnitsImproveData data;
		return User.UnitsImprove.TryGetValue(unitType, out data) && data.Levels.Values.Any(level => level > 0);
	}

	/// <summary>
	/// The id of the cost ratio of the unit type's improvements. A type the player improves (or
	/// learns) keeps the ratio it started with; a new type starts at the next ratio after the types
	/// already started, and never past the last ratio.
	/// </summary>
	public static int GetUnitImproveRatioId(UnitType unitType)
	{
		UnitsImproveData data;
		if (User.UnitsImprove.TryGetValue(unitType, out data))
		{
			return data.RatioId;
		}
		var queue = GetUnitImproveQueueData(unitType);
		if (queue != null)
		{
			return queue.RatioId;
		}
		var started = new HashSet<UnitType>(User.UnitsImprove.Keys);
		foreach (var pending in User.UnitsImproveQueue.Values)
		{
			UnitImprove improve;
			if (Dictionary.UnitImproves.TryGetValue(pending.ImproveId, out improve))
			{
				started.Add(improve.UnitType);
			}
		}
		int ratioId = started.Count + 1;
		if (Dictionary.UnitImproveRatios.Count > 0)
		{
			ratioId = System.Math.Min(ratioId, Dictionary.UnitImproveRatios.Keys.Max());
		}
		return ratioId;
	}

	/// <summary>
	/// The factor on the prices of the unit type's improvements; 1 for an unknown ratio.
	/// </summary>
	public static double GetUnitImproveRatio(UnitType unitType)
	{
		double ratio;
		return Dictionary.UnitImproveRatios.TryGetValue(GetUnitImproveRatioId(unitType), out ratio) ? ratio : 1;
	}

	public static double GetUnitImproveRatio(int unitImproveId)
	{
		UnitImprove improve;
		return Dictionary.UnitImproves.TryGetValue(unitImproveId, out improve) ? GetUnitImproveRatio(improve.UnitType) : 1;
	}

	/// <summary>
	/// True when the unit type's improvements are at the last (highest) ratio.
	/// </summary>
	public static bool IsLastRatio(UnitType unitType)
	{
		return Dictionary.UnitImproveRatios.Count > 0 && GetUnitImproveRatioId(unitType) >= Dictionary.UnitImproveRatios.Keys.Max();
	}

	#endregion
}
