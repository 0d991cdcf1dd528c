using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;
using Data;
using DictionaryInfo;
using SimpleJson;
using BuildingBonusType = DictionaryInfo.BuildingBonusType;
using BuildingType = DictionaryInfo.BuildingType;

/// <summary>
/// Units and marches: the player's units and their queues, unit names and pictures, what
/// training costs, how many units and marches the player may send, how fast and how loaded, and
/// what a march shows of itself.
/// </summary>
public static partial class DataHelper
{
	#region Units

	public static UnitData GetUnitById(UnitId unitId, int cityId = 0)
	{
		UnitData unit;
		return GetCity(cityId).Units.TryGetValue(unitId, out unit) ? unit : null;
	}

	/// <summary>
	/// The city's units of the type that are away in marches and reinforcements.
	/// </summary>
	public static long GetOutOfCityUnitCount(UnitId unitId, int cityId = 0)
	{
		var city = GetCity(cityId);
		long count = 0;
		foreach (var march in city.March.Values)
		{
			count += CountUnits(march.UnitList, unitId);
		}
		foreach (var reinforce in city.ReinforceMarch.Values)
		{
			count += CountUnits(reinforce.Units, unitId);
		}
		return count;
	}

	private static long CountUnits(IEnumerable<BattleUnitData> units, UnitId unitId)
	{
		long count = 0;
		if (units == null)
		{
			return 0;
		}
		foreach (var unit in units)
		{
			if (unit != null && unit.Id == unitId)
			{
				count += unit.Total - unit.Lost;
			}
		}
		return count;
	}

	/// <summary>
	/// The city's units of the type, at home and away.
	/// </summary>
	public static long GetAllUnitsCount(UnitId unitId, int cityId = 0)
	{
		var unit = GetUnitById(unitId, cityId);
		return (unit == null ? 0 : unit.Count) + GetOutOfCityUnitCount(unitId, cityId);
	}

	/// <summary>
	/// True when the city has units fit for the march: scouts for a spy march, other troops for
	/// every other march.
	/// </summary>
	public static bool HasUnits(MarchType marchType, int cityId = 0)
	{
		foreach (var unitData in GetCity(cityId).Units.Values)
		{
			var unit = unitData.Unit;
			if (unitData.Count <= 0 || unit == null)
			{
				continue;
			}
			if ((unit.Type == UnitType.Scout) == (marchType == MarchType.Spy))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The training queue entry with the queue key.
	/// </summary>
	public static UnitData GetUnitQueueData(int cityId, string queueKey)
	{
		if (queueKey == null)
		{
			return null;
		}
		var queue = GetCity(cityId).UnitsQueue;
		UnitData unit;
		return queue.TryGetValue(queueKey, out unit) ? unit : queue.Values.FirstOrDefault(u => u.QueueKey == queueKey);
	}

	/// <summary>
	/// The training of the unit type in the city, if one runs.
	/// </summary>
	public static UnitData GetUnitQueueData(int cityId, UnitId unitId)
	{
		return GetCity(cityId).UnitsQueue.Values.FirstOrDefault(u => u.Id == unitId);
	}

	private static RecoveryData GetCityQueueEntry(Dictionary<string, RecoveryData> queue, int cityId)
	{
		int id = ResolveCityId(cityId);
		return queue.Values.FirstOrDefault(entry => entry.CityId == id);
	}

	/// <summary>
	/// The city's running recovery (hospital healing), or null.
	/// </summary>
	public static RecoveryData GetRecoveryQueueData(int cityId)
	{
		return GetCityQueueEntry(User.RecoveryQueue, cityId);
	}

	/// <summary>
	/// The city's running resurrection, or null.
	/// </summary>
	public static RecoveryData GetResurrectionQueueData(int cityId)
	{
		return GetCityQueueEntry(User.ResurrectionQueue, cityId);
	}

	/// <summary>
	/// The city's running resurrection when its key is queueKey, else its running healing, or null.
	/// </summary>
	public static RecoveryData GetHospitalQueueData(int cityId, string queueKey)
	{
		RecoveryData resurrection = GetResurrectionQueueData(cityId);
		return resurrection != null && resurrection.QueueKey == queueKey ? resurrection : GetRecoveryQueueData(cityId);
	}

	/// <summary>
	/// Units and counts as the server takes them: [{"uid": unit id, "c": count}, …], zero counts left
	/// out.
	/// </summary>
	public static JSONArray CreateUnitsJson(Dictionary<UnitId, long> units)
	{
		var array = new JSONArray();
		if (units == null)
		{
			return array;
		}
		foreach (var pair in units)
		{
			if (pair.Value <= 0)
			{
				continue;
			}
			var node = new JSONClass();
			node["uid"] = ((int)pair.Key).ToString();
			node["c"] = pair.Value.ToString();
			array.Add(node);
		}
		return array;
	}

	#endregion

	#region Unit names and pictures

	private static string GetLanguageArrayItem(JSONArray array, int index)
	{
		if (array == null || index < 0 || index >= array.Count)
		{
			return string.Empty;
		}
		var node = array[index];
		return node == null ? string.Empty : node.Value;
	}

	/// <summary>
	/// The unit's localized name. The fraction is kept by the callers; unit names do not depend on
	/// it.
	/// </summary>
	public static string GetUnitName(UnitId unitId, int fraction = 0)
	{
		return GetLanguageArrayItem(Language.Units.Name, (int)unitId);
	}

	public static string GetUnitName(Unit unit, int fraction = 0)
	{
		return unit == null ? string.Empty : GetUnitName(unit.Id, fraction);
	}

	public static string GetUnitDescription(UnitId unitId)
	{
		return GetLanguageArrayItem(Language.Units.Description_full, (int)unitId);
	}

	private static Unit.Fraction GetUnitFraction(Unit unit, int fraction)
	{
		return unit == null ? null : GetByFraction(unit.Fractions, fraction);
	}

	/// <summary>
	/// The unit's large picture for the fraction (0: the player's); its icon when it has none.
	/// </summary>
	public static string GetUnitIcon(Unit unit, int fraction = 0)
	{
		var info = GetUnitFraction(unit, fraction);
		if (info == null)
		{
			return null;
		}
		return string.IsNullOrEmpty(info.LargeIcon) ? info.Icon : info.LargeIcon;
	}

	public static string GetUnitIcon(IUnitData unitData, int fraction = 0)
	{
		Unit unit;
		return unitData != null && Dictionary.Units.TryGetValue(unitData.Id, out unit) ? GetUnitIcon(unit, fraction) : null;
	}

	/// <summary>
	/// The unit's small (round) icon for the fraction.
	/// </summary>
	public static string GetUnitRoundIcon(Unit unit, int fraction = 0)
	{
		var info = GetUnitFraction(unit, fraction);
		return info == null ? null : info.Icon;
	}

	public static string GetUnitSkin(Unit unit, int fraction = 0)
	{
		var info = GetUnitFraction(unit, fraction);
		return info == null ? null : info.Skin;
	}

	public static string GetUnitSkin(IUnitData unitData, int fraction = 0)
	{
		Unit unit;
		return unitData != null && Dictionary.Units.TryGetValue(unitData.Id, out unit) ? GetUnitSkin(unit, fraction) : null;
	}

	#endregion

	#region Training

	/// <summary>
	/// The factor on a unit's training price: 1 less the percents of the research lowering the
	/// training cost of its tier and type, of the hero's training cost skill and of training cost
	/// effects.
	/// </summary>
	public static double GetTrainCostBonus(Unit unit)
	{
		if (unit == null)
		{
			return 1;
		}
		double percent = GetHeroBonusValue(HeroSkillsType.TrainCost) + GetAllEffectsBonusValue(EffectBonusType.CostTraining);
		ResearchType research;
		if (TryGetTrainCostResearch(unit, out research))
		{
			percent += GetUserResearchValue(research);
		}
		return Math.Max(0, 1 - percent * 0.01);
	}

	/// <summary>
	/// The research named TrainTier{tier}Cost{type}, as the dictionary names them.
	/// </summary>
	private static bool TryGetTrainCostResearch(Unit unit, out ResearchType research)
	{
		string typeName = unit.Type == UnitType.Scout ? "Spy" : unit.Type.ToString();
		string tierName = unit.Tier.ToString().Replace("Tier", string.Empty);
		return Enum.TryParse("TrainTier" + tierName + "Cost" + typeName, out research);
	}

	/// <summary>
	/// The percent by which the unit improvements speed up marches of units of the tier.
	/// </summary>
	public static float GetUnitTierMarchSpeedBonus(UnitTier tier)
	{
		float sum = 0;
		GetUnitImproveBonuses<UnitEffect>(EffectBonusType.MarchSpeed, EffectRole.Any, null, e => e.UnitTier == tier, (improve, value) => sum += value);
		return sum;
	}

	#endregion

	#region Marches

	/// <summary>
	/// The bonus summed over every building of the city.
	/// </summary>
	private static double GetCityBuildingsBonus(BuildingBonusType bonusType, int cityId)
	{
		double sum = 0;
		foreach (var building in GetCity(cityId).Buildings.Values)
		{
			sum += GetBuildingBonus(building, bonusType);
		}
		return sum;
	}

	/// <summary>
	/// How many marches the city may have out at once: what its buildings allow, at least one.
	/// </summary>
	public static int GetMaxMarch(int cityId)
	{
		return Math.Max(1, (int)Math.Round(GetCityBuildingsBonus(BuildingBonusType.MarchesNumber, cityId)));
	}

	/// <summary>
	/// How many units one march of the current city may take: what its buildings allow, raised by
	/// the percents of research, boosts and effects.
	/// </summary>
	public static long GetMaxMarchUnits(MarchType marchType, bool sendHero, bool sendCounselor)
	{
		double baseCount = GetCityBuildingsBonus(BuildingBonusType.UnitsInMarch, 0);
		double percent = GetUserResearchValuesSum(ResearchType.MarchQuantity, ResearchType.MarchQuantity2)
			+ GetBoostBonuses(BoostType.MarchUnitsQuantity, BoostType.VipMarchUnitsQuantity)
			+ GetAllEffectsBonusValue(EffectBonusType.NumberOfWarriorsMarch);
		return (long)Math.Round(baseCount * (1 + percent * 0.01));
	}

	/// <summary>
	/// How many units a party may bring to the assault: the march limit, cut to the room left in
	/// the assault.
	/// </summary>
	public static long GetMaxAssaultParty(AssaultData assault, MarchType marchType, bool sendHero, bool sendCounselor)
	{
		long max = GetMaxMarchUnits(marchType, sendHero, sendCounselor);
		if (assault == null)
		{
			return max;
		}
		return Math.Max(0, Math.Min(max, assault.MaxUnits - assault.CurrentUnits));
	}

	/// <summary>
	/// The percent by which a march's load capacity grows: research, boosts, the hero's skills and
	/// armor when the hero goes, capacity effects, and the competition's bonus.
	/// </summary>
	public static double GetUnitsCapacityBonus(MarchType marchType, bool sendHero, bool sendCounselor, bool withCompetition)
	{
		double percent = GetUserResearchValue(ResearchType.MarchLoad)
			+ GetBoostBonus(BoostType.CitySkinTroopsLoad)
			+ GetAllEffectsBonusValue<MarchEffect>(EffectBonusType.MarchCapacity, EffectRole.Any, null, e => e.MarchType == marchType || e.MarchType == MarchType.Undefined);
		if (sendHero)
		{
			percent += GetHeroBonusValue(HeroSkillsType.MarchLoad) + GetHeroArmorBonus(CharacterType.MarchLoad);
		}
		if (withCompetition)
		{
			percent += CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionMarchLoad);
		}
		return percent;
	}

	/// <summary>
	/// Seconds a march of the speed (cells per minute) takes from the city to the destination,
	/// shortened by the march speed bonuses (the hero's only when the hero goes, the competition's
	/// only when asked for). Unless overRange, no march takes longer than the maximum march time.
	/// </summary>
	public static int CalculateMarchTime(int cityId, Point destination, float speed, MarchType marchType, HeroData hero = null, bool overRange = false, bool withCompetition = true, CounselorData counselor = null)
	{
		var city = GetCity(cityId);
		if (destination == null || speed <= 0)
		{
			return 0;
		}
		double distance = city.Point.DistanceTo(destination);
		double percent = GetUserResearchValuesSum(ResearchType.MarchSpeed, ResearchType.MarchSpeed2)
			+ GetBoostBonuses(BoostType.MarchSpeed, BoostType.VipMarchSpeed, BoostType.DignityMarchSpeed, BoostType.CitySkinMarchSpeed)
			- GetBoostBonus(BoostType.DignityMarchSpeedDecrease)
			+ GetAllEffectsBonusValue(EffectBonusType.MarchSpeed, EffectRole.Any, new HumanSetup(hero, counselor));
		if (hero != null)
		{
			percent += GetHeroBonusValue(HeroSkillsType.MarchSpeed, hero) + GetHeroArmorBonus(CharacterType.MarchSpeed)
				+ GetUserResearchValue(ResearchType.HeroMarchSpeed);
		}
		if (withCompetition)
		{
			percent += CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionMarchSpeed);
		}
		double seconds = distance * 60 / (speed * Math.Max(0.01, 1 + percent * 0.01));
		if (!overRange)
		{
			seconds = Math.Min(seconds, Veltelix.Framework.Constants.MaximumMarchTime);
		}
		return (int)Math.Ceiling(seconds);
	}

	/// <summary>
	/// The spell power one hit on the location's monster costs the human: the monster level's
	/// power, lowered by the human's percent of hit cost reduction.
	/// </summary>
	public static int GetHeroPowerPerHit(WorldLocationData location, HumanDataProvider human, bool withCompetition)
	{
		if (location == null || location.Data == null || human == null)
		{
			return 0;
		}
		Location info;
		LocationLevel level;
		if (!Dictionary.Location.TryGetValue(location.Data.Type, out info) || !info.Levels.TryGetValue(location.Data.Level, out level))
		{
			return 0;
		}
		double cost = level.Power * (1 - human.MonsterHitBonus(withCompetition) * 0.01);
		return Math.Max(1, (int)Math.Ceiling(cost));
	}

	public static int GetHeroPowerPerHitWithoutCompetiotionBonus(WorldLocationData location, HumanDataProvider human)
	{
		return GetHeroPowerPerHit(location, human, false);
	}

	public static MarchData GetMarchData(int cityId, string key)
	{
		if (key == null)
		{
			return null;
		}
		var marches = GetCity(cityId).March;
		MarchData march;
		return marches.TryGetValue(key, out march) ? march : marches.Values.FirstOrDefault(m => m.Key == key || m.TimerKey == key);
	}

	public static ForeignMarchData GetForeignMarchData(int cityId, string key)
	{
		if (key == null)
		{
			return null;
		}
		var marches = GetCity(cityId).ForeignMarch;
		ForeignMarchData march;
		return marches.TryGetValue(key, out march) ? march : marches.Values.FirstOrDefault(m => m.Key == key || m.TimerKey == key);
	}

	/// <summary>
	/// The city's march to the point going the direction (any direction for Undefined).
	/// </summary>
	public static MarchData GetMarchByPoint(Point point, int cityId, MarchDirection direction)
	{
		foreach (var march in GetCity(cityId).March.Values)
		{
			if (march.Location != null && march.Location.Point == point
				&& (direction == MarchDirection.Undefined || march.Direction == direction))
			{
				return march;
			}
		}
		return null;
	}

	public static bool IsIncomingAttackMarch(MarchType type)
	{
		switch (type)
		{
			case MarchType.Attack:
			case MarchType.Spy:
			case MarchType.AssaultCreatorAttack:
			case MarchType.AssaultMemberAttack:
				return true;
			default:
				return false;
		}
	}

	public static bool IsSupportMarch(MarchType type)
	{
		return type == MarchType.Reinforce || type == MarchType.Support || type == MarchType.AllianceSupport;
	}

	/// <summary>
	/// A garrison: a march standing at its destination, gathering on a field or reinforcing another player.
	/// </summary>
	public static bool IsGarrison(MarchBaseData march)
	{
		return march != null && (march.Direction == MarchDirection.Mining || IsSupportMarch(march.Type) && march.Direction == MarchDirection.Waiting);
	}

	public static int CountGarissons(int cityId)
	{
		return GetCity(cityId).March.Values.Count(IsGarrison);
	}

	/// <summary>
	/// The city's marches that keep it from moving: every march that is not a garrison.
	/// </summary>
	public static int CountMarchBlockedCityRelocation(int cityId)
	{
		return GetCity(cityId).March.Values.Count(march => !IsGarrison(march));
	}

	/// <summary>
	/// Whether the march shows the value: the player's own marches show everything; a foreign march
	/// shows a value once the target city's watchtower has reached the value's level.
	/// </summary>
	public static bool CanShowMarchValue(MarchBaseData march, int value)
	{
		if (march == null)
		{
			return false;
		}
		if (!(march is ForeignMarchData))
		{
			return true;
		}
		var watchtower = GetBuildingByType(BuildingType.Watchtower, march.CityId);
		return watchtower != null && watchtower.Level >= value;
	}

	public static bool CanShowMarchValue(MarchBaseData march, MarchValue value)
	{
		return CanShowMarchValue(march, (int)value);
	}

	#endregion

	#region Assaults

	/// <summary>
	/// True when the player has no party in the assault yet.
	/// </summary>
	public static bool CanAddUserToAssault(List<AssaultPartyData> parties)
	{
		return parties == null || !parties.Any(party => party.User != null && party.User.Id == User.Id);
	}

	/// <summary>
	/// Marks whether the user has a party in the list and whether one of them brings a hero.
	/// </summary>
	public static void GetUserInAssault(int userId, List<AssaultPartyData> parties, ref bool heroInMarch, ref bool heroInAssault)
	{
		if (parties == null)
		{
			return;
		}
		foreach (var party in parties)
		{
			if (party.User == null || party.User.Id != userId)
			{
				continue;
			}
			heroInAssault = true;
			if (party.Hero != null)
			{
				heroInMarch = true;
			}
		}
	}

	/// <summary>
	/// The same from the user's own marches heading for the assault.
	/// </summary>
	public static void GetUserInAssaultMarches(int userId, string assaultId, ref bool heroInMarch, ref bool heroInAssault)
	{
		if (userId != User.Id || assaultId == null)
		{
			return;
		}
		foreach (var city in GetCities(-1))
		{
			foreach (var march in city.March.Values)
			{
				if (!march.IsAssault || march.AssaultId != assaultId)
				{
					continue;
				}
				heroInAssault = true;
				if (march.HasHero)
				{
					heroInMarch = true;
				}
			}
		}
	}

	#endregion
}
