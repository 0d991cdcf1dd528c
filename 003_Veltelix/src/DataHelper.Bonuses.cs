using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;
using Data;
using DictionaryInfo;

/// <summary>
/// Bonuses of the player's heroes, counselors, armors, aces, dignities, hero skins and unit
/// improvements. Characteristic bonuses (CharacterType) come from the hero's armors and the stones
/// set in them; hero skill bonuses (HeroSkillsType) from the hero's skills; effect bonuses
/// (EffectBonusType) from every source that carries dictionary effects.
/// Without a human setup, the hero and the active counselor of the current city count.
/// </summary>
public static partial class DataHelper
{
	#region Nested types

	/// <summary>
	/// The groups bonuses are listed in, in this order.
	/// </summary>
	public enum BonusGroup
	{
		Economy,
		Battle,
		MonstrAndRuins,
		Other
	}

	/// <summary>
	/// One effect and its value, with the group it is listed in.
	/// </summary>
	public class BonusInfo
	{
		public BonusInfo(Effect effect, float value)
		{
			Effect = effect;
			Value = value;
			Group = GetBonusGroup(effect);
		}

		public Effect Effect { get; private set; }
		public float Value { get; private set; }
		public BonusGroup Group { get; private set; }

		/// <summary>
		/// Adds the other bonus's value by the effect's summation rule.
		/// </summary>
		public void MergeWith(BonusInfo other)
		{
			if (other == null)
			{
				return;
			}
			Value = (float)SummateEffectValues(Effect, other.Value, Value);
		}
	}

	/// <summary>
	/// The hero and counselor whose bonuses count; a missing one is taken from the current city.
	/// </summary>
	public struct HumanSetup
	{
		public HumanSetup(HeroData hero, CounselorData counselor)
		{
			Hero = hero;
			Counselor = counselor;
		}

		public HeroData Hero { get; private set; }
		public CounselorData Counselor { get; private set; }

		public static implicit operator HumanSetup?(CounselorData counselor)
		{
			return counselor == null ? (HumanSetup?)null : new HumanSetup(null, counselor);
		}
	}

	private static HeroData GetSetupHero(HumanSetup? setup)
	{
		return setup.HasValue && setup.Value.Hero != null ? setup.Value.Hero : User.CurrentCity.Hero;
	}

	private static CounselorData GetSetupCounselor(HumanSetup? setup)
	{
		return setup.HasValue && setup.Value.Counselor != null ? setup.Value.Counselor : User.CurrentCity.ActiveCounselor;
	}

	#endregion

	#region Rules of effects

	private static readonly string[] LoweringNameParts = { "Decr", "Reduc", "Lesser", "Cost", "Consumption", "Time" };

	/// <summary>
	/// A bonus lowers something (a time, a cost, a consumption, an enemy's stat) when its name
	/// says so; its value then counts as a gain when it lowers.
	/// </summary>
	private static bool IsLoweringName(string name)
	{
		foreach (var part in LoweringNameParts)
		{
			if (name.IndexOf(part, StringComparison.Ordinal) >= 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// "+" for hero skills that raise something, "-" for those that lower it.
	/// </summary>
	public static bool IsPositiveHeroSkillValue(HeroSkillsType type)
	{
		return !IsLoweringName(type.ToString());
	}

	public static bool IsPositiveCharacterValue(CharacterType type)
	{
		return !IsLoweringName(type.ToString());
	}

	/// <summary>
	/// How an effect's values are shown: as percents or plain numbers, and as gains or as
	/// reductions (a reduction shows with "-" when the sign is applied).
	/// </summary>
	public static ValueInfo GetValueInfoForEffectBonus(Effect effect, bool withSign = false)
	{
		bool isPositive = effect == null || !IsLoweringName(effect.BonusType.ToString());
		bool isPercent = effect != null && effect.IsPercentBonus;
		if (isPercent)
		{
			return withSign
				? (isPositive ? ValueInfo.PersentPositiveWithSign : ValueInfo.PersentNegativeWithSign)
				: (isPositive ? ValueInfo.PersentPositive : ValueInfo.PersentNegative);
		}
		return withSign
			? (isPositive ? ValueInfo.SimplePositiveWithSign : ValueInfo.SimpleNegativeWithSign)
			: (isPositive ? ValueInfo.SimplePositive : ValueInfo.SimpleNegative);
	}

	/// <summary>
	/// The value as the effect shows it; with the sign, a bonus that lowers something shows as a
	/// minus (5 off a research time reads "-5%"). With colours, a positive value (a gain for the
	/// player) is wrapped in the positive colour and a negative one in the negative colour.
	/// </summary>
	public static string FormatEffectBonusValue(Effect effect, double value, bool withSign = false, string positiveColor = null, string negativeColor = null)
	{
		string text = GetValueInfoForEffectBonus(effect, withSign).ToString(value, withSign);
		string color = value >= 0 ? positiveColor : negativeColor;
		return string.IsNullOrEmpty(color) ? text : color + text + "[-]";
	}

	public static string FormatEffectBonusValue(EffectBonus bonus, bool withSign = false, string positiveColor = null, string negativeColor = null)
	{
		return bonus == null ? string.Empty : FormatEffectBonusValue(bonus.Effect, bonus.Value, withSign, positiveColor, negativeColor);
	}

	/// <summary>
	/// Two values of one effect summed.
	/// </summary>
	public static double SummateEffectValues(Effect effect, double value, double otherValue)
	{
		return value + otherValue;
	}

	/// <summary>
	/// Whether an effect value takes part in a role's total: the monarch's (rewarding) dignity
	/// role takes gains, the courtier's (punishing) one takes losses, every other role takes all.
	/// </summary>
	public static bool IsFitToEffectRole(EffectRole role, float value)
	{
		switch (role)
		{
			case EffectRole.Monarch:
				return value > 0;
			case EffectRole.Courtier:
				return value < 0;
			default:
				return true;
		}
	}

	private static BonusGroup GetBonusGroup(Effect effect)
	{
		if (effect == null)
		{
			return BonusGroup.Other;
		}
		switch (effect.BonusType)
		{
			case EffectBonusType.PveDmgToMobModifier:
			case EffectBonusType.AttackSeries:
			case EffectBonusType.HeroAttack:
			case EffectBonusType.HeroDefense:
				return BonusGroup.MonstrAndRuins;
		}
		var battleEffect = effect as BattleEffect;
		if (battleEffect != null)
		{
			return battleEffect.LocationKind == LocationKind.Monster || battleEffect.LocationKind == LocationKind.AncientRuins
				? BonusGroup.MonstrAndRuins
				: BonusGroup.Battle;
		}
		if (effect is UnitEffect || effect is MarchEffect)
		{
			return BonusGroup.Battle;
		}
		if (effect is ResourceEffect || effect is MiningEffect)
		{
			return BonusGroup.Economy;
		}
		return BonusGroup.Other;
	}

	private static bool EffectMatches<T>(Effect effect, double value, EffectBonusType type, EffectRole role, Predicate<T> filter) where T : Effect
	{
		var typed = effect as T;
		return typed != null
			&& effect.BonusType == type
			&& (filter == null || filter(typed))
			&& IsFitToEffectRole(role, (float)value);
	}

	private static Effect GetEffect(int effectId)
	{
		Effect effect;
		return Dictionary.Effects.TryGetValue(effectId, out effect) ? effect : null;
	}

	#endregion

	#region Hero skills and armors

	/// <summary>
	/// The sum of the hero's skill values of the type (the given hero or the current city's).
	/// </summary>
	public static float GetHeroBonusValue(HeroSkillsType type, HeroData hero = null)
	{
		float sum = 0;
		foreach (var pair in GetHeroSkillsBonusListByType(type, hero))
		{
			sum += pair.Value;
		}
		return sum;
	}

	/// <summary>
	/// The hero's skills of the type with their values, by skill id.
	/// </summary>
	public static List<KeyValuePair<int, float>> GetHeroSkillsBonusListByType(HeroSkillsType type, HeroData hero = null)
	{
		var result = new List<KeyValuePair<int, float>>();
		hero = hero ?? User.CurrentCity.Hero;
		if (hero == null)
		{
			return result;
		}
		foreach (var pair in hero.Skills.OrderBy(p => p.Key))
		{
			HeroSkill skill;
			HeroLevel level;
			if (pair.Value > 0 && Dictionary.HeroSkills.TryGetValue(pair.Key, out skill) && skill.Type == type
				&& skill.Levels.TryGetValue(pair.Value, out level))
			{
				result.Add(new KeyValuePair<int, float>(pair.Key, level.Value));
			}
		}
		return result;
	}

	/// <summary>
	/// The characteristic an armor piece gives: its own boosts at its class and the boosts of the
	/// stones set in it.
	/// </summary>
	private static float GetArmorCharacteristic(ArmorData armorData, CharacterType type)
	{
		Armor armor;
		if (armorData == null || !Dictionary.Armors.TryGetValue(armorData.Id, out armor))
		{
			return 0;
		}
		float value = armor.GetBoostsValue(armorData.ClassType, type);
		foreach (var stoneData in armorData.GetStones())
		{
			var stone = stoneData == null ? null : stoneData.Stone;
			List<StoneBoost> boosts;
			if (stone == null || !stone.Boosts.TryGetValue(stoneData.ClassType, out boosts))
			{
				continue;
			}
			foreach (var boost in boosts)
			{
				if (boost.Type == type)
				{
					value += boost.Value;
				}
			}
		}
		return value;
	}

	/// <summary>
	/// Calls back with each armor piece of the current city's hero that gives the characteristic.
	/// </summary>
	public static void GetHeroArmorsWithBonus(CharacterType type, Action<Armor, float> callback)
	{
		var hero = User.CurrentCity.Hero;
		if (hero == null)
		{
			return;
		}
		foreach (var armorData in hero.Armors.List)
		{
			float value = GetArmorCharacteristic(armorData, type);
			Armor armor;
			if (value != 0 && Dictionary.Armors.TryGetValue(armorData.Id, out armor))
			{
				callback(armor, value);
			}
		}
	}

	/// <summary>
	/// The characteristic summed over the armor of the current city's hero.
	/// </summary>
	public static float GetHeroArmorBonus(CharacterType type)
	{
		float sum = 0;
		GetHeroArmorsWithBonus(type, (armor, value) => sum += value);
		return sum;
	}

	/// <summary>
	/// The effects an armor piece carries at its class, with those of its stones, by effect id.
	/// </summary>
	public static Dictionary<int, float> GetArmorEffectBonuses(ArmorData armorData)
	{
		var result = new Dictionary<int, float>();
		Armor armor;
		if (armorData == null || !Dictionary.Armors.TryGetValue(armorData.Id, out armor))
		{
			return result;
		}
		Dictionary<int, float> effects;
		if (armor.Effects.TryGetValue(armorData.ClassType, out effects))
		{
			foreach (var pair in effects)
			{
				AddEffectValue(result, pair.Key, pair.Value);
			}
		}
		foreach (var stoneData in armorData.GetStones())
		{
			var stone = stoneData == null ? null : stoneData.Stone;
			if (stone != null && stone.Effects.TryGetValue(stoneData.ClassType, out effects))
			{
				foreach (var pair in effects)
				{
					AddEffectValue(result, pair.Key, pair.Value);
				}
			}
		}
		return result;
	}

	private static void AddEffectValue(Dictionary<int, float> values, int effectId, float value)
	{
		float current;
		values[effectId] = values.TryGetValue(effectId, out current)
			? (float)SummateEffectValues(GetEffect(effectId), current, value)
			: value;
	}

	#endregion

	#region Effect sources

	/// <summary>
	/// The effects of the hero's current skin.
	/// </summary>
	private static IEnumerable<EffectBonus> GetHeroSkinEffects(HumanSetup? setup)
	{
		var hero = GetSetupHero(setup);
		HeroSkinBonuses bonuses;
		if (hero == null || !Dictionary.HeroSkinBonuses.TryGetValue(hero.SkinId, out bonuses) || bonuses.Bonuses == null)
		{
			return Enumerable.Empty<EffectBonus>();
		}
		return bonuses.Bonuses;
	}

	/// <summary>
	/// The sum of the hero skin's effect values; null when the skin gives no such effect.
	/// </summary>
	public static double? GetHeroSkinBonus<T>(EffectBonusType type, EffectRole role = EffectRole.Any, HumanSetup? setup = null, Predicate<T> filter = null) where T : Effect
	{
		double? sum = null;
		foreach (var bonus in GetHeroSkinEffects(setup))
		{
			if (EffectMatches(bonus.Effect, bonus.Value, type, role, filter))
			{
				sum = (sum ?? 0) + bonus.Value;
			}
		}
		return sum;
	}

	public static float GetHeroSkinBonusValue<T>(EffectBonusType type, EffectRole role = EffectRole.Any, HumanSetup? setup = null, Predicate<T> filter = null) where T : Effect
	{
		return (float)(GetHeroSkinBonus(type, role, setup, filter) ?? 0);
	}

	public static float GetHeroSkinBonusValue(EffectBonusType type, EffectRole role = EffectRole.Any, HumanSetup? setup = null, Predicate<Effect> filter = null)
	{
		return GetHeroSkinBonusValue<Effect>(type, role, setup, filter);
	}

	/// <summary>
	/// Calls back with each learned skill of the counselor that gives the effect.
	/// </summary>
	public static void GetCounselorSkills<T>(EffectBonusType type, EffectRole role, HumanSetup? setup, Predicate<T> filter, Action<CounselorSkill, float> callback) where T : Effect
	{
		var counselor = GetSetupCounselor(setup);
		CounselorSkillTree tree;
		if (counselor == null || !Dictionary.CounselorSkills.TryGetValue(counselor.Id, out tree))
		{
			return;
		}
		foreach (var pair in counselor.Skills.OrderBy(p => p.Key))
		{
			CounselorSkill skill;
			CounselorSkillLevel level;
			if (!tree.Skills.TryGetValue(pair.Key, out skill) || !skill.Levels.TryGetValue(pair.Value, out level))
			{
				continue;
			}
			if (EffectMatches(GetEffect(skill.EffectId), level.Value, type, role, filter))
			{
				callback(skill, level.Value);
			}
		}
	}

	/// <summary>
	/// Calls back with each passive skill the counselor's quality gives that matches.
	/// </summary>
	public static void GetCounselorPassiveSkills<T>(EffectBonusType type, EffectRole role, HumanSetup? setup, Predicate<T> filter, Action<Effect, float> callback) where T : Effect
	{
		var counselorData = GetSetupCounselor(setup);
		Counselor counselor;
		if (counselorData == null || !Dictionary.Counselors.TryGetValue(counselorData.Id, out counselor)
			|| counselor.QualityUpgrades == null || !counselor.QualityUpgrades.ContainsKey(counselorData.Quality))
		{
			return;
		}
		foreach (var pair in counselor.QualityUpgrades[counselorData.Quality].PassiveSkills)
		{
			var effect = GetEffect(pair.Value.EffectId);
			float value = (float)pair.Value.Value;
			if (EffectMatches(effect, value, type, role, filter))
			{
				callback(effect, value);
			}
		}
	}

	/// <summary>
	/// Calls back with each armor piece of the counselor whose effects (with its stones') match.
	/// </summary>
	public static void GetCounselorArmorsBonuses<T>(EffectBonusType type, EffectRole role, HumanSetup? setup, Predicate<T> filter, Action<Armor, float> callback) where T : Effect
	{
		var counselor = GetSetupCounselor(setup);
		if (counselor == null)
		{
			return;
		}
		GetArmorsBonuses(counselor.Armors.List, type, role, filter, callback);
	}

	private static void GetArmorsBonuses<T>(IEnumerable<ArmorData> armors, EffectBonusType type, EffectRole role, Predicate<T> filter, Action<Armor, float> callback) where T : Effect
	{
		foreach (var armorData in armors)
		{
			Armor armor;
			if (armorData == null || !Dictionary.Armors.TryGetValue(armorData.Id, out armor))
			{
				continue;
			}
			float sum = 0;
			bool found = false;
			foreach (var pair in GetArmorEffectBonuses(armorData))
			{
				if (EffectMatches(GetEffect(pair.Key), pair.Value, type, role, filter))
				{
					sum += pair.Value;
					found = true;
				}
			}
			if (found)
			{
				callback(armor, sum);
			}
		}
	}

	/// <summary>
	/// Calls back with each unit improvement the player learned that gives the effect, with the
	/// value of its level.
	/// </summary>
	public static void GetUnitImproveBonuses<T>(EffectBonusType type, EffectRole role, HumanSetup? setup, Predicate<T> filter, Action<UnitImprove, float> callback) where T : Effect
	{
		foreach (var data in User.UnitsImprove.Values)
		{
			foreach (var pair in data.Levels)
			{
				UnitImprove improve;
				UnitImproveLevel level;
				if (!Dictionary.UnitImproves.TryGetValue(pair.Key, out improve) || !improve.Levels.TryGetValue(pair.Value, out level))
				{
					continue;
				}
				float value = (float)level.Value;
				if (EffectMatches(GetEffect(improve.EffectId), value, type, role, filter))
				{
					callback(improve, value);
				}
			}
		}
	}

	/// <summary>
	/// Calls back with each effect of the active ace's level that matches.
	/// </summary>
	public static void GetAceActiveBonuses<T>(EffectBonusType type, EffectRole role, HumanSetup? setup, Predicate<T> filter, Action<EffectBonus> callback) where T : Effect
	{
		var aceData = GetActiveAce();
		var level = GetAceLevelInfo(aceData);
		if (level == null)
		{
			return;
		}
		foreach (var bonus in level.ActiveEffects)
		{
			if (EffectMatches(bonus.Effect, bonus.Value, type, role, filter))
			{
				callback(bonus);
			}
		}
	}

	/// <summary>
	/// Calls back with each passive effect of the ace's level that matches.
	/// </summary>
	public static void GetAcePassiveBonuses<T>(EffectBonusType type, EffectRole role, AceData aceData, Predicate<T> filter, Action<EffectBonus> callback) where T : Effect
	{
		var level = GetAceLevelInfo(aceData);
		if (level == null)
		{
			return;
		}
		foreach (var bonus in level.PassiveEffects)
		{
			if (EffectMatches(bonus.Effect, bonus.Value, type, role, filter))
			{
				callback(bonus);
			}
		}
	}

	private static AceLevel GetAceLevelInfo(AceData aceData)
	{
		Ace ace;
		AceLevel level;
		if (aceData == null || !Dictionary.Aces.TryGetValue(aceData.Id, out ace) || !ace.Levels.TryGetValue(aceData.Level, out level))
		{
			return null;
		}
		return level;
	}

	/// <summary>
	/// Calls back with each effect of the dignities the player holds that matches.
	/// </summary>
	public static void GetDignityBonuses<T>(EffectBonusType type, EffectRole role, HumanSetup? setup, Predicate<T> filter, Action<EffectDignity, EffectBonus> callback) where T : Effect
	{
		foreach (var dignityId in User.DignityIds.ToList())
		{
			EffectDignity dignity;
			if (!Dictionary.EffectDignities.TryGetValue(dignityId, out dignity) || dignity.Bonuses == null)
			{
				continue;
			}
			foreach (var bonus in dignity.Bonuses)
			{
				if (EffectMatches(bonus.Effect, bonus.Value, type, role, filter))
				{
					callback(dignity, bonus);
				}
			}
		}
	}

	#endregion

	#region Effect totals

	/// <summary>
	/// The counselor's skills, passive skills and armor.
	/// </summary>
	private static float GetCounselorBonusValue<T>(EffectBonusType type, EffectRole role, HumanSetup? setup, Predicate<T> filter) where T : Effect
	{
		float sum = 0;
		GetCounselorSkills(type, role, setup, filter, (skill, value) => sum += value);
		GetCounselorPassiveSkills(type, role, setup, filter, (effect, value) => sum += value);
		GetCounselorArmorsBonuses(type, role, setup, filter, (armor, value) => sum += value);
		return sum;
	}

	public static float GetCounselorBonusValue(EffectBonusType type, EffectRole role = EffectRole.Any, HumanSetup? setup = null, Predicate<Effect> filter = null)
	{
		return GetCounselorBonusValue<Effect>(type, role, setup, filter);
	}

	/// <summary>
	/// The active ace's active effects and the passive effects of every ace of the current city.
	/// </summary>
	public static float GetAcesBonusValue<T>(EffectBonusType type, EffectRole role = EffectRole.Any, Predicate<T> filter = null) where T : Effect
	{
		double sum = 0;
		GetAceActiveBonuses(type, role, null, filter, bonus => sum += bonus.Value);
		foreach (var aceData in User.CurrentCity.Aces.Values.ToList())
		{
			GetAcePassiveBonuses(type, role, aceData, filter, bonus => sum += bonus.Value);
		}
		return (float)sum;
	}

	public static float GetAcesBonusValue(EffectBonusType type, EffectRole role = EffectRole.Any, Predicate<Effect> filter = null)
	{
		return GetAcesBonusValue<Effect>(type, role, filter);
	}

	public static float GetDignityBonusValue<T>(EffectBonusType type, EffectRole role = EffectRole.Any, HumanSetup? setup = null, Predicate<T> filter = null) where T : Effect
	{
		double sum = 0;
		GetDignityBonuses(type, role, setup, filter, (dignity, bonus) => sum += bonus.Value);
		return (float)sum;
	}

	public static float GetDignityBonusValue(EffectBonusType type, EffectRole role = EffectRole.Any, HumanSetup? setup = null, Predicate<Effect> filter = null)
	{
		return GetDignityBonusValue<Effect>(type, role, setup, filter);
	}

	/// <summary>
	/// The effect summed over every source: hero skin, hero and counselor armor, counselor skills
	/// and passive skills, unit improvements, aces and dignities.
	/// </summary>
	public static float GetAllEffectsBonusValue<T>(EffectBonusType type, EffectRole role = EffectRole.Any, HumanSetup? setup = null, Predicate<T> filter = null) where T : Effect
	{
		float sum = GetHeroSkinBonusValue(type, role, setup, filter);
		var hero = GetSetupHero(setup);
		if (hero != null)
		{
			GetArmorsBonuses(hero.Armors.List, type, role, filter, (armor, value) => sum += value);
		}
		sum += GetCounselorBonusValue(type, role, setup, filter);
		GetUnitImproveBonuses(type, role, setup, filter, (improve, value) => sum += value);
		sum += GetAcesBonusValue(type, role, filter);
		sum += GetDignityBonusValue(type, role, setup, filter);
		return sum;
	}

	public static float GetAllEffectsBonusValue(EffectBonusType type, EffectRole role = EffectRole.Any, HumanSetup? setup = null, Predicate<Effect> filter = null)
	{
		return GetAllEffectsBonusValue<Effect>(type, role, setup, filter);
	}

	#endregion

	#region Dignities

	/// <summary>
	/// The boost the player's assigned dignity gives; 0 without a dignity.
	/// </summary>
	public static float GetDignityBonus(BoostType type)
	{
		var assigned = User.AssignedDignity;
		Dignity dignity;
		VipLevelBoostData boost;
		if (assigned == null || !Dictionary.Dignities.TryGetValue(assigned.DignityId, out dignity)
			|| dignity.Boosts == null || !dignity.Boosts.TryGetValue(type, out boost))
		{
			return 0;
		}
		return boost.BoostValue;
	}

	/// <summary>
	/// True for a dignity boost that lowers something of its holder (its name says Decrease).
	/// </summary>
	public static bool IsDignityNegative(BoostType type)
	{
		return type.ToString().IndexOf("Decrease", StringComparison.Ordinal) >= 0;
	}

	private static float GetDignityUnitBonus(EffectBonusType type, Unit unit)
	{
		if (unit == null)
		{
			return 0;
		}
		return GetDignityBonusValue<UnitEffect>(type, EffectRole.Any, null,
			e => (e.UnitType == UnitType.Undefined || e.UnitType == unit.Type) && (e.UnitTier == UnitTier.Undefined || e.UnitTier == unit.Tier));
	}

	public static float GetDignityAttackBonus(Unit unit)
	{
		return GetDignityUnitBonus(EffectBonusType.UnitAttack, unit);
	}

	public static float GetDignityDefenceBonus(Unit unit)
	{
		return GetDignityUnitBonus(EffectBonusType.UnitDefence, unit);
	}

	public static float GetDignityHealthBonus(Unit unit)
	{
		return GetDignityUnitBonus(EffectBonusType.UnitHealth, unit);
	}

	#endregion

	#region Counselors

	/// <summary>
	/// The colour tag of a counselor quality.
	/// </summary>
	public static string GetCounselorQualityColor(CounselorQuality quality)
	{
		var colors = IoCSetup.Resolve<IColorsHelper>();
		switch (quality)
		{
			case CounselorQuality.Common:
			case CounselorQuality.Simple:
			case CounselorQuality.COMMON:
				return colors.GetCounselorSimpleColor();
			case CounselorQuality.Usual:
				return colors.GetUsualColor();
			case CounselorQuality.Uncommon:
			case CounselorQuality.Unusual:
				return colors.GetUnusualColor();
			case CounselorQuality.Rare:
			case CounselorQuality.Magic:
				return colors.GetMagicColor();
			case CounselorQuality.Epic:
				return colors.GetEpicColor();
			case CounselorQuality.Legendary:
			case CounselorQuality.Unique:
				return colors.GetLegendaryColor();
			default:
				return colors.GetWhiteColor();
		}
	}

	#endregion

	#region Aces

	/// <summary>
	/// The city's ace that is active now, or null.
	/// </summary>
	public static AceData GetActiveAce(int cityId = 0)
	{
		foreach (var ace in GetCity(cityId).Aces.Values)
		{
			if (ace.IsActive)
			{
				return ace;
			}
		}
		return null;
	}

	/// <summary>
	/// The city's level of the ace; 0 when the city has not got it.
	/// </summary>
	public static int GetAceLevel(int aceId, int cityId = 0)
	{
		AceData ace;
		return GetCity(cityId).Aces.TryGetValue(aceId, out ace) ? ace.Level : 0;
	}

	/// <summary>
	/// The upgrade of the ace running in the city, or null.
	/// </summary>
	public static AceData GetAceUpgradeQueueData(int aceId, int cityId = 0)
	{
		return GetCity(cityId).AcesUpgradeQueue.Values.FirstOrDefault(ace => ace.Id == aceId);
	}

	public static AceData GetAceUpgradeQueueData(string queueKey, int cityId = 0)
	{
		if (queueKey == null)
		{
			return null;
		}
		var queue = GetCity(cityId).AcesUpgradeQueue;
		AceData ace;
		return queue.TryGetValue(queueKey, out ace) ? ace : queue.Values.FirstOrDefault(a => a.QueueKey == queueKey);
	}

	/// <summary>
	/// The upgrade of the ace running in any city, or null.
	/// </summary>
	public static AceData GetQueueAceById(int aceId)
	{
		foreach (var city in GetCities(-1))
		{
			var ace = city.AcesUpgradeQueue.Values.FirstOrDefault(a => a.Id == aceId);
			if (ace != null)
			{
				return ace;
			}
		}
		return null;
	}

	/// <summary>
	/// Sets the ace's icon and its pantheon's icon as its background.
	/// </summary>
	public static void SetAceImages(Ace ace, EZData.Property iconProperty, EZData.Property backProperty, Parameter3Handler<EZData.Property, string, bool> setImage)
	{
		if (ace == null || setImage == null)
		{
			return;
		}
		setImage(iconProperty, ace.Icon, false);
		Pantheon pantheon;
		if (Dictionary.Pantheons.TryGetValue(ace.Pantheon, out pantheon))
		{
			setImage(backProperty, pantheon.Icon, false);
		}
	}

	public static void SetAceImages(AceData aceData, EZData.Property iconProperty, EZData.Property backProperty, Parameter3Handler<EZData.Property, string, bool> setImage)
	{
		Ace ace;
		if (aceData != null && Dictionary.Aces.TryGetValue(aceData.Id, out ace))
		{
			SetAceImages(ace, iconProperty, backProperty, setImage);
		}
	}

	#endregion
}
