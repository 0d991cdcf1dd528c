/*
 * Turns game enums, ids and name strings into display text taken from the static Language class,
 * either by direct member access or by reflection over Language's field and member names. Each
 * reflective lookup finds a public static field of Language by name and then reads a method or
 * property of that field's value. GetLanguageArrayValue keeps the arrays it finds in
 * LangObjectsCache, so later calls skip reflection. Effect names live in the _effectBonusNames
 * tree, which GetEffectBonusName builds on first use through InitEffectNames. That setup also
 * hooks LanguageChanged so InitEffectNamesForce rebuilds the tree. Missing entries come back as
 * string.Empty, null, or the enum name wrapped in @ signs, depending on the method.
 */
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Data;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using DictionaryInfo;

/// <summary>
/// Every member is static. Shared state is limited to LangObjectsCache and _effectBonusNames, and
/// every other method reads Language directly on each call.
/// </summary>
public class LanguageHelper
{
	/// <summary>
	/// Finds category as a public static field of Language, then calls a public parameterless
	/// method named word on the field's value. A string return is passed through, and a JSONArray
	/// return is indexed with index and its Value taken. Any other return type, a missing field, a
	/// null field value or a missing method gives string.Empty. index matters only in the array
	/// case and goes straight to the JSONArray indexer.
	/// </summary>
	public static string GetLocalizationText(string category, string word, int index)
	{
		System.Type type = typeof (Language);
		FieldInfo fieldInfo = type.GetField(category);
		// GetField(string) matches public fields only. The IsStatic check is needed because
		// GetValue(null) below works only for static fields and would throw for an instance field.
		if (fieldInfo == null || fieldInfo.IsStatic == false) return string.Empty;

		object obj = fieldInfo.GetValue(null);
		if (obj == null) return string.Empty;

		// GetMethod matches public methods by name, and an overloaded name makes it throw
		// AmbiguousMatchException. Invoke with a null argument list means the matched method must
		// take no parameters.
		MethodInfo methodInfo = obj.GetType().GetMethod(word);
		if (methodInfo == null) return string.Empty;

		//Strings
		if (methodInfo.ReturnType == typeof(string))
			return (string) methodInfo.Invoke(obj, null);
		//Arrays
		if (methodInfo.ReturnType == typeof(JSONArray))
			return ((JSONArray)methodInfo.Invoke(obj, null))[index].Value;
		return string.Empty;
	}

	/// <summary>
	/// Uses the enum's integer value as the list position, so the enum order must line up with the
	/// RatingType list. For example, value 2 reads element 2.
	/// </summary>
	public static string GetRatingType(RatingType type)
	{
		return Language.Ranking_Dialog.RatingType[(int)type].Value;
	}

	/// <summary>
	/// Same indexing as GetRatingType but against RatingType_Zero, so both lists need an entry for
	/// every RatingType value that callers pass.
	/// </summary>
	public static string GetNoRatingType(RatingType type)
	{
		return Language.Ranking_Dialog.RatingType_Zero[(int)type].Value;
	}

	/// <summary>
	/// The period enum's integer value is the index into Periods, with no bounds check.
	/// </summary>
	public static string GetRatingPeriod(RatingPeriodType period)
	{
		return Language.Ranking_Dialog.Periods[(int)period].Value;
	}

	/// <summary>
	/// Guards the upper bound: when the enum value is at or past the list Count, the enum's
	/// ToString is returned instead. For example, with 5 entries a rule value of 5 yields the
	/// enum's name rather than a lookup.
	/// </summary>
	public static string GetCompetitionRuleType(CompetitionRuleType ruleType)
	{
		return (Language.DailyCompetitions_Dialog.TasksForCompetition.Count <= (int) ruleType)
			? ruleType.ToString()
			: (string) Language.DailyCompetitions_Dialog.TasksForCompetition[(int) ruleType];
	}
	
	/// <summary>
	/// Maps each hero skill to one of three localized lists, each read from index 1 upward.
	/// Economic skills use entries 1 to 14, military skills 1 to 31 and invader skills 1 to 6. The
	/// military indices do not follow case order, so an entry's position has to be taken from the
	/// list content, not from its place in the switch. Skills with no case return string.Empty.
	/// </summary>
	public static string GetHeroBonusTranslation(HeroSkillsType bonus)
	{
		switch (bonus)
		{
			case HeroSkillsType.BuildingCost:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[1];
			case HeroSkillsType.BuildingSpeed:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[2];
			case HeroSkillsType.ResearchCost:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[3];
			case HeroSkillsType.ResearchSpeed:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[4];
			case HeroSkillsType.CraftCost:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[5];
			case HeroSkillsType.CraftSpeed:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[6];
			case HeroSkillsType.Production:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[7];
			case HeroSkillsType.MiningAmount:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[8];
			case HeroSkillsType.BonusResourceAmount:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[9];
			case HeroSkillsType.TradeTax:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[10];
			case HeroSkillsType.PalaceMarchSize:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[11];
			case HeroSkillsType.PalaceMarchFood:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[12];
			case HeroSkillsType.PalaceMarchSpeed:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[13];
			case HeroSkillsType.PalaceMarchLimit:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroEconomicBonusList[14];
			case HeroSkillsType.OpenSlots:
				// The first eleven military skills take entries 1 to 11 in case order.
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[1];
			case HeroSkillsType.NumberOfWarriors:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[2];
			case HeroSkillsType.NumberOfWarriorsMarch:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[3];
			case HeroSkillsType.TroopHealingSpeed:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[4];
			case HeroSkillsType.InfirmaryCapacity:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[5];
			case HeroSkillsType.CostTraining:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[6];
			case HeroSkillsType.SpeedTraining:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[7];
			case HeroSkillsType.MarchSpeed:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[8];
			case HeroSkillsType.ScoutSpeed:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[9];
			case HeroSkillsType.ConvoySpeed:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[10];
			case HeroSkillsType.PalacePenalty:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[11];
			// The spirit and tier offense and protection cases use entries 19 to 30 in
			// infantry/archer pairs: offense tier 1 at 19/20, offense tier 6 at 21/22, offense
			// spirit at 23/24, protection tier 1 at 25/26, protection spirit at 27/28 and
			// protection tier 6 at 29/30.
			case HeroSkillsType.TheOffenseAgainstEnemyInfantry_Spirit:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[23];
			case HeroSkillsType.ProtectionInfantry_Spirit:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[27];
			case HeroSkillsType.OffenseInfantryTier1:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[19];
			case HeroSkillsType.OffenseInfantryTier6:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[21];
			case HeroSkillsType.ProtectionInfantryTier1:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[25];
			case HeroSkillsType.ProtectionInfantryTier6:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[29];
			case HeroSkillsType.TheOffenseAgainstEnemyArcher_Spirit:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[24];
			case HeroSkillsType.ProtectionArcher_Spirit:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[28];
			case HeroSkillsType.OffenseArcherTier1:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[20];
			case HeroSkillsType.OffenseArcherTier6:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[22];
			case HeroSkillsType.ProtectionArcherTier1:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[26];
			case HeroSkillsType.ProtectionArcherTier6:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[30];
			case HeroSkillsType.InfirmaryRunning:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[31];
			// The damage cases fill 12 to 18. Together with 1 to 11, 19 to 30 and InfirmaryRunning
			// at 31, every military index from 1 to 31 is used exactly once.
			case HeroSkillsType.DamageAllTroops:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[12];
			case HeroSkillsType.DamageInfantry:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[13];
			case HeroSkillsType.DamageArchers:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[14];
			case HeroSkillsType.DamageCavalry:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[15];
			case HeroSkillsType.DamageKillers:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[16];
			case HeroSkillsType.DamageSiegeTroops:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[17];
			case HeroSkillsType.DamageSpies:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroMilitaryBonusList[18];

			// Invader skills read a third list, and entries 1 to 6 are each used once.
			case HeroSkillsType.TroopHarvestingBooty:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[1];
			case HeroSkillsType.TroopCost:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[2];
			case HeroSkillsType.SpeedTrainingThatLord:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[3];
			case HeroSkillsType.CapacityTraining:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[4];
			case HeroSkillsType.CostStudy:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[5];
			case HeroSkillsType.ResearchSpeed_CostStudy:
				return (string)Language.ReportsMoreDetailed_Dialogs.HeroInvadersBonusList[6];
		}
		// Reached by any skill value the switch does not name, including values added to the enum
		// later.
		return string.Empty;
	}

	/// <summary>
	/// Only CapacityTraining and ResearchSpeed_CostStudy get no suffix. Every other value,
	/// including ones GetHeroBonusTranslation does not map, gets "%".
	/// </summary>
	public static string GetHeroSkillSuffix(HeroSkillsType type)
	{
		switch (type)
		{
			case HeroSkillsType.CapacityTraining:
			case HeroSkillsType.ResearchSpeed_CostStudy:
				return string.Empty;
			default:
				return "%";
		}
	}

	/// <summary>
	/// Category codes 0, 2 and 3 have labels, taken from two different screen sections. Code 1 and
	/// every other code return string.Empty.
	/// </summary>
	public static string GetLocalizedHeroSkillCategory(int category)
	{
		switch (category)
		{
			case 0: return Language.PalaceWarrior_HeroBonuses_Screen.Economic;
			case 2: return Language.PalaceWarrior_HeroBonuses_Screen.Military;
			case 3: return Language.PalaceWarrior_HeroSkills_Screen.TabInvadersSkills;
			default:
				return string.Empty;
		}
	}

	public static string GetCategoryName(ProtectionType type)
	{
		switch (type)
		{
			case ProtectionType.Helmet: return Language.Forge_Dialog.SubTab_Helmets;
			case ProtectionType.Armor: return Language.Forge_Dialog.SubTab_Armors;
			case ProtectionType.Weapon: return Language.Forge_Dialog.SubTab_Weapon;
			case ProtectionType.Boot: return Language.Forge_Dialog.SubTab_Boots;
			case ProtectionType.Glove: return Language.Forge_Dialog.SubTab_Gloves;
			default:
				return string.Format("@{0}@", type);
		}
	}

	public static string GetDescriptionByBuildingBonusType(BuildingBonusType type)
	{
		switch (type)
		{
			case BuildingBonusType.UnitsTrainingSpeedUp:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[1];
			case BuildingBonusType.NumberOfUnitsInTraining:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[2];
			case BuildingBonusType.UnitsInMarch:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[3];
			case BuildingBonusType.MarchesNumber:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[4];
			case BuildingBonusType.HospitalCapacity:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[5];
			case BuildingBonusType.MaxNumberOfReinforcements:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[6];
			case BuildingBonusType.DefenceCityBonus:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[7];
			case BuildingBonusType.IncreasedRadarRange:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_MilitaryBlock[8];
			//=====================================MARKET=
			case BuildingBonusType.MaxSizeOfResourcesHelp:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistics_ConvoysBlock[1];
			case BuildingBonusType.MarchSpeedup:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistics_ConvoysBlock[2];
			case BuildingBonusType.DecreaseOfMarketFee:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistics_ConvoysBlock[3];
			//=================================================Common
			case BuildingBonusType.CraftSpeed:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[1];
			case BuildingBonusType.ResearchSpeed:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[2];
			case BuildingBonusType.HeroXpGainBonus:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[3];
			//================================================Craft
			case BuildingBonusType.JewelryMaxQuality:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[4];
			case BuildingBonusType.JewelryGemFusingSpeed:
				return (string)Language.Stronghold_Statistics_BonusesOfBuildings_Screen.Statistic_CommonBlock[5];
			//================================================Clan city
			case BuildingBonusType.AllianceCityClanPower:
				return Language.ClanCity.ClanPower;
		}
		// Unmapped bonus types come back as the enum name wrapped in @, the same form
		// GetCategoryName uses.
		return string.Format("@{0}@", type);
	}

	/// <summary>
	/// Two item ids get dedicated ClanCity strings instead of the generic item name. Any other id
	/// indexes Items.Name directly, so the id must be a valid position in that list.
	/// </summary>
	public static string PluralizeAllianceCityItem(int itemId)
	{
		switch (itemId)
		{
			case 228:
				return Language.ClanCity.Scroll;
			case 277:
				return Language.ClanCity.CoalMarket;
			default:
				return (string) Language.Items.Name[itemId];
		}
	}

	/// <summary>
	/// The checks run in a fixed order and the first match wins: palace, boss-resource location,
	/// monster lair, special revenge location, then the generic name by type. A palace returns its
	/// own Name rather than a localized string. A location that passes the boss check is never
	/// labeled as an ordinary lair, even if IsMonsterLair is set.
	/// </summary>
	public static string GetLocationName(LocationData locationData)
	{
		if (locationData.Type == LocationType.Palace)
			return locationData.Name;
		if (DataHelper.IsBossMonsterResourceLocation(locationData))
			return Language.BossesMonster.UberInvadersLair_Navigator;
		if (locationData.IsMonsterLair)
		{
			// Lairs split by kind: the Spirit kind uses the advisor lair label, and every other
			// kind uses the invader lair label.
			if (locationData.LocationKind == LocationKind.Spirit)
				return Language.Advisor.LairInvaderAdvisor_Navigator;
			return Language.InvadersReport_Dialog.InvaderLair;
		}
		// Both list lookups index by the LocationType integer value, so each list needs an entry
		// at that position.
		if (DataHelper.IsSpecialRevengeLocation(locationData))
			return Language.KingdomsWar.LocationName[(int)locationData.Type].Value;
		return Language.Locations.Name[(int)locationData.Type].Value;
	}

	/// <summary>
	/// Cache for GetLanguageArrayValue, keyed by the "field:property" strings built there. Each
	/// entry holds the JSONArray reference read at the first successful lookup. Within this class
	/// only that method writes to it, and being public and static it is shared by all callers.
	/// </summary>
	public static readonly Dictionary<string, JSONArray> LangObjectsCache = new Dictionary<string, JSONArray>();

	/// <summary>
	/// Splits value at the first dot into category and member name: "Forge_Dialog.SubTab_Helmets"
	/// gives category "Forge_Dialog" and word "SubTab_Helmets". Without a dot the whole value
	/// becomes the category and word stays empty, which the overload turns into string.Empty. With
	/// several dots, everything after the first goes into word. value must not be null, because
	/// IndexOf is called on it.
	/// </summary>
	public static string Translate(string value)
	{
		int index = value.IndexOf('.');
		string category = value;
		string word = string.Empty;
		if (index != -1)
		{
			category = value.Substring(0, index);
			word = value.Substring(index + 1);
		}
		return Translate(category, word);
	}

	/// <summary>
	/// Follows the same reflective path as GetLocalizationText but for strings only. Null or empty
	/// parts are rejected first, and a member that does not return string gives string.Empty.
	/// </summary>
	public static string Translate(string category, string word)
	{
		if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(word))
		{
			return string.Empty;
		}
		// Runs on every lookup that passes the empty-argument check, before any Language field is
		// read. Input with an empty part returns without reaching it.
		LanguageInitializer.Init(null);
		System.Type type = typeof(Language);
		FieldInfo fieldInfo = type.GetField(category);
		if (fieldInfo == null || fieldInfo.IsStatic == false) 
		{
			return string.Empty;
		}
		// GetValue(null) reads the static field. A null value, meaning that section is not set,
		// gives string.Empty rather than an exception.
		object obj = fieldInfo.GetValue(null);
		if (obj == null) 
		{
			return string.Empty;
		}
		MethodInfo methodInfo = obj.GetType().GetMethod(word);
		// Unlike GetLocalizationText, a member returning JSONArray is not indexed here; it simply
		// yields string.Empty.
		if (methodInfo == null || methodInfo.ReturnType != typeof(string)) 
		{
			return string.Empty;
		}
		//Strings
		string result = (string)methodInfo.Invoke(obj, null);
		return result;
	}

	/// <summary>
	/// Reads a per-fraction string property by appending "_" and the fraction to the property name.
	/// For example, className "Cls", propertyName "Title" and fraction 2 read the property
	/// "Title_2" of the static field Language.Cls. Each failure logs a warning naming what was
	/// missing and returns null, not string.Empty.
	/// </summary>
	public static string GetLanguageValue(string className, string propertyName, int fraction = 0)
	{
		// A zero or negative fraction is replaced by the current user's fraction from
		// CoreBase.Game.User, so callers that omit it get the player's own variant.
		if (fraction <= 0)
		{
			fraction = CoreBase.Game.User.Fraction;
		}
		System.Type type = typeof(Language);
		// The explicit Public | Static flags exclude instance fields, which keeps the
		// GetValue(null) call below valid.
		FieldInfo fieldInfo = type.GetField(className, BindingFlags.Public | BindingFlags.Static);
		if (fieldInfo == null)
		{
			CoreBase.LogWarning("Failed to find language field: " + className);
			return null;
		}
		object fieldObj = fieldInfo.GetValue(null);
		if (fieldObj == null)
		{
			CoreBase.LogWarning("Failed to get language field: " + className);
			return null;
		}
		// The fraction suffix goes on the property, not the field, so one Language section holds
		// every fraction's variant side by side.
		propertyName += ("_" + fraction);
		// The property is looked up on the field's declared type, not on the runtime type of
		// fieldObj.
		System.Type fieldType = fieldInfo.FieldType;
		PropertyInfo propertyInfo = fieldType.GetProperty(propertyName);
		if (propertyInfo == null)
		{
			CoreBase.LogWarning("Failed to find language property: " + propertyName);
			return null;
		}
		object propertyObj = propertyInfo.GetValue(fieldObj, null);
		// The as-cast turns a non-string property value into null, which is then reported the same
		// way as a missing value.
		string result = propertyObj as string;
		if (result == null) 
		{
			CoreBase.LogWarning("Failed to get language property: " + propertyName);
			return null;
		}
		return result;
	}

	/// <summary>
	/// Reads one element of a per-fraction JSONArray. With fractionToProperty false, the fraction
	/// goes on the field name: className "Cls", propertyName "Names" and fraction 3 read
	/// Language.Cls_3.Names under cache key "Cls_3:Names". With it true, the fraction goes on the
	/// property: Language.Cls.Names_3 under key "Cls:Names_3". Found arrays are cached, so
	/// reflection runs once per key. Failed lookups are not cached, so they log a warning on every
	/// call.
	/// </summary>
	public static string GetLanguageArrayValue(string className, string propertyName, int index, int fraction = 0, bool fractionToProperty = false)
	{
		if (fraction <= 0)
		{
			fraction = CoreBase.Game.User.Fraction;
		}
		string baseClassName = className;
		if (fractionToProperty == false)
		{
			baseClassName += ("_" + fraction);
		}
		// The key is built before propertyName changes, so the fraction is appended to the key
		// separately. That way the key matches the property name used below.
		string key = baseClassName + ":" + propertyName;
		if (fractionToProperty)
		{
			key += ("_" + fraction);
		}
		JSONArray jsonArray;
		// On a cache hit all reflection and warnings are skipped and control goes straight to the
		// index check.
		if (!LangObjectsCache.TryGetValue(key, out jsonArray))
		{
			System.Type type = typeof(Language);
			FieldInfo fieldInfo = type.GetField(baseClassName, BindingFlags.Public | BindingFlags.Static);
			if (fieldInfo == null)
			{
				CoreBase.LogWarning("Failed to find language field: " + key);
				return null;
			}
			object fieldObj = fieldInfo.GetValue(null);
			if (fieldObj == null)
			{
				CoreBase.LogWarning("Failed to get language field: " + key);
				return null;
			}
			System.Type fieldType = fieldInfo.FieldType;
			// propertyName is changed only on a cache miss. On a hit the key already carries the
			// fraction and the name is not needed.
			if (fractionToProperty)
			{
				propertyName += ("_" + fraction);
			}
			PropertyInfo propertyInfo = fieldType.GetProperty(propertyName);
			if (propertyInfo == null)
			{
				CoreBase.LogWarning("Failed to find language property: " + key);
				return null;
			}
			object propertyObj = propertyInfo.GetValue(fieldObj, null);
			// A property that exists but does not hold a JSONArray gives null here, and nothing is
			// cached for it.
			jsonArray = propertyObj as JSONArray;
			if (jsonArray == null) 
			{
				CoreBase.LogWarning("Failed to get language property: " + key);
				return null;
			}
			// The array is stored before the index check, so a call with an out-of-range index
			// still caches it.
			LangObjectsCache[key] = jsonArray;
		}
		// Valid indices run from 1 to Count - 1, so a 4-element array accepts 1, 2 or 3. Index 0,
		// negative values and anything past the end return null without a warning.
		if (index <= 0 || index >= jsonArray.Count) 
			return null;
		return jsonArray[index].Value;
	}

	/// <summary>
	/// Four armor categories have separator titles, drawn from three different Language sections.
	/// Any other category gives null, not string.Empty, so callers must handle null.
	/// </summary>
	public static string GetCraftSubCategoryTitleByCategory(ArmorCategory armorCategory)
	{
		string titleText;
		switch (armorCategory)
		{
			case ArmorCategory.FromCraft:
				titleText = Language.Forge_Dialog.SeparatorPlayerItem;
				break;
			case ArmorCategory.InvadersLair:
				titleText = Language.Forge_Dialog.SeparatorInvadersItem;
				break;
			case ArmorCategory.Tournament:
				titleText = Language.ClanCity.SpecialEquipment;
				break;
			case ArmorCategory.Shaman:
				titleText = Language.Advisor.AdvisorEquipment;
				break;
			default:
				titleText = null;
				break;
		}
		return titleText;
	}

	/// <summary>
	/// {0} receives the quality color from DataHelper and {1} the localized quality name, read from
	/// AdvisorQuality by the enum's integer value. The default format appends the literal "[-]"
	/// after both. A custom format may use either argument or both.
	/// </summary>
	public static string GetColoredCounselorQualityName(CounselorQuality quality, string format = "{0}{1}[-]")
	{
		return string.Format(format, DataHelper.GetCounselorQualityColor(quality), (string)Language.Advisor.AdvisorQuality[(int)quality]);
	}

	/// <summary>
	/// Only one argument is supplied, so a format that references {1} makes string.Format throw
	/// FormatException.
	/// </summary>
	public static string GetCounselorQualityName(CounselorQuality quality, string format = "{0}")
	{
		return string.Format(format, (string)Language.Advisor.AdvisorQuality[(int)quality]);
	}

	/// <summary>
	/// Throne kingdoms take a fixed localized name before the kingdom table is consulted. Otherwise
	/// a missing id or a null entry returns the literal "Undefined", which is not localized.
	/// </summary>
	public static string GetKingdomName(int kingdomId)
	{
		if (DataHelper.IsThroneKingdom(kingdomId))
		{
			return Language.EmperorKingdom.NameKingdom;
		}
		KingdomData kingdomData;
		return CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(kingdomId, out kingdomData) && kingdomData != null ? kingdomData.Name : "Undefined";
	}

	/// <summary>
	/// Root of the effect-name tree, keyed by bonus type. A value is either a string, for entries
	/// from AddDefaultEffectName, or a nested dictionary whose depth depends on which Add method
	/// registered that bonus type. Each bonus type in InitEffectNamesForce is registered through
	/// exactly one Add method, so its Get method finds the shape it expects. The field stays null
	/// until the first InitEffectNames call.
	/// </summary>
	private static Dictionary<EffectBonusType, object> _effectBonusNames;

	/// <summary>
	/// Builds the tree only on first use. The non-null check also keeps the LanguageChanged handler
	/// from being added more than once.
	/// </summary>
	private static void InitEffectNames()
	{
		if (_effectBonusNames != null)
		{
			return;
		}
		// The handler is attached before the first build. From then on every language change
		// rebuilds the whole tree, because the Language.Effects strings are copied into it at
		// build time.
		LanguageInitializer.LanguageChanged += InitEffectNamesForce;
		InitEffectNamesForce();
	}

	private static void InitEffectNamesForce()
	{
		// A fresh dictionary replaces the old one rather than clearing it, so a rebuild drops
		// every earlier entry. The key comparer comes from EnumComparer.
		_effectBonusNames = new Dictionary<EffectBonusType, object>(EnumComparer.EffectBonusType);
		///======================================================== DEFAULT VALUES
		AddDefaultEffectName(EffectBonusType.UnitsTrainingSpeedUp, Language.Effects.SpeedStudyKnowledge);
		// Default entries store the text directly under the bonus type, so GetDefaultEffectName
		// reads them with a single key.
		AddDefaultEffectName(EffectBonusType.CostResearch, Language.Effects.ReducingCostStudyingKnowledge);
		AddDefaultEffectName(EffectBonusType.BuildingSpeed, Language.Effects.SpeedConstruction);
		AddDefaultEffectName(EffectBonusType.BuildingCost, Language.Effects.CostConstruction);
		AddDefaultEffectName(EffectBonusType.NumberOfWarriors, Language.Effects.NumberWarriorsOnslaught);
		AddDefaultEffectName(EffectBonusType.OpenSlots, Language.Effects.OpeningSlots);
		AddDefaultEffectName(EffectBonusType.TroopHealingSpeed, Language.Effects.TroopHealingSpeed);
		AddDefaultEffectName(EffectBonusType.InfirmaryCapacity, Language.Effects.InfirmaryCapacity);

		AddDefaultEffectName(EffectBonusType.SpeedTraining, Language.Effects.SpeedTraining);
		AddDefaultEffectName(EffectBonusType.CapacityTraining, Language.Effects.LimitTroopsTraining);
		AddDefaultEffectName(EffectBonusType.NumberOfWarriorsMarch, Language.Effects.NumberWarriorsMarch);

		// Production uses ResourceType.None for the all-resources text, and each of the five
		// resources gets its own entry in the same dictionary.
		AddResourceEffectName(EffectBonusType.Production, Language.Effects.ProductionAllResources, ResourceType.None);
		AddResourceEffectName(EffectBonusType.Production, Language.Effects.FoodProduction, ResourceType.Food);
		AddResourceEffectName(EffectBonusType.Production, Language.Effects.LumberProduction, ResourceType.Lumber);
		AddResourceEffectName(EffectBonusType.Production, Language.Effects.StoneProduction, ResourceType.Stone);
		AddResourceEffectName(EffectBonusType.Production, Language.Effects.IronProduction, ResourceType.Iron);
		AddResourceEffectName(EffectBonusType.Production, Language.Effects.SilverProduction, ResourceType.Silver);

		// The first mining call uses the default MiningType.All key; the next two register
		// Resources and Gold separately.
		AddMiningEffectName(EffectBonusType.MiningAmount, "@сбор ресурсов и золота@");
		AddMiningEffectName(EffectBonusType.MiningAmount, Language.Effects.ResourcesYield, MiningType.Resources);
		AddMiningEffectName(EffectBonusType.MiningAmount, Language.Effects.GoldMining, MiningType.Gold);

		// For each human bonus, HeroType.None, the default, holds the combined text, while Hero
		// and Counselor have their own entries. Several entries are inline literal strings rather
		// than Language.Effects members, so they are not refreshed by a language change.
		AddHumanEffectName(EffectBonusType.Mana, "@запас энергии героя и советника@");
		AddHumanEffectName(EffectBonusType.Mana, Language.Effects.EnergyHero, HeroType.Hero);
		AddHumanEffectName(EffectBonusType.Mana, "@запас энергии советника@", HeroType.Counselor);

		AddHumanEffectName(EffectBonusType.ManaRecovery, "@восстановление энергии героя и советника@");
		AddHumanEffectName(EffectBonusType.ManaRecovery, Language.Effects.RecoveringHeroEnergy, HeroType.Hero);
		AddHumanEffectName(EffectBonusType.ManaRecovery, Language.Effects.RestoringShamanPower, HeroType.Counselor);

		AddHumanEffectName(EffectBonusType.ManaReduction, "@расход энергии героя и советника@");
		AddHumanEffectName(EffectBonusType.ManaReduction, Language.Effects.PowerСonsumptionHero, HeroType.Hero);
		AddHumanEffectName(EffectBonusType.ManaReduction, Language.Effects.PowerСonsumptionShaman, HeroType.Counselor);

		AddHumanEffectName(EffectBonusType.Experience, "@опыт героя и советника@");
		AddHumanEffectName(EffectBonusType.Experience, Language.Effects.HeroExperience, HeroType.Hero);
		AddHumanEffectName(EffectBonusType.Experience, "@опыт советника@", HeroType.Counselor);
		
		AddHumanEffectName(EffectBonusType.AttackSeries, "@кол-во атак в серии героя и советника@");
		AddHumanEffectName(EffectBonusType.AttackSeries, "@кол-во атак в серии героя@", HeroType.Hero);
		AddHumanEffectName(EffectBonusType.AttackSeries, Language.Effects.SerialAttackShaman, HeroType.Counselor);

		AddHumanEffectName(EffectBonusType.HeroAttack, "@урон героя и советника@");
		AddHumanEffectName(EffectBonusType.HeroAttack, Language.Effects.DamageHero, HeroType.Hero);
		AddHumanEffectName(EffectBonusType.HeroAttack, Language.Effects.ShamanDamage, HeroType.Counselor);

		AddHumanEffectName(EffectBonusType.HeroDefense, "@ослабление захватчиков и духов@");
		AddHumanEffectName(EffectBonusType.HeroDefense, Language.Effects.ReducedInvaderDefense, HeroType.Hero);
		AddHumanEffectName(EffectBonusType.HeroDefense, Language.Effects.WeakenGhosts, HeroType.Counselor);

		// Unit entries are two levels deep, unit type then tier. UnitType.None with UnitTier.None
		// is the any-unit text, UnitType.None with a tier covers every type at that tier, and a
		// type with UnitTier.None covers every tier of that type. The six unit types below each
		// also get all six tiers.
		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.WarriorTrainingCost);
		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.CostTraining_Warrior1, UnitType.None, UnitTier.Tier1);
		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.CostTraining_Warrior2, UnitType.None, UnitTier.Tier2);
		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.CostTraining_Warrior3, UnitType.None, UnitTier.Tier3);
		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.CostTraining_Warrior4, UnitType.None, UnitTier.Tier4);
		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.CostTraining_Warrior5, UnitType.None, UnitTier.Tier5);
		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.CostTraining_Warrior6, UnitType.None, UnitTier.Tier6);

		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.TrainCostMeleeOneSixTier, UnitType.MeleeInfantry);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения пехоты первого тира@", UnitType.MeleeInfantry, UnitTier.Tier1);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения пехоты второго тира@", UnitType.MeleeInfantry, UnitTier.Tier2);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения пехоты третьего тира@", UnitType.MeleeInfantry, UnitTier.Tier3);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения пехоты четвертого тира@", UnitType.MeleeInfantry, UnitTier.Tier4);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения пехоты пятого тира@", UnitType.MeleeInfantry, UnitTier.Tier5);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения пехоты шестого тира@", UnitType.MeleeInfantry, UnitTier.Tier6);

		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.TrainCostRangedOneSixTier, UnitType.Ranger);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения стрелков первого тира@", UnitType.Ranger, UnitTier.Tier1);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения стрелков второго тира@", UnitType.Ranger, UnitTier.Tier2);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения стрелков третьего тира@", UnitType.Ranger, UnitTier.Tier3);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения стрелков четвертого тира@", UnitType.Ranger, UnitTier.Tier4);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения стрелков пятого тира@", UnitType.Ranger, UnitTier.Tier5);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения стрелков шестого тира@", UnitType.Ranger, UnitTier.Tier6);

		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.TrainCostCavalryOneSixTier, UnitType.Cavalry);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения кавалерии первого тира@", UnitType.Cavalry, UnitTier.Tier1);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения кавалерии второго тира@", UnitType.Cavalry, UnitTier.Tier2);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения кавалерии третьего тира@", UnitType.Cavalry, UnitTier.Tier3);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения кавалерии четвертого тира@", UnitType.Cavalry, UnitTier.Tier4);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения кавалерии пятого тира@", UnitType.Cavalry, UnitTier.Tier5);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения кавалерии шестого тира@", UnitType.Cavalry, UnitTier.Tier6);

		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.TrainCostKillerOneSixTier, UnitType.Killer);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения убийц первого тира@", UnitType.Killer, UnitTier.Tier1);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения убийц второго тира@", UnitType.Killer, UnitTier.Tier2);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения убийц третьего тира@", UnitType.Killer, UnitTier.Tier3);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения убийц четвертого тира@", UnitType.Killer, UnitTier.Tier4);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения убийц пятого тира@", UnitType.Killer, UnitTier.Tier5);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения убийц шестого тира@", UnitType.Killer, UnitTier.Tier6);

		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.TrainCostSiegeOneSixTier, UnitType.Siege);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения осадных войск первого тира@", UnitType.Siege, UnitTier.Tier1);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения осадных войск второго тира@", UnitType.Siege, UnitTier.Tier2);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения осадных войск третьего тира@", UnitType.Siege, UnitTier.Tier3);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения осадных войск четвертого тира@", UnitType.Siege, UnitTier.Tier4);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения осадных войск пятого тира@", UnitType.Siege, UnitTier.Tier5);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения осадных войск шестого тира@", UnitType.Siege, UnitTier.Tier6);

		AddUnitEffectName(EffectBonusType.CostTraining, Language.Effects.TrainCostSpyesOneSixTier, UnitType.Scout);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения шпионов первого тира@", UnitType.Scout, UnitTier.Tier1);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения шпионов второго тира@", UnitType.Scout, UnitTier.Tier2);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения шпионов третьего тира@", UnitType.Scout, UnitTier.Tier3);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения шпионов четвертого тира@", UnitType.Scout, UnitTier.Tier4);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения шпионов пятого тира@", UnitType.Scout, UnitTier.Tier5);
		AddUnitEffectName(EffectBonusType.CostTraining, "@стоимость обучения шпионов шестого тира@", UnitType.Scout, UnitTier.Tier6);

		// Battle entries pass through the full key chain of AddBattleEffectName. Most rows set
		// only unit type and tier and leave opposite unit, side, location kind, location types and
		// march types at their defaults.
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.DamageAllTroops);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.DamageInfantry, UnitType.MeleeInfantry);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Melee_Tier1, UnitType.MeleeInfantry, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Melee_Tier2, UnitType.MeleeInfantry, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Melee_Tier3, UnitType.MeleeInfantry, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Melee_Tier4, UnitType.MeleeInfantry, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Melee_Tier5, UnitType.MeleeInfantry, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Melee_Tier6, UnitType.MeleeInfantry, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.RangedOffense, UnitType.Ranger);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Ranger_Tier1, UnitType.Ranger, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Ranger_Tier2, UnitType.Ranger, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Ranger_Tier3, UnitType.Ranger, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Ranger_Tier4, UnitType.Ranger, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Ranger_Tier5, UnitType.Ranger, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Ranger_Tier6, UnitType.Ranger, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.DamageCavalry, UnitType.Cavalry);
		
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Cavalry_Tier1, UnitType.Cavalry, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Cavalry_Tier2, UnitType.Cavalry, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Cavalry_Tier3, UnitType.Cavalry, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Cavalry_Tier4, UnitType.Cavalry, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Cavalry_Tier5, UnitType.Cavalry, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Cavalry_Tier6, UnitType.Cavalry, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.KillerDamage, UnitType.Killer);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Killer_Tier1, UnitType.Killer, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Killer_Tier2, UnitType.Killer, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Killer_Tier3, UnitType.Killer, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Killer_Tier4, UnitType.Killer, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Killer_Tier5, UnitType.Killer, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Killer_Tier6, UnitType.Killer, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.DamageSiegeTroops, UnitType.Siege);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Siege_Tier1, UnitType.Siege, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Siege_Tier2, UnitType.Siege, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Siege_Tier3, UnitType.Siege, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Siege_Tier4, UnitType.Siege, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Siege_Tier5, UnitType.Siege, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Siege_Tier6, UnitType.Siege, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.DamageSpies, UnitType.Scout);

		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Scout_Tier1, UnitType.Scout, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Scout_Tier2, UnitType.Scout, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Scout_Tier3, UnitType.Scout, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Scout_Tier4, UnitType.Scout, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Scout_Tier5, UnitType.Scout, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.Offense_Scout_Tier6, UnitType.Scout, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopOffense, "@урон первого тира@", UnitType.None, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopOffense, "@урон второго тира@", UnitType.None, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopOffense, "@урон третьего тира@", UnitType.None, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopOffense, "@урон четвертого тира@", UnitType.None, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopOffense, "@урон пятого тира@", UnitType.None, UnitTier.Tier5);

		// Named arguments keep unit type and tier at None. The wonder and assault rows share the
		// side key of the plain side row and differ only in the locationTypes or marchTypes array
		// they pass.
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.DamageTroopsAttack, side: BattlePartySide.Attack);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.TroopOffenseCapturingPlacePower, side: BattlePartySide.Attack, locationTypes: DataHelper.WonderEffectLocationTypes);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.DamageTroopsDefense, side: BattlePartySide.Defense);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.TroopOffenseQuardingPlacePower, side: BattlePartySide.Defense, locationTypes: DataHelper.WonderEffectLocationTypes);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.OffenceTroopsInOnslaught, side: BattlePartySide.Attack, marchTypes: DataHelper.AssaultMarchTypes);
		// Opposite-unit rows leave side at All and are keyed only by the enemy's unit type.
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.OffenseAgainstEnemyMelee, oppositeUnitType: UnitType.MeleeInfantry);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.OffenseAgainstEnemyRanged, oppositeUnitType: UnitType.Ranger);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.OffenseAgainstEnemyCavalry, oppositeUnitType: UnitType.Cavalry);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.OffenseAgainstEnemyKillers, oppositeUnitType: UnitType.Killer);
		AddBattleEffectName(EffectBonusType.TroopOffense, Language.Effects.OffenseAgainstEnemySiege, oppositeUnitType: UnitType.Siege);
		AddBattleEffectName(EffectBonusType.TroopOffense, "@урон вражеским шпионам@", oppositeUnitType: UnitType.Scout);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.ProtectionAllTroops);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.InfantryDefence, UnitType.MeleeInfantry);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Melee_Tier1, UnitType.MeleeInfantry, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Melee_Tier2, UnitType.MeleeInfantry, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Melee_Tier3, UnitType.MeleeInfantry, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Melee_Tier4, UnitType.MeleeInfantry, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Melee_Tier5, UnitType.MeleeInfantry, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Melee_Tier6, UnitType.MeleeInfantry, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.RangedDefense, UnitType.Ranger);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Ranger_Tier1, UnitType.Ranger, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Ranger_Tier2, UnitType.Ranger, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Ranger_Tier3, UnitType.Ranger, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Ranger_Tier4, UnitType.Ranger, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Ranger_Tier5, UnitType.Ranger, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Ranger_Tier6, UnitType.Ranger, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.CavalryDefense, UnitType.Cavalry);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Cavalry_Tier1, UnitType.Cavalry, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Cavalry_Tier2, UnitType.Cavalry, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Cavalry_Tier3, UnitType.Cavalry, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Cavalry_Tier4, UnitType.Cavalry, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Cavalry_Tier5, UnitType.Cavalry, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Cavalry_Tier6, UnitType.Cavalry, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.KillerDefense, UnitType.Killer);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Killer_Tier1, UnitType.Killer, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Killer_Tier2, UnitType.Killer, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Killer_Tier3, UnitType.Killer, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Killer_Tier4, UnitType.Killer, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Killer_Tier5, UnitType.Killer, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Killer_Tier6, UnitType.Killer, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.SiegeDefense, UnitType.Siege);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Siege_Tier1, UnitType.Siege, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Siege_Tier2, UnitType.Siege, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Siege_Tier3, UnitType.Siege, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Siege_Tier4, UnitType.Siege, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Siege_Tier5, UnitType.Siege, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Siege_Tier6, UnitType.Siege, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.ScoutDefense, UnitType.Scout);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Scout_Tier1, UnitType.Scout, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Scout_Tier2, UnitType.Scout, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Scout_Tier3, UnitType.Scout, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Scout_Tier4, UnitType.Scout, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Scout_Tier5, UnitType.Scout, UnitTier.Tier5);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.Defense_Scout_Tier6, UnitType.Scout, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopDefense, "@защита первого тира@", UnitType.None, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopDefense, "@защита второго тира@", UnitType.None, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopDefense, "@защита третьего тира@", UnitType.None, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopDefense, "@защита четвертого тира@", UnitType.None, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopDefense, "@защита пятого тира@", UnitType.None, UnitTier.Tier5);

		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.ProtectionTroopsInAttack, side: BattlePartySide.Attack);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.TroopDefenseCapturingPlacePower, side: BattlePartySide.Attack, locationTypes: DataHelper.WonderEffectLocationTypes);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.DefenseTroopsDefense, side: BattlePartySide.Defense);
		AddBattleEffectName(EffectBonusType.TroopDefense, Language.Effects.TroopDefenseGuardingPlacePower, side: BattlePartySide.Defense, locationTypes: DataHelper.WonderEffectLocationTypes);
		AddBattleEffectName(EffectBonusType.TroopDefense, "@защита в штурме@", side: BattlePartySide.Attack, marchTypes: DataHelper.AssaultMarchTypes);

		// Health rows register each unit type with no tier and with Tier6, plus UnitType.None with
		// tiers 1 to 5.
		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.AllTroopHealth);

		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.MeleeHealth, UnitType.MeleeInfantry);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье пехоты шестого тира@", UnitType.MeleeInfantry, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.RangeHealth, UnitType.Ranger);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье стрелков шестого тира@", UnitType.Ranger, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.CavalryHealth, UnitType.Cavalry);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье кавалерии шестого тира@", UnitType.Cavalry, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.KillerHealth, UnitType.Killer);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье убийц шестого тира@", UnitType.Killer, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.SiegeHealth, UnitType.Siege);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье осадных войск шестого тира@", UnitType.Siege, UnitTier.Tier6);

		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.ScoutHealth, UnitType.Scout);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье шпионов шестого тира@", UnitType.Scout, UnitTier.Tier6);
		
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье первого тира@", UnitType.None, UnitTier.Tier1);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье второго тира@", UnitType.None, UnitTier.Tier2);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье третьего тира@", UnitType.None, UnitTier.Tier3);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье четвертого тира@", UnitType.None, UnitTier.Tier4);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье пятого тира@", UnitType.None, UnitTier.Tier5);

		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.TroopHealthDuringAttack, side: BattlePartySide.Attack);
		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.TroopHealthCapturingPlacePower, side: BattlePartySide.Attack, locationTypes: DataHelper.WonderEffectLocationTypes);
		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.TroopHealthDuringDefense, side: BattlePartySide.Defense);
		AddBattleEffectName(EffectBonusType.TroopHealth, Language.Effects.TroopHealthGuardingPlacePower, side: BattlePartySide.Defense, locationTypes: DataHelper.WonderEffectLocationTypes);
		AddBattleEffectName(EffectBonusType.TroopHealth, "@здоровье в штурме@", side: BattlePartySide.Attack, marchTypes: DataHelper.AssaultMarchTypes);//Штурм

		// Each enemy stat bonus registers only the all-defaults chain, one text per bonus type.
		AddBattleEffectName(EffectBonusType.EnemyTroopOffense, Language.Effects.EnemyTroopOffense);
		AddBattleEffectName(EffectBonusType.EnemyTroopDefense, Language.Effects.EnemyTroopDefense);
		AddBattleEffectName(EffectBonusType.EnemyTroopHealth, Language.Effects.EnemyTroopHealth);

		// March entries are keyed by march type under the bonus type, and MarchCapacity has Attack
		// and Convoy entries only.
		AddMarchEffectName(EffectBonusType.MarchSpeed, Language.Effects.MarchSpeed, MarchType.Attack);
		AddMarchEffectName(EffectBonusType.MarchSpeed, Language.Effects.ScoutSpeed, MarchType.ScoutMission);
		AddMarchEffectName(EffectBonusType.MarchSpeed, Language.Effects.ConvoySpeed, MarchType.Convoy);

		AddMarchEffectName(EffectBonusType.MarchCapacity, Language.Effects.WarriorCapacity, MarchType.Attack);
		AddMarchEffectName(EffectBonusType.MarchCapacity, Language.Effects.ConvoyCapacity, MarchType.Convoy);
	}

	/// <summary>
	/// Makes sure the name tree exists, then switches on effect.Type and casts the effect to its
	/// subclass to read the sub-keys its Add method used. If a branch yields null or empty, or no
	/// case matches, an error string containing the effect is logged and returned in place of a
	/// name. That fallback covers only misses reported by Helper.TryGetDic. A final-level indexer
	/// lookup on an unregistered key throws KeyNotFoundException instead.
	/// </summary>
	public static string GetEffectBonusName(Effect effect)
	{
		InitEffectNames();
		string result = string.Empty;
		switch (effect.Type)
		{
			case EffectType.Default:
				result = GetDefaultEffectName(effect.BonusType);
				break;
			case EffectType.ResourceProduction:
				// Each cast assumes the Type value matches the runtime class; for example, a
				// ResourceProduction effect that is not a ResourceEffect throws
				// InvalidCastException.
				ResourceEffect resourceEffect = (ResourceEffect)effect;
				result = GetResourceEffectName(resourceEffect.BonusType, resourceEffect.ResourceType);
				break;
			case EffectType.Mining:
				MiningEffect miningEffect = (MiningEffect)effect;
				result = GetMiningEffectName(miningEffect.BonusType, miningEffect.MiningType);
				break;
			case EffectType.UnitsTraining:
				UnitEffect unitEffect = (UnitEffect)effect;
				result = GetUnitEffectName(unitEffect.BonusType, unitEffect.UnitType, unitEffect.UnitTier);
				break;
			case EffectType.Spirit:
				HumanEffect humanEffect = (HumanEffect)effect;
				result = GetHumanEffectName(humanEffect.BonusType, humanEffect.HumanType);
				break;
			case EffectType.Battle:
				BattleEffect battleEffect = (BattleEffect)effect;
				// Battle effects pass all eight sub-keys, including the location and march arrays,
				// in the same order that AddBattleEffectName nests them.
				result = GetBattleEffectName(battleEffect.BonusType, battleEffect.UnitType, battleEffect.UnitTier, battleEffect.OppositeUnitType, battleEffect.BattlePartySide, battleEffect.LocationKind,
					battleEffect.LocationTypes, battleEffect.MarchTypes);
				break;
			case EffectType.March:
				MarchEffect marchEffect = (MarchEffect)effect;
				result = GetMarchEffectName(marchEffect.BonusType, marchEffect.MarchType);
				break;
		}
		if (!string.IsNullOrEmpty(result))
		{
			return result;
		}
		// The message embeds the effect's ToString after the fixed "@!!!Undefined Effect: "
		// prefix, so it shows up in the UI as well as in the log.
		string error = string.Format("@!!!Undefined Effect: {0}", effect);
		CoreBase.LogError(error);
		return error;
	}

	/// <summary>
	/// Assignment overwrites any earlier text for the bonus type, so a later registration wins.
	/// </summary>
	private static void AddDefaultEffectName(EffectBonusType bonusType, string text)
	{
		_effectBonusNames[bonusType] = text;
	}
	/// <summary>
	/// Precondition: the bonus type was registered with AddDefaultEffectName. The indexer throws
	/// for an unregistered type, and the cast fails when the stored value is a nested dictionary
	/// put there by another Add method.
	/// </summary>
	private static string GetDefaultEffectName(EffectBonusType bonusType)
	{
		return (string)_effectBonusNames[bonusType];
	}

	private static void AddResourceEffectName(EffectBonusType bonusType, string text, ResourceType resourceType = ResourceType.None)
	{
		// Fetches or creates the resource-keyed dictionary stored under bonusType, then sets the
		// text for one resource type. The None key holds the all-resources entry.
		Dictionary<ResourceType, object> dic = Helper.GetOrCreateDic<EffectBonusType, ResourceType>(_effectBonusNames, bonusType);
		dic[resourceType] = text;
	}
	private static string GetResourceEffectName(EffectBonusType bonusType, ResourceType resourceType)
	{
		Dictionary<ResourceType, object> resourceDic;
		// A missing bonus type gives string.Empty. Once the dictionary is found, the resource type
		// is read with the indexer, so an unregistered resource type throws rather than returning
		// empty.
		return Helper.TryGetDic<EffectBonusType, ResourceType>(_effectBonusNames, bonusType, out resourceDic) ? (string)resourceDic[resourceType] : string.Empty;
	}

	private static void AddMiningEffectName(EffectBonusType bonusType, string text, MiningType miningType = MiningType.All)
	{
		// One mining-type level under the bonus type, with All as the default key.
		Dictionary<MiningType, object> dic = Helper.GetOrCreateDic<EffectBonusType, MiningType>(_effectBonusNames, bonusType);
		dic[miningType] = text;
	}
	private static string GetMiningEffectName(EffectBonusType bonusType, MiningType miningType)
	{
		Dictionary<MiningType, object> miningDic;
		// Same pattern as the resource lookup: a missing bonus type gives empty, and a missing
		// mining type reaches the indexer.
		return Helper.TryGetDic<EffectBonusType, MiningType>(_effectBonusNames, bonusType, out miningDic) ? (string)miningDic[miningType] : string.Empty;
	}

	private static void AddHumanEffectName(EffectBonusType bonusType, string text, HeroType heroType = HeroType.None)
	{
		// One hero-type level; None, the default, stands for the combined hero and counselor text.
		Dictionary<HeroType, object> dic = Helper.GetOrCreateDic<EffectBonusType, HeroType>(_effectBonusNames, bonusType);
		dic[heroType] = text;
	}
	private static string GetHumanEffectName(EffectBonusType bonusType, HeroType heroType)
	{
		Dictionary<HeroType, object> heroDic;
		// For example, ManaRecovery with HeroType.Counselor returns the text registered by the
		// matching AddHumanEffectName row.
		return Helper.TryGetDic<EffectBonusType, HeroType>(_effectBonusNames, bonusType, out heroDic) ? (string)heroDic[heroType] : string.Empty;
	}

	private static void AddUnitEffectName(EffectBonusType bonusType, string text, UnitType unitType = UnitType.None, UnitTier unitTier = UnitTier.None)
	{
		// Creates the unit-type level, then the tier level beneath it. The defaults None/None
		// register the generic text.
		Dictionary<UnitType, object> unitDic = Helper.GetOrCreateDic<EffectBonusType, UnitType>(_effectBonusNames, bonusType);
		Dictionary<UnitTier, object> tierDic = Helper.GetOrCreateDic<UnitType, UnitTier>(unitDic, unitType);
		tierDic[unitTier] = text;
	}
	private static string GetUnitEffectName(EffectBonusType bonusType, UnitType unitType, UnitTier unitTier)
	{
		Dictionary<UnitType, object> unitDic;
		Dictionary<UnitTier, object> tierDic;
		// Walks both levels with Helper.TryGetDic, giving string.Empty on a miss at either one.
		// For example, CostTraining, Cavalry, Tier3 returns the cavalry third-tier row registered
		// above.
		return Helper.TryGetDic<EffectBonusType, UnitType>(_effectBonusNames, bonusType, out unitDic) && Helper.TryGetDic<UnitType, UnitTier>(unitDic, unitType, out tierDic) ? (string)tierDic[unitTier] : string.Empty;
	}

	/// <summary>
	/// Builds or reuses a chain of nested dictionaries keyed by bonus type, unit type, tier,
	/// opposite unit type, side and location kind. Every level is created on demand, so rows
	/// sharing a prefix share dictionaries; for example, all MeleeInfantry offense tiers share one
	/// tier dictionary. The tail of the chain is handled by the steps below and ends with the text
	/// stored under MarchType.Attack.
	/// </summary>
	private static void AddBattleEffectName(EffectBonusType bonusType, string text, UnitType unitType = UnitType.None, UnitTier unitTier = UnitTier.None, UnitType oppositeUnitType = UnitType.None,
		BattlePartySide side = BattlePartySide.All, LocationKind locationKind = LocationKind.None, LocationType[] locationTypes = null, MarchType[] marchTypes = null)
	{
		Dictionary<UnitType, object> unitDic = Helper.GetOrCreateDic<EffectBonusType, UnitType>(_effectBonusNames, bonusType);
		Dictionary<UnitTier, object> tierDic = Helper.GetOrCreateDic<UnitType, UnitTier>(unitDic, unitType);
		Dictionary<UnitType, object> oppositeUnitDic = Helper.GetOrCreateDic<UnitTier, UnitType>(tierDic, unitTier);
		Dictionary<BattlePartySide, object> sideDic = Helper.GetOrCreateDic<UnitType, BattlePartySide>(oppositeUnitDic, oppositeUnitType);
		Dictionary<LocationKind, object> locationKindDic = Helper.GetOrCreateDic<BattlePartySide, LocationKind>(sideDic, side);
		Dictionary<LocationType, object> locationTypeDic = Helper.GetOrCreateDic<LocationKind, LocationType>(locationKindDic, locationKind);
		// The reassignment means the City step below works on whatever dictionary this array
		// overload returns, rather than the one from the location-kind level.
		locationTypeDic = Helper.GetOrCreateDic<LocationType>(locationTypeDic, locationTypes);
		// LocationType.City here and MarchType.Attack below are fixed keys that no argument
		// selects.
		Dictionary<MarchType, object> marchTypeDic = Helper.GetOrCreateDic<LocationType, MarchType>(locationTypeDic, LocationType.City);
		// marchTypes goes through a second array overload before the final assignment, in the same
		// way locationTypes did above.
		marchTypeDic = Helper.GetOrCreateDic<MarchType>(marchTypeDic, marchTypes);
		marchTypeDic[MarchType.Attack] = text;
	}
	/// <summary>
	/// Reads the chain with Helper.TryGetDic at each level and stops at the first miss with
	/// string.Empty. The first six levels use the effect's own values as keys. The last two pass
	/// the locationTypes and marchTypes arrays to TryGetDic overloads, the final one typed to yield
	/// the string directly.
	/// </summary>
	private static string GetBattleEffectName(EffectBonusType bonusType, UnitType unitType, UnitTier unitTier, UnitType oppositeUnitType, BattlePartySide side, LocationKind locationKind,
		LocationType[] locationTypes, MarchType[] marchTypes)
	{
		Dictionary<UnitType, object> unitDic;
		Dictionary<UnitTier, object> tierDic;
		Dictionary<UnitType, object> oppositeUnitDic;
		Dictionary<BattlePartySide, object> sideDic;
		Dictionary<LocationKind, object> locationKindDic;
		Dictionary<LocationType, object> locationTypeDic;
		Dictionary<MarchType, object> marchTypeDic;
		string endDic;
		return Helper.TryGetDic<EffectBonusType, UnitType>(_effectBonusNames, bonusType, out unitDic) && Helper.TryGetDic<UnitType, UnitTier>(unitDic, unitType, out tierDic) && Helper.TryGetDic<UnitTier, UnitType>(tierDic, unitTier, out oppositeUnitDic) &&
			Helper.TryGetDic<UnitType, BattlePartySide>(oppositeUnitDic, oppositeUnitType, out sideDic) && Helper.TryGetDic<BattlePartySide, LocationKind>(sideDic, side, out locationKindDic) && Helper.TryGetDic<LocationKind, LocationType>(locationKindDic, locationKind, out locationTypeDic) &&
			Helper.TryGetDic<LocationType, Dictionary<MarchType, object>>(locationTypeDic, locationTypes, out marchTypeDic) && Helper.TryGetDic<MarchType, string>(marchTypeDic, marchTypes, out endDic) ? endDic : string.Empty;
	}

	private static void AddMarchEffectName(EffectBonusType bonusType, string text, MarchType marchType = MarchType.Attack)
	{
		// One march-type level under the bonus type, with Attack as the default key.
		Dictionary<MarchType, object> marchDic = Helper.GetOrCreateDic<EffectBonusType, MarchType>(_effectBonusNames, bonusType);
		marchDic[marchType] = text;
	}
	private static string GetMarchEffectName(EffectBonusType bonusType, MarchType marchType)
	{
		Dictionary<MarchType, object> marchDic;
		// A found bonus type with an unregistered march type reaches the indexer and throws; only
		// a missing bonus type returns empty.
		return Helper.TryGetDic<EffectBonusType, MarchType>(_effectBonusNames, bonusType, out marchDic) ? (string)marchDic[marchType] : string.Empty;
	}
}
