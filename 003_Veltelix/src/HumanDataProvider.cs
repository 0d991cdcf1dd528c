/*
 * Defines the contract that screens use to show and act on a hero or a counselor: experience and
 * levels, spell power, armor, fantom, state, skills and monster attacks. Subclasses supply the
 * values and the server calls, while IsMaxLevel, IsFantomBusy and IsBusy are derived here from the
 * abstract members. The static methods choose a provider from a data object, a location kind or a
 * march type. They also work out which hero or counselor owns or suits a piece of armor by
 * searching the current city's hero and counselors.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;

public abstract class HumanDataProvider : EZData.Context
{
	protected HumanDataProvider()
	{
	}
	public abstract int HumanType { get; }
	/// <summary>
	/// With LevelsCount 30, Level 30 or higher counts as maximum and Level 29 does not.
	/// </summary>
	public virtual bool IsMaxLevel => Level >= LevelsCount;
	public abstract IHumanData HumanData { get; }
	public abstract string Name { get; }
	public abstract CounselorQuality Quality { get; }
	public abstract string GetIcon(int fractionId = 0);
	public abstract string GetLevelIcon();
	public abstract bool FantomAvailable();
	public abstract event EmptyHandler Changed;
	public abstract int Xp { get; }
	public abstract float ReceiveXp { get; }
	public abstract int MaxXp { get; }
	public abstract ItemType XpItemType { get; }
	public abstract event EmptyHandler XpChanged;
	public abstract int GetXpForLevel(int level);
	public abstract void UseExpItem(int cityId, int itemId, int count);
	public abstract void BuyAndUseExpItem(int cityId, int itemId, int count);
	public abstract int Level { get; }
	public abstract int LevelsCount { get; }
	public abstract event ParameterHandler<int> LevelChanged;
	public abstract string MaxLevelReachedText { get; }
	public abstract string MaxLevelReachedBottomText { get; }
	public abstract int SpellPower { get; }
	public abstract int SpellPowerMax { get; }
	public abstract ItemType AddSpellPowerItemType { get; }
	public abstract int SpellPowerCapacity { get; }
	public abstract float SpellPowerRestoreTime { get; }
	/// <summary>
	/// The fantom counts as free only when FantomState equals 1; any other value, including the 0
	/// that providers return without data, counts as busy.
	/// </summary>
	public bool IsFantomBusy => FantomState != 1;
	/// <summary>
	/// Likewise, the human is free only when State equals 1.
	/// </summary>
	public bool IsBusy => State != 1;
	public abstract event EmptyHandler SpellPowerChanged;
	public abstract void UseSpellPowerItem(int cityId, int itemId, int count);
	public abstract void BuyAndUseSpellPowerItem(int cityId, int itemId, int count);
	public abstract long GetRestoreTimeFromCurrEnergy(float needPower);
	public abstract string SpellPowerIconSpriteName { get; }
	public abstract string SpellPowerSliderSpriteName { get; }
	public abstract HumanTextProvider TextProvider { get; }
	public abstract event EmptyHandler ArmorChanged;
	public abstract ArrayData<ArmorData> EquipArmors { get; }
	public abstract ArmorCategory[] ArmorCategories { get; }
	public abstract void AddArmor(int cityId, int slotId, int armorId);
	public abstract void RemoveArmor(int cityId, int slotId);
	public abstract void DestroyArmor(int cityId, int slotId);
	public abstract bool IsAvailableArmorSlot(int slotId);
	public abstract int FantomId { get; }
	public abstract BonusType FantomBonusType { get; }
	public abstract int FantomState { get; }
	public abstract event EmptyHandler FantomChanged;
	public abstract int State { get; }
	public abstract event EmptyHandler StateChanged;
	public abstract Dictionary<int, int> SkillsLevels { get; }
	public abstract Dictionary<int, DictionaryInfo.IHumanSkill> GetDictionarySkills();
	public abstract bool TryGetDictionarySkillById(int skillId, out DictionaryInfo.IHumanSkill skill);
	public abstract int GetFreeSkillPointsForSkill(DictionaryInfo.IHumanSkill skill);
	public abstract void SendSkillUpgradeToServer(int cityId, int skillId);
	public abstract HeroMonsterLastAttack MonsterLastAttack { get; }
	public abstract BonusType MonsterHitCompetitionBonus { get; }
	public abstract ResearchType GetMonsterResearch(int level);
	public abstract float MonsterHitBonus(bool withCompetition = true);
	public abstract int MonsterMarchTime(int cityId, Point destination, bool withCompetition = true);
	public abstract MarchType MarchType { get; }
	public abstract void SendAttackMonsterCommand(Point point, bool powerAttack);
	public static HumanDataProvider Create(IHumanData data)
	{
		HumanDataProvider result = null;
		// A HeroData gets a hero provider and a CounselorData gets a counselor provider. Any other
		// type, or null, returns null.
		if (data is HeroData data2)
		{
			result = HeroDataProvider.Create(data2);
		}
		if (data is CounselorData data3)
		{
			result = CounselorDataProvider.Create(data3);
		}
		return result;
	}
	public static HumanDataProvider Create(LocationKind locationKind)
	{
		HumanDataProvider result = null;
		switch (locationKind)
		{
		// Location kind 2 selects the active counselor singleton; every other kind falls to the
		// user's hero.
		case (LocationKind)2:
			result = ActiveCounselorDataProvider.Instance;
			break;
		default:
			result = UserHeroDataProvider.Instance;
			break;
		}
		return result;
	}
	public static HumanDataProvider Create(MarchType marchType)
	{
		HumanDataProvider result = null;
		switch (marchType)
		{
		case MarchType.HeroMonster:
			result = UserHeroDataProvider.Instance;
			break;
		// Only these two march types map to a provider; any other march type returns null.
		case (MarchType)11:
			result = ActiveCounselorDataProvider.Instance;
			break;
		}
		return result;
	}
	public static HumanDataProvider GetSuitableForArmor(DictionaryInfo.Armor armor, HumanDataProvider selectedHuman = null)
	{
		// Counselor armor keeps the caller's selection when it is a counselor provider and
		// otherwise uses the active counselor. Every other category always goes to the user's
		// hero, whatever was selected.
		switch (armor.Category)
		{
		case ArmorCategory.CounselorArmor:
			if (selectedHuman == null || !(selectedHuman is CounselorDataProviderBase))
			{
				return ActiveCounselorDataProvider.Instance;
			}
			return selectedHuman;
		default:
			return UserHeroDataProvider.Instance;
		}
	}
	public static HumanDataProvider GetSuitableForArmorData(DictionaryInfo.Armor armor, ArmorData armorData, HumanDataProvider selectedHuman = null)
	{
		// Either argument may be missing. With both null no owner can be found, and a missing
		// armor definition is looked up by armorData.Id.
		if (armor == null && armorData == null)
		{
			return null;
		}
		if (armor == null)
		{
			armor = CoreBase.Game.Dictionary.Armors[armorData.Id];
		}
		// With no concrete item there is no owner to search for, so only the category rule
		// applies.
		if (armorData == null)
		{
			return GetSuitableForArmor(armor, selectedHuman);
		}
		if (armor.Category == ArmorCategory.CounselorArmor)
		{
			// Each counselor in the current city is searched for an item with the same UniqueId. A
			// match on the active counselor returns the shared singleton; a match on any other
			// counselor returns a new provider built for that counselor.
			CounselorData activeCounselor = CoreBase.Game.User.CurrentCity.ActiveCounselor;
			foreach (KeyValuePair<int, CounselorData> counselor in CoreBase.Game.User.CurrentCity.Counselors)
			{
				CounselorData value = counselor.Value;
				List<ArmorData> list = value.Armors.List;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].UniqueId != armorData.UniqueId)
					{
						continue;
					}
					if (value == activeCounselor)
					{
						return ActiveCounselorDataProvider.Instance;
					}
					return CounselorDataProvider.Create(value);
				}
			}
			return GetSuitableForArmor(armor, selectedHuman);
		}
		// Non-counselor armor is matched by UniqueId against the hero's equipped items. When the
		// item is unequipped or not found, the category rule picks the provider instead.
		List<ArmorData> list2 = CoreBase.Game.User.CurrentCity.Hero.Armors.List;
		for (int j = 0; j < list2.Count; j++)
		{
			if (list2[j].UniqueId == armorData.UniqueId)
			{
				return UserHeroDataProvider.Instance;
			}
		}
		return GetSuitableForArmor(armor, selectedHuman);
	}
}
