/*
 * Fits the hero to the shared HumanDataProvider contract by reading its state from the HeroData
 * that subclasses supply and its level and constant tables from CoreBase.Game.Dictionary. Actions
 * such as item use, armor changes, skill upgrades and monster attacks go to CoreBase.Server. Most
 * getters fall back to zero or empty text when HeroData is null, but FantomAvailable, State,
 * StateChanged and SkillsLevels assume it is set. Events either forward straight to HeroManager
 * events or, for Changed, ArmorChanged and StateChanged, go through a private event that is hooked
 * to its source only while it has subscribers. The monster and spell-power formulas add up
 * research, hero-skill, armor, boost and effect bonuses, with effects limited to heroes by
 * EffectFilter.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;

/// <summary>
/// Subclasses decide which HeroData instance is shown by overriding HeroData; every other member
/// reads through it.
/// </summary>
public abstract class HeroDataProviderBase : HumanDataProvider
{
	protected abstract HeroData HeroData { get; }
	public override int HumanType => 1;
	public override IHumanData HumanData => HeroData;
	public override string Name
	{
		get
		{
			return HeroData?.Name ?? string.Empty;
		}
	}
	public override CounselorQuality Quality => (CounselorQuality)0;
	public override string GetIcon(int fractionId = 0)
	{
		return (HeroData != null) ? DataHelper.GetHeroSkinIcon(HeroData, fractionId) : string.Empty;
	}
	public override string GetLevelIcon()
	{
		return "icon_59_hero";
	}
	public override bool FantomAvailable()
	{
		// HumanData returns HeroData, so this cast always succeeds, but HeroData must not be null.
		return (HumanData as HeroData).FantomAvailable();
	}
	public override event EmptyHandler Changed
	{
		add
		{
			// The provider attaches to HeroManager only when its first listener arrives and
			// detaches when the last one leaves. While nobody listens, HeroManager therefore holds
			// no reference to this provider.
			if (_changed == null)
			{
				CoreBase.Game.HeroManager.HeroChanged += HeroChangedHandler;
			}
			_changed += value;
		}
		remove
		{
			_changed -= value;
			if (_changed == null)
			{
				CoreBase.Game.HeroManager.HeroChanged -= HeroChangedHandler;
			}
		}
	}
	private event EmptyHandler _changed;
	private void HeroChangedHandler(int cityId)
	{
		// The city id is ignored, so every HeroChanged raises Changed. It is invoked without a
		// null check because the handler is attached only while _changed has subscribers.
		this._changed();
	}
	public override int Xp
	{
		get
		{
			// Fractional XP is rounded up, so 12.2 stored XP shows as 13.
			return (!(HeroData == null)) ? ((int)Math.Ceiling(HeroData.Xp)) : 0;
		}
	}
	public override int MaxXp
	{
		get
		{
			// This is the threshold for the next level, so it looks up Level + 1 through
			// GetXpForLevel, which gives the final threshold at the top level.
			return (!(HeroData == null)) ? GetXpForLevel(Level + 1) : 0;
		}
	}
	public override ItemType XpItemType => ItemType.HeroXp;
	public override void UseExpItem(int cityId, int itemId, int count)
	{
		CoreBase.Server.Item.UseItem(cityId, itemId, count);
	}
	public override void BuyAndUseExpItem(int cityId, int itemId, int count)
	{
		// BuyAndUseItem takes itemId before cityId, the reverse of UseItem, so the arguments are
		// swapped on purpose.
		CoreBase.Server.Item.BuyAndUseItem(itemId, cityId, count);
	}
	public override event EmptyHandler XpChanged
	{
		add
		{
			CoreBase.Game.HeroManager.HeroXpChanged += value;
		}
		remove
		{
			CoreBase.Game.HeroManager.HeroXpChanged -= value;
		}
	}
	public override int GetXpForLevel(int level)
	{
		// HeroLevels is keyed by level. A level that is not present, such as one past the top,
		// falls back to the entry keyed by the entry count; with 30 levels, level 31 returns
		// HeroLevels[30].Xp. That key must exist.
		if (CoreBase.Game.Dictionary.HeroLevels.TryGetValue(level, out var value))
		{
			return value.Xp;
		}
		return CoreBase.Game.Dictionary.HeroLevels[LevelsCount].Xp;
	}
	public override int Level
	{
		get
		{
			return (HeroData != null) ? HeroData.Level : 0;
		}
	}
	/// <summary>
	/// This is the number of entries in HeroLevels, which the base IsMaxLevel compares with Level.
	/// </summary>
	public override int LevelsCount => CoreBase.Game.Dictionary.HeroLevels.Count;
	public override string MaxLevelReachedText => Language.PalaceWarrior_Dialog.HeroReachMaxLevel;
	public override string MaxLevelReachedBottomText => string.Empty;
	public override event ParameterHandler<int> LevelChanged
	{
		add
		{
			CoreBase.Game.HeroManager.HeroLevelChanged += value;
		}
		remove
		{
			CoreBase.Game.HeroManager.HeroLevelChanged -= value;
		}
	}
	public override int SpellPower
	{
		get
		{
			return (HeroData != null) ? HeroData.SpellPower : 0;
		}
	}
	public override float ReceiveXp
	{
		get
		{
			return (HeroData != null) ? HeroData.ReceiveXp : 0f;
		}
	}
	public override int SpellPowerMax
	{
		get
		{
			return (HeroData != null) ? HeroData.SpellPowerMax : 0;
		}
	}
	public override ItemType AddSpellPowerItemType => ItemType.AddSpellPower;
	/// <summary>
	/// The constant from Commons is truncated to int by the cast.
	/// </summary>
	public override int SpellPowerCapacity => (int)CoreBase.Game.Dictionary.Commons[CommonConstants.HeroOverSpellPowerCapacity].Value;
	public override float SpellPowerRestoreTime
	{
		get
		{
			return (HeroData != null) ? HeroData.SpellPowerRestoreTime : 0f;
		}
	}
	public override void UseSpellPowerItem(int cityId, int itemId, int count)
	{
		CoreBase.Server.Item.UseItem(cityId, itemId, count);
	}
	public override void BuyAndUseSpellPowerItem(int cityId, int itemId, int count)
	{
		CoreBase.Server.Item.BuyAndUseItem(itemId, cityId, count);
	}
	public override long GetRestoreTimeFromCurrEnergy(float needPower)
	{
		long num = 0L;
		if (needPower > 0f)
		{
			// a is the total percent bonus to restore speed, summed from two research values, hero
			// skills, armor, two boosts and the skin, dignity and aces effects of bonus type 12
			// filtered to heroes.
			double a = (double)DataHelper.GetUserResearchValue(ResearchType.RestoreSpellPower) + (double)DataHelper.GetUserResearchValue(ResearchType.RestoreSpellPower2) + (double)DataHelper.GetHeroBonusValue(HeroSkillsType.RestoreSpellPower) + (double)DataHelper.GetHeroArmorBonus(CharacterType.RestoreSpellPower) + (double)DataHelper.GetBoostBonus(BoostType.RestoreSpellPower) + (double)DataHelper.GetBoostBonus(BoostType.CitySkinRestoreSpellPower) + (double)DataHelper.GetHeroSkinBonusValue<DictionaryInfo.HumanEffect>((EffectBonusType)12, (EffectRole)0, null, EffectFilter) + (double)DataHelper.GetDignityBonusValue<DictionaryInfo.HumanEffect>((EffectBonusType)12, (EffectRole)0, null, EffectFilter) + (double)DataHelper.GetAcesBonusValue<DictionaryInfo.HumanEffect>((EffectBonusType)12, (EffectRole)0, EffectFilter);
			// Restore time is needed energy divided by the base rate from Commons[HeroSpellPowerRestoreSpeed], raised by
			// the summed percent bonuses; for example 50 energy at a rate of 0.5 with a 25 percent
			// bonus gives 50 / (0.5 * 1.25) = 80.
			double b = (double)needPower / (double)(CoreBase.Game.Dictionary.Commons[CommonConstants.HeroSpellPowerRestoreSpeed].Value * (1.0 + a * 0.01));
			// Math.Round rounds halves to even, so 80.5 gives 80. A needPower of zero or less
			// skips the formula and returns 0.
			num = (long)Math.Round(b);
		}
		return num;
	}
	public override string SpellPowerIconSpriteName => "energy_hero";
	public override string SpellPowerSliderSpriteName => "progress_green_big";
	public override event EmptyHandler SpellPowerChanged
	{
		add
		{
			CoreBase.Game.HeroManager.HeroSpellPowerChanged += value;
		}
		remove
		{
			CoreBase.Game.HeroManager.HeroSpellPowerChanged -= value;
		}
	}
	public override HumanTextProvider TextProvider => HeroTextProvider.Instance;
	/// <summary>
	/// This always reads the current city's hero armors, whatever HeroData the subclass supplies.
	/// </summary>
	public override ArrayData<ArmorData> EquipArmors => CoreBase.Game.User.CurrentCity.Hero.Armors;
	/// <summary>
	/// A new array is built on each read, so callers may change it without affecting later reads.
	/// </summary>
	public override ArmorCategory[] ArmorCategories => new ArmorCategory[3]
	{
		(ArmorCategory)0,
		(ArmorCategory)1,
		(ArmorCategory)2
	};
	public override void AddArmor(int cityId, int slotId, int armorId)
	{
		// The server call takes armorId before slotId, so the order differs from this method's
		// parameters.
		CoreBase.Server.Hero.AddArmor(cityId, armorId, slotId);
	}
	public override void RemoveArmor(int cityId, int slotId)
	{
		CoreBase.Server.Hero.RemoveArmor(cityId, slotId);
	}
	public override void DestroyArmor(int cityId, int slotId)
	{
		CoreBase.Server.Craft.DestoryArmorOnHero(cityId, slotId);
	}
	public override event EmptyHandler ArmorChanged
	{
		add
		{
			if (_armorChanged == null)
			{
				CoreBase.Game.HeroManager.HeroArmorChanged += CounselorArmortChangedHandler;
			}
			_armorChanged += value;
		}
		remove
		{
			_armorChanged -= value;
			if (_armorChanged == null)
			{
				CoreBase.Game.HeroManager.HeroArmorChanged -= CounselorArmortChangedHandler;
			}
		}
	}
	private event EmptyHandler _armorChanged;
	/// <summary>
	/// The type and armor list from HeroManager are dropped; subscribers only learn that armor
	/// changed.
	/// </summary>
	private void CounselorArmortChangedHandler(int type, List<ArmorData> armors)
	{
		this._armorChanged?.Invoke();
	}
	public override bool IsAvailableArmorSlot(int slotId)
	{
		// Heroes have no locked slots, so every slot id is reported as available.
		return true;
	}
	public override int FantomId => HeroData?.FantomId ?? 0;
	public override BonusType FantomBonusType => BonusType.BoostHeroFantom;
	public override int FantomState => (HeroData != null) ? ((int)HeroData.FantomState) : 0;
	public override event EmptyHandler FantomChanged
	{
		add
		{
			CoreBase.Game.HeroManager.FantomChanged += value;
		}
		remove
		{
			CoreBase.Game.HeroManager.FantomChanged -= value;
		}
	}
	public override int State => (int)HeroData.State;
	public override event EmptyHandler StateChanged
	{
		add
		{
			if (_stateChanged == null)
			{
				// The handler is attached to the HeroData instance that is current when the first
				// listener subscribes, and detached from the instance current when the last one
				// leaves.
				HeroData.HeroStateChangeEvent += StateChangedHandler;
			}
			_stateChanged += value;
		}
		remove
		{
			_stateChanged -= value;
			if (_stateChanged == null)
			{
				HeroData.HeroStateChangeEvent -= StateChangedHandler;
			}
		}
	}
	private event EmptyHandler _stateChanged;
	private void StateChangedHandler(HeroStateType type)
	{
		// Like HeroChangedHandler, this is invoked without a null check and relies on being
		// attached only while _stateChanged has subscribers.
		this._stateChanged();
	}
	public override Dictionary<int, int> SkillsLevels => HeroData.Skills;
	public override bool TryGetDictionarySkillById(int skillId, out DictionaryInfo.IHumanSkill skill)
	{
		DictionaryInfo.HeroSkill skill2 = null;
		bool result = false;
		// With no HeroData the result is false and skill is null, even if the id exists in
		// HeroSkills.
		if (HeroData != null)
		{
			result = CoreBase.Game.Dictionary.HeroSkills.TryGetValue(skillId, out skill2);
		}
		skill = skill2;
		return result;
	}
	public override Dictionary<int, DictionaryInfo.IHumanSkill> GetDictionarySkills()
	{
		if (HeroData == null)
		{
			return new Dictionary<int, DictionaryInfo.IHumanSkill>();
		}
		Dictionary<int, DictionaryInfo.HeroSkill> heroSkills = CoreBase.Game.Dictionary.HeroSkills;
		// The skills are copied into a new dictionary typed by the interface, so callers can
		// change the result without touching the shared HeroSkills table. It is empty when
		// HeroData is null.
		Dictionary<int, DictionaryInfo.IHumanSkill> dictionary = new Dictionary<int, DictionaryInfo.IHumanSkill>();
		foreach (KeyValuePair<int, DictionaryInfo.HeroSkill> item in heroSkills)
		{
			dictionary.Add(item.Key, item.Value);
		}
		return dictionary;
	}
	public override int GetFreeSkillPointsForSkill(DictionaryInfo.IHumanSkill skill)
	{
		if (HeroData == null)
		{
			return 0;
		}
		if (skill is DictionaryInfo.HeroSkill heroSkill)
		{
			// Skills in the Monstr category draw on the hero's separate monster points; every
			// other category uses the general free points.
			switch (heroSkill.Category)
			{
			case HeroSkillCategory.Monstr:
				return HeroData.FreePointsMonster;
			default:
				return HeroData.FreePoints;
			}
		}
		// A skill that is not a hero skill, including null, has no points here.
		return 0;
	}
	public override void SendSkillUpgradeToServer(int cityId, int skillId)
	{
		CoreBase.Server.Hero.UpgradeHeroSkill(cityId, skillId);
	}
	public override HeroMonsterLastAttack MonsterLastAttack => HeroData?.HeroMonsterLastAttack;
	public override BonusType MonsterHitCompetitionBonus => BonusType.CompetitionDecreaseSpellPowerCost;
	public override ResearchType GetMonsterResearch(int level)
	{
		switch (level)
		{
		case 1:
		// Level 7 shares the level 1 research. Levels outside 1 to 7 get Undefined.
		case 7:
			return ResearchType.AttackMonstr1;
		case 2:
			return ResearchType.AttackMonstr2;
		case 3:
			return ResearchType.AttackMonstr3;
		case 4:
			return ResearchType.AttackMonstr4;
		case 5:
			return ResearchType.AttackMonstr5;
		case 6:
			return ResearchType.AttackMonstr6;
		default:
			return ResearchType.Undefined;
		}
	}
	public override float MonsterHitBonus(bool withCompetition = true)
	{
		// Sums the spell-power cost bonuses from two research values, hero skills, armor, effects
		// of bonus type 3 filtered to heroes, and the alliance city boost.
		float num = DataHelper.GetUserResearchValue(ResearchType.SpellPowerCost) + DataHelper.GetUserResearchValue(ResearchType.SpellPowerCost2) + DataHelper.GetHeroBonusValue(HeroSkillsType.ConsumptionSpellPower) + DataHelper.GetHeroArmorBonus(CharacterType.ConsumptionSpellPower) + (float)DataHelper.GetAllEffectsBonusValue<DictionaryInfo.HumanEffect>((EffectBonusType)3, (EffectRole)0, null, EffectFilter) + DataHelper.GetAllianceCityBoostValue(BoostType.AllianceCitySpellPowerCost);
		if (withCompetition)
		{
			// The competition bonus is added only when asked, so callers can show the value with
			// or without it.
			num += CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(MonsterHitCompetitionBonus);
		}
		return num;
	}
	public override int MonsterMarchTime(int cityId, Point destination, bool withCompetition = true)
	{
		// Uses the hero march speed from Commons and the HeroMonster march type, with overRange
		// fixed to false.
		return DataHelper.CalculateMarchTime(cityId, destination, CoreBase.Game.Dictionary.Commons[CommonConstants.HeroMarchSpeed].Value, MarchType, HeroData, overRange: false, withCompetition);
	}
	public override MarchType MarchType => MarchType.HeroMonster;
	public override void SendAttackMonsterCommand(Point point, bool powerAttack)
	{
		// The attack always starts from the user's current city. The fantom id is sent only when a
		// fantom is available, otherwise 0 is sent.
		CoreBase.Server.March.SendAttackMonster(CoreBase.Game.User.CurrentCityId, point, powerAttack, FantomAvailable() ? FantomId : 0);
	}

	/// <summary>
	/// Keeps only effects whose HumanType equals (HeroType)1. Every effect query in this class
	/// passes it, so counselor effects are left out.
	/// </summary>
	protected static readonly Predicate<DictionaryInfo.HumanEffect> EffectFilter = (DictionaryInfo.HumanEffect h) => h.HumanType == (HeroType)1;
}
