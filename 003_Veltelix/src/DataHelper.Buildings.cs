using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using DictionaryInfo;
using BuildingType = DictionaryInfo.BuildingType;
using BuildingBonusType = DictionaryInfo.BuildingBonusType;

/// <summary>
/// Buildings: the player's buildings by type, key and placement, their queues, names, icons and
/// level bonuses. A negative city id searches every city of the player.
/// </summary>
public static partial class DataHelper
{
	private static int ResolveFraction(int fraction)
	{
		return fraction == 0 ? User.Fraction : fraction;
	}

	/// <summary>
	/// The entry for the fraction, or else the first entry, or else the default.
	/// </summary>
	private static T GetByFraction<T>(Dictionary<int, T> byFraction, int fraction)
	{
		if (byFraction == null || byFraction.Count == 0)
		{
			return default(T);
		}
		T value;
		if (byFraction.TryGetValue(ResolveFraction(fraction), out value))
		{
			return value;
		}
		return byFraction.Values.First();
	}

	#region Player buildings

	/// <summary>
	/// The first building of the type in the city, or null.
	/// </summary>
	public static BuildingData GetBuildingByType(BuildingType type, int cityId = 0)
	{
		foreach (var city in GetCities(cityId))
		{
			foreach (var building in city.Buildings.Values)
			{
				if (building.Building != null && building.Building.Type == type)
				{
					return building;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The building of the type in the alliance city, or null.
	/// </summary>
	public static AllianceCityBuildingData GetBuildingByType(AllianceBuildingType type)
	{
		foreach (var building in User.AllianceCity.Buildings.Values)
		{
			if (building.Building != null && building.Building.AllianceBuildingType == type)
			{
				return building;
			}
		}
		return null;
	}

	/// <summary>
	/// Every building of the type in the city, in no particular order; empty when there is none.
	/// </summary>
	public static List<BuildingData> GetBuildingsByType(BuildingType type, int cityId = 0)
	{
		return GetBuildingsByType<BuildingData>(type, cityId);
	}

	/// <summary>
	/// The buildings of the type that are of the data class T.
	/// </summary>
	public static List<T> GetBuildingsByType<T>(BuildingType type, int cityId = 0) where T : BuildingData
	{
		var result = new List<T>();
		foreach (var city in GetCities(cityId))
		{
			foreach (var building in city.Buildings.Values)
			{
				var typed = building as T;
				if (typed != null && building.Building != null && building.Building.Type == type)
				{
					result.Add(typed);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The first building with the dictionary id in the city, or null.
	/// </summary>
	public static BuildingData GetBuildingById(int buildingId, int cityId = 0)
	{
		foreach (var city in GetCities(cityId))
		{
			foreach (var building in city.Buildings.Values)
			{
				if (building.Id == buildingId)
				{
					return building;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The alliance city building with the dictionary id, or null.
	/// </summary>
	public static BuildingData GetAllianceCityBuildingById(int buildingId)
	{
		foreach (var building in User.AllianceCity.Buildings.Values)
		{
			if (building.Id == buildingId)
			{
				return building;
			}
		}
		return null;
	}

	/// <summary>
	/// The building standing on the placement, or null.
	/// </summary>
	public static BuildingData GetBuildingByPlacementId(int placementId, int cityId = 0)
	{
		foreach (var city in GetCities(cityId))
		{
			foreach (var building in city.Buildings.Values)
			{
				if (building.PlacementId == placementId)
				{
					return building;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The construction or upgrade queued on the placement, or null.
	/// </summary>
	public static BuildingData GetQueueBuildingByPlacementId(int placementId, int cityId = 0)
	{
		foreach (var city in GetCities(cityId))
		{
			foreach (var building in city.BuildingsQueue.Values)
			{
				if (building.PlacementId == placementId)
				{
					return building;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// True when the current city has the building with the dictionary id, standing or being built.
	/// </summary>
	public static bool IsBuildingIdExists(int buildingId)
	{
		return GetBuildingById(buildingId) != null
			|| GetCity(0).BuildingsQueue.Values.Any(building => building.Id == buildingId);
	}

	/// <summary>
	/// The building with the key, from the alliance city or from the player's city.
	/// </summary>
	public static BuildingData GetBuildingData(string key, int cityId = 0, bool isAllianceBuilding = false)
	{
		if (key == null)
		{
			return null;
		}
		if (isAllianceBuilding)
		{
			AllianceCityBuildingData allianceBuilding;
			return User.AllianceCity.Buildings.TryGetValue(key, out allianceBuilding) ? allianceBuilding : null;
		}
		foreach (var city in GetCities(cityId))
		{
			BuildingData building;
			if (city.Buildings.TryGetValue(key, out building))
			{
				return building;
			}
		}
		return null;
	}

	/// <summary>
	/// The construction (or upgrade) of the building with the key, if one is queued.
	/// </summary>
	public static BuildingData GetQueueBuilding(string key, int cityId = 0, bool isAllianceBuilding = false)
	{
		if (key == null)
		{
			return null;
		}
		if (isAllianceBuilding)
		{
			foreach (var building in User.AllianceCity.ConstructionsQueue.Values)
			{
				if (building.Key == key)
				{
					return building;
				}
			}
			return null;
		}
		foreach (var city in GetCities(cityId))
		{
			foreach (var building in city.BuildingsQueue.Values)
			{
				if (building.Key == key)
				{
					return building;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The demolition of the building with the key, if one is queued. The alliance city has no
	/// demolitions.
	/// </summary>
	public static BuildingData GetDestroyBuilding(string key, int cityId = 0, bool isAllianceBuilding = false)
	{
		if (key == null || isAllianceBuilding)
		{
			return null;
		}
		foreach (var city in GetCities(cityId))
		{
			foreach (var building in city.DestroyQueue.Values)
			{
				if (building.Key == key)
				{
					return building;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// True when the building with the key is being built or upgraded.
	/// </summary>
	public static bool IsBuildingInQueue(string key, int cityId = 0)
	{
		return GetQueueBuilding(key, cityId) != null;
	}

	/// <summary>
	/// The construction queue entry with the queue key.
	/// </summary>
	public static BuildingData GetBuildingQueueData(string queueKey, int cityId = 0, bool isAllianceBuilding = false)
	{
		if (queueKey == null)
		{
			return null;
		}
		if (isAllianceBuilding)
		{
			AllianceCityBuildingData allianceBuilding;
			if (User.AllianceCity.ConstructionsQueue.TryGetValue(queueKey, out allianceBuilding))
			{
				return allianceBuilding;
			}
			foreach (var building in User.AllianceCity.ConstructionsQueue.Values)
			{
				if (building.QueueKey == queueKey)
				{
					return building;
				}
			}
			return null;
		}
		foreach (var city in GetCities(cityId))
		{
			BuildingData found;
			if (city.BuildingsQueue.TryGetValue(queueKey, out found))
			{
				return found;
			}
			foreach (var building in city.BuildingsQueue.Values)
			{
				if (building.QueueKey == queueKey)
				{
					return building;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The demolition queue entry with the queue key.
	/// </summary>
	public static BuildingData GetBuildingDestroyData(string queueKey, int cityId = 0)
	{
		if (queueKey == null)
		{
			return null;
		}
		foreach (var city in GetCities(cityId))
		{
			BuildingData found;
			if (city.DestroyQueue.TryGetValue(queueKey, out found))
			{
				return found;
			}
			foreach (var building in city.DestroyQueue.Values)
			{
				if (building.DestroyKey == queueKey || building.QueueKey == queueKey)
				{
					return building;
				}
			}
		}
		return null;
	}

	#endregion

	#region Dictionary buildings

	/// <summary>
	/// The dictionary entry of the building type for the city type; when no entry names that
	/// city type, the first entry of the building type.
	/// </summary>
	public static Building GetBuildingInfo(BuildingType type, CityType cityType = CityType.Undefined)
	{
		Building any = null;
		foreach (var building in Dictionary.Buildings.Values)
		{
			if (building.Type != type || building.IsAllianceBuilding)
			{
				continue;
			}
			if (building.CityType == cityType)
			{
				return building;
			}
			if (any == null)
			{
				any = building;
			}
		}
		return any;
	}

	public static string GetBuildingName(int buildingId)
	{
		return GetLanguageArrayItem(Language.Buildings.Name, buildingId);
	}

	/// <summary>
	/// The fraction argument is kept by the callers; building names do not depend on it.
	/// </summary>
	public static string GetBuildingName(int buildingId, int fraction)
	{
		return GetBuildingName(buildingId);
	}

	/// <summary>
	/// The dictionary entry of the alliance city building type.
	/// </summary>
	public static Building GetBuildingInfo(AllianceBuildingType type)
	{
		foreach (var building in Dictionary.AllianceCityBuildings.Values)
		{
			if (building.AllianceBuildingType == type)
			{
				return building;
			}
		}
		return null;
	}

	public static string GetBuildingName(Building building, int fraction = 0)
	{
		return building == null ? string.Empty : GetBuildingName(building.Id);
	}

	public static string GetBuildingName(BuildingData building)
	{
		return building == null ? string.Empty : GetBuildingName(building.Building);
	}

	public static string GetAllianceBuildingName(int buildingId)
	{
		return GetBuildingName(buildingId);
	}

	public static string GetBuildingDescription(Building building)
	{
		return building == null ? string.Empty : GetLanguageArrayItem(Language.Buildings.Description_full, building.Id);
	}

	public static string GetBuildingDescription(BuildingType type)
	{
		return GetBuildingDescription(GetBuildingInfo(type));
	}

	/// <summary>
	/// The shop icon of the building for the fraction (0: the player's).
	/// </summary>
	public static string GetBuildingStoreIcon(Building building, int fraction = 0)
	{
		if (building == null)
		{
			return null;
		}
		string icon = GetByFraction(building.StoreIcons, fraction);
		if (!string.IsNullOrEmpty(icon))
		{
			return icon;
		}
		// A building with no shop icon shows the icon of its first level.
		BuildingLevel level;
		if (building.Levels.TryGetValue(1, out level))
		{
			var levelFraction = GetByFraction(level.Fractions, fraction);
			return levelFraction != null ? levelFraction.Icon : null;
		}
		return null;
	}

	public static string GetBuildingStoreIcon(BuildingType type)
	{
		return GetBuildingStoreIcon(GetBuildingInfo(type));
	}

	/// <summary>
	/// The skin of the building's current level for the fraction (0: the player's).
	/// </summary>
	public static string GetBuildingLevelSkin(BuildingData building, int fraction = 0)
	{
		var fractionInfo = GetBuildingLevelFraction(building, fraction);
		return fractionInfo != null ? fractionInfo.Skin : null;
	}

	/// <summary>
	/// The icon of the building's current level for the player's fraction.
	/// </summary>
	public static string GetBuildingLevelIcon(BuildingData building, int fraction = 0)
	{
		var fractionInfo = GetBuildingLevelFraction(building, fraction);
		return fractionInfo != null ? fractionInfo.Icon : GetBuildingStoreIcon(building == null ? null : building.Building, fraction);
	}

	/// <summary>
	/// Level 0 (not built yet) shows as level 1.
	/// </summary>
	private static Level.Fraction GetBuildingLevelFraction(BuildingData building, int fraction)
	{
		if (building == null || building.Building == null)
		{
			return null;
		}
		BuildingLevel level;
		if (!building.Building.Levels.TryGetValue(System.Math.Max(1, building.Level), out level))
		{
			return null;
		}
		return GetByFraction(level.Fractions, fraction);
	}

	#endregion

	#region Building bonuses

	private static double GetLevelBonus(Building building, int level, BuildingBonusType bonusType)
	{
		BuildingLevel buildingLevel;
		double value;
		if (building != null && building.Levels.TryGetValue(level, out buildingLevel)
			&& buildingLevel.Bonuses != null && buildingLevel.Bonuses.TryGetValue(bonusType, out value))
		{
			return value;
		}
		return 0;
	}

	/// <summary>
	/// The bonus the building gives at its current level; 0 for a missing building.
	/// </summary>
	public static double GetBuildingBonus(BuildingData building, BuildingBonusType bonusType)
	{
		return building == null ? 0 : GetLevelBonus(building.Building, building.Level, bonusType);
	}

	/// <summary>
	/// The bonus of the best building of the type in the city.
	/// </summary>
	public static double GetBuildingBonus(BuildingType type, BuildingBonusType bonusType, int cityId = 0)
	{
		double best = 0;
		foreach (var building in GetBuildingsByType(type, cityId))
		{
			best = System.Math.Max(best, GetBuildingBonus(building, bonusType));
		}
		return best;
	}

	/// <summary>
	/// The bonus of the alliance city building of the type.
	/// </summary>
	public static double GetBuildingBonus(AllianceBuildingType type, BuildingBonusType bonusType)
	{
		return GetBuildingBonus(GetBuildingByType(type), bonusType);
	}

	/// <summary>
	/// The bonus summed over every building of the type in the city.
	/// </summary>
	public static float GetBuildingBonusSum(BuildingType type, BuildingBonusType bonusType, int cityId = 0)
	{
		double sum = 0;
		foreach (var building in GetBuildingsByType(type, cityId))
		{
			sum += GetBuildingBonus(building, bonusType);
		}
		return (float)sum;
	}

	/// <summary>
	/// The summed bonus of the buildings of the type in the city, as a whole number.
	/// </summary>
	public static int GetBuildingBonusType(int cityId, BuildingType type, BuildingBonusType bonusType)
	{
		return (int)System.Math.Round(GetBuildingBonusSum(type, bonusType, cityId));
	}

	/// <summary>
	/// The bonus types the building type gives at the level, and with withNextLevel also those the
	/// next level adds. A negative level gives the bonus types of every level. Null when the
	/// dictionary has no such building.
	/// </summary>
	public static List<BuildingBonusType> GetBuildingBonuses(BuildingType type, int level = -1, bool withNextLevel = false)
	{
		return GetBuildingBonuses(GetBuildingInfo(type), level, withNextLevel);
	}

	public static List<BuildingBonusType> GetBuildingBonuses(AllianceBuildingType type, int level = -1, bool withNextLevel = false)
	{
		// Without the clan power, which the bonus block lists itself for every clan building.
		List<BuildingBonusType> result = GetBuildingBonuses(GetBuildingInfo(type), level, withNextLevel);
		result?.Remove(BuildingBonusType.AllianceCityClanPower);
		return result;
	}

	private static List<BuildingBonusType> GetBuildingBonuses(Building building, int level, bool withNextLevel)
	{
		if (building == null)
		{
			return null;
		}
		var result = new List<BuildingBonusType>();
		foreach (var pair in building.Levels.OrderBy(p => p.Key))
		{
			bool wanted = level < 0 || pair.Key == level || (withNextLevel && pair.Key == level + 1);
			if (!wanted || pair.Value.Bonuses == null)
			{
				continue;
			}
			foreach (var bonus in pair.Value.Bonuses.Keys)
			{
				if (!result.Contains(bonus))
				{
					result.Add(bonus);
				}
			}
		}
		return result;
	}

	#endregion
}
