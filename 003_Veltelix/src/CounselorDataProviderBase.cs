/*
 * Two counselor data providers. The abstract base reads live state from a CounselorData that a
 * subclass supplies, and static definitions from the game dictionary keyed by that data's Id. It
 * forwards item, armor, skill and monster-attack actions to the server API, and relays counselor
 * manager events filtered to its own counselor. Each relayed event subscribes to the manager when
 * its first local handler is added and unsubscribes once the last is removed. The empty provider
 * stands for a counselor known only by dictionary id: it reports zero, empty or default values,
 * its action methods do nothing, and its own code never raises its events.
 */
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;

/// <summary>
/// Most getters fall back to zero, empty or a default value when CounselorData is null. Members
/// that go through Counselor.Id (the server calls, GetXpForLevel, LevelsCount) or read
/// CounselorData directly (IsAvailableArmorSlot) need the data to be set.
/// </summary>
public abstract class CounselorDataProviderBase : HumanDataProvider
{
    protected abstract CounselorData CounselorData { get; }

    /// <summary>
    /// Looks up the static dictionary definition by the data's Id and returns null when there is no
    /// data. The indexer is used directly, so an Id missing from the dictionary is not handled
    /// here.
    /// </summary>
    protected Counselor Counselor
    {
        get
        {
            return CounselorData == null ? null : CoreBase.Game.Dictionary.Counselors[CounselorData.Id];
        }
    }

    #region HumanDataProvider

    public override int HumanType
    {
        get { return 2; }
    }

    public override IHumanData HumanData
    {
        get { return CounselorData; }
    }

    #region Info

    public override string Name
    {
        get { return CounselorData == null ? string.Empty : CounselorData.Name; }
    }

    public override Braredex.Vikings.Server.API.Counselor.CounselorQuality Quality
    {
        get { return CounselorData == null ? Braredex.Vikings.Server.API.Counselor.CounselorQuality.NotInitialized : CounselorData.Quality; }
    }

    public override string GetIcon(int fractionId = 0)
    {
        // fractionId is ignored, and the icon comes from the dictionary definition rather than
        // from the per-instance data.
        return CounselorData == null ? string.Empty : CoreBase.Game.Dictionary.Counselors[CounselorData.Id].Icon;
    }

    public override string GetLevelIcon()
    {
        return "icon_109_shaman";
    }

    public override bool FantomAvailable()
    {
        return false;
    }

    /// <summary>
    /// Holds the local subscribers; whether it is null tracks whether the manager subscription is
    /// currently held.
    /// </summary>
    private event EmptyHandler _changed;

    /// <summary>
    /// The manager raises this for any counselor, so the reference comparison with CounselorData
    /// drops events for the others. The invoke has no null check, so it relies on the handler being
    /// attached only while _changed has subscribers.
    /// </summary>
    private void CounselorChangedHandler(UpdateTypes type, CounselorData counselor)
    {
        if (counselor != CounselorData) return;

        _changed();
    }

    public override event EmptyHandler Changed
    {
        add
        {
            // The null check runs before the add, so only the first subscriber attaches the
            // manager handler and later ones see a non-null delegate.
            if (_changed == null) CoreBase.Game.CounselorManager.CounselorChanged += CounselorChangedHandler;
            _changed += value;
        }
        remove
        {
            _changed -= value;
            // Detaches from the manager only once the last subscriber is gone. Removing a delegate
            // that was never added leaves _changed unchanged.
            if (_changed == null) CoreBase.Game.CounselorManager.CounselorChanged -= CounselorChangedHandler;
        }
    }

    #endregion

    #region Experience

    public override int Xp
    {
        get { return CounselorData == null ? 0 : CounselorData.Xp; }
    }

    public override int MaxXp
    {
        // Reads the entry for the next level through GetXpForLevel, which gives the final
        // threshold at the top level.
        get { return CounselorData == null ? 0 : GetXpForLevel(Level + 1); }
    }

    public override ItemType XpItemType
    {
        get { return ItemType.CounselorXP; }
    }

    /// <summary>
    /// The final false marks plain use; BuyAndUseExpItem passes true through the same server call.
    /// Both read Counselor.Id, so they need CounselorData to be set.
    /// </summary>
    public override void UseExpItem(int cityId, int itemId, int count)
    {
        CoreBase.Server.Counselor.UseCounselorItem(cityId, Counselor.Id, itemId, count, false);
    }

    public override void BuyAndUseExpItem(int cityId, int itemId, int count)
    {
        CoreBase.Server.Counselor.UseCounselorItem(cityId, Counselor.Id, itemId, count, true);
    }

    private event EmptyHandler _xpChanged;

    /// <summary>
    /// Same filter-and-relay pattern as CounselorChangedHandler, with the same reliance on
    /// _xpChanged being non-null while attached.
    /// </summary>
    private void CounselorXpChangedHandler(CounselorData counselor)
    {
        if (counselor != CounselorData) return;

        _xpChanged();
    }

    public override event EmptyHandler XpChanged
    {
        add
        {
            if (_xpChanged == null) CoreBase.Game.CounselorManager.CounselorXpChanged += CounselorXpChangedHandler;
            _xpChanged += value;
        }
        remove
        {
            _xpChanged -= value;
            if (_xpChanged == null) CoreBase.Game.CounselorManager.CounselorXpChanged -= CounselorXpChangedHandler;
        }
    }

    /// <summary>
    /// A level missing from Levels falls back to the entry at LevelsCount, the max level for the
    /// current quality. For example, at Level 20 with LevelsCount 20 and no key 21, MaxXp returns
    /// Levels[20].Xp.
    /// </summary>
    public override int GetXpForLevel(int level)
    {
        CounselorLevel counselorLevel;

        return Counselor.Levels.TryGetValue(level, out counselorLevel) ? counselorLevel.Xp : Counselor.Levels[LevelsCount].Xp;
    }

    #endregion

    #region Level

    public override int Level
    {
        get { return CounselorData == null ? 0 : CounselorData.Level; }
    }

    public override int LevelsCount
    {
        // The cap comes from the QualityUpgrades entry for the counselor's current quality, so it
        // moves when the quality changes.
        get { return CounselorData == null ? 0 : Counselor.QualityUpgrades[CounselorData.Quality].MaxLevel; }
    }

    public override string MaxLevelReachedText
    {
        // Relies on the enum order: any quality at or above Shaman_1 gets the final-maximum text,
        // and lower qualities get the text pointing to the next initiation step.
        get { return Quality >= Braredex.Vikings.Server.API.Counselor.CounselorQuality.Shaman_1 ? Language.Advisor.YourShamanHasReachedMaximumLevel : Language.Advisor.ShamanMaximumLevelStageInitiationUpNextStepInitiation; }
    }

    public override string MaxLevelReachedBottomText
    {
        // The hint is blank at or above Shaman_1, matching the branch in MaxLevelReachedText.
        get { return Quality >= Braredex.Vikings.Server.API.Counselor.CounselorQuality.Shaman_1 ? string.Empty : Language.Advisor.RaiseLevelYouMustGoNextLevelInitiation; }
    }

    private event ParameterHandler<int> _levelChanged;

    /// <summary>
    /// Passes the new level on to local subscribers. Like the other relays, it invokes without a
    /// null check.
    /// </summary>
    private void CounselorLevelChangedHandler(CounselorData counselor, int level)
    {
        if (counselor != CounselorData) return;

        _levelChanged(level);
    }

    public override event ParameterHandler<int> LevelChanged
    {
        add
        {
            if (_levelChanged == null) CoreBase.Game.CounselorManager.CounselorLevelChanged += CounselorLevelChangedHandler;
            _levelChanged += value;
        }
        remove
        {
            _levelChanged -= value;
            if (_levelChanged == null) CoreBase.Game.CounselorManager.CounselorLevelChanged -= CounselorLevelChangedHandler;
        }
    }

    #endregion

    #region Energy

    public override int SpellPower
    {
        get { return CounselorData == null ? 0 : CounselorData.SpellPower; }
    }

    public override float ReceiveXp
    {
        get { return CounselorData == null ? 0f : CounselorData.ReceiveXp; }
    }

    public override int SpellPowerMax
    {
        get { return CounselorData == null ? 0 : CounselorData.SpellPowerMax; }
    }

    public override ItemType AddSpellPowerItemType
    {
        get { return ItemType.CounselorMotivation; }
    }

    public override int SpellPowerCapacity
    {
        // Read from a shared common constant rather than per counselor. The cast to int drops any
        // fractional part.
        get { return (int) CoreBase.Game.Dictionary.Commons[CommonConstants.CounselorSpellPowerCapacity].Value; }
    }

    public override float SpellPowerRestoreTime
    {
        get { return CounselorData == null ? 0f : CounselorData.SpellPowerRestoreTime; }
    }

    public override void UseSpellPowerItem(int cityId, int itemId, int count)
    {
        CoreBase.Server.Counselor.UseCounselorItem(cityId, Counselor.Id, itemId, count, false);
    }

    public override void BuyAndUseSpellPowerItem(int cityId, int itemId, int count)
    {
        CoreBase.Server.Counselor.UseCounselorItem(cityId, Counselor.Id, itemId, count, true);
    }

    /// <summary>
    /// Needs Counselor, so CounselorData must be set when needPower is positive. Zero or negative
    /// needPower returns 0 without touching any bonus source.
    /// </summary>
    public override long GetRestoreTimeFromCurrEnergy(float needPower)
    {
        var restoreTimeSec = 0L;
        if (needPower > 0)
        {
            // Both research bonuses add into the same percentage sum as the effect and dignity
            // bonuses below.
            var researchBonus = (DataHelper.GetUserResearchValue(ResearchType.IncreaseCounselorMagicRestoreSpeedLocal1) +
                                DataHelper.GetUserResearchValue(ResearchType.IncreaseCounselorMagicRestoreSpeedLocal2));
            // The skill effects are narrowed by EffectFilter to counselor effects, and the
            // decreased-speed dignity boost subtracts from the total. For example, research 30 +
            // effects 25 + increased 5 − decreased 10 gives 50.
            var effectsBonus = researchBonus +
                               DataHelper.GetAllEffectsBonusValue(EffectBonusType.EnergyRestorationSpeedModifier, EffectRole.Skill, filter: EffectFilter) +
                               DataHelper.GetDignityBonus(BoostType.IncreasedAdvisorMagicRestorationSpeed) -
                               DataHelper.GetDignityBonus(BoostType.DecreasedAdvisorMagicRestorationSpeed);
            // 0.01d turns the percentage into a fraction and makes the whole expression double.
            // With needPower 120, restore speed 2 and bonus 50: 120 / (2 × 1.5) = 40.
            var time = needPower / (Counselor.SpellPowerRestoreSpeed * (1 + effectsBonus * 0.01d));
            // Math.Round without a mode rounds a midpoint to the even neighbour, so 40.5 becomes
            // 40 and 41.5 becomes 42.
            restoreTimeSec = (long) System.Math.Round(time);
        }

        return restoreTimeSec;
    }

    public override string SpellPowerIconSpriteName
    {
        get { return "energy_counselor"; }
    }

    public override string SpellPowerSliderSpriteName
    {
        get { return "progress_violette_big"; }
    }

    private event EmptyHandler _spellPowerChanged;

    private void CounselorSpellPowerChangedHandler(CounselorData counselor)
    {
        if (counselor != CounselorData) return;

        _spellPowerChanged();
    }

    public override event EmptyHandler SpellPowerChanged
    {
        add
        {
            if (_spellPowerChanged == null) CoreBase.Game.CounselorManager.CounselorSpellPowerChanged += CounselorSpellPowerChangedHandler;
            _spellPowerChanged += value;
        }
        remove
        {
            _spellPowerChanged -= value;
            if (_spellPowerChanged == null) CoreBase.Game.CounselorManager.CounselorSpellPowerChanged -= CounselorSpellPowerChangedHandler;
        }
    }

    #endregion

    public override HumanTextProvider TextProvider
    {
        get { return CounselorTextProvider.Instance; }
    }

    #region Armors

    public override ArrayData<ArmorData> EquipArmors
    {
        // Without data, a new empty ArrayData is built on every call, so a caller holding it will
        // not see later equips.
        get { return CounselorData == null ? new ArrayData<ArmorData>() : CounselorData.Armors; }
    }

    public override ArmorCategory[] ArmorCategories
    {
        // Builds a fresh one-element array on every read.
        get { return new[] {ArmorCategory.CounselorArmor}; }
    }

    private event EmptyHandler _armorChanged;

    private void CounselorArmortChangedHandler(CounselorData counselor)
    {
        if (counselor != CounselorData) return;

        // Unlike the other relays, this one checks for subscribers before invoking.
        if (_armorChanged != null) _armorChanged();
    }

    public override event EmptyHandler ArmorChanged
    {
        add
        {
            if (_armorChanged == null) CoreBase.Game.CounselorManager.CounselorArmorChanged += CounselorArmortChangedHandler;
            _armorChanged += value;
        }
        remove
        {
            _armorChanged -= value;
            if (_armorChanged == null) CoreBase.Game.CounselorManager.CounselorArmorChanged -= CounselorArmortChangedHandler;
        }
    }

    public override void AddArmor(int cityId, int slotId, int armorId)
    {
        // The server call takes armorId before slotId, the reverse of this method's parameter
        // order.
        CoreBase.Server.Counselor.AddArmor(cityId, Counselor.Id, armorId, slotId);
    }

    public override void RemoveArmor(int cityId, int slotId)
    {
        CoreBase.Server.Counselor.RemoveArmor(cityId, Counselor.Id, slotId);
    }

    public override void DestroyArmor(int cityId, int slotId)
    {
        // Destroying goes through the craft API, which takes slotId before the counselor id.
        CoreBase.Server.Craft.DestroyArmorOnCounselor(cityId, slotId, Counselor.Id);
    }

    public override bool IsAvailableArmorSlot(int slotId)
    {
        // Dereferences CounselorData with no null check, unlike most members here.
        return CounselorData.OpenedSlots.Contains(slotId);
    }

    #endregion

    #region Fantoms

    public override int FantomId
    {
        get { return 0; }
    }

    public override BonusType FantomBonusType
    {
        get { return BonusType.NotDefined; }
    }

    public override int FantomState
    {
        get { return 0; }
    }

    /// <summary>
    /// Both accessors are empty, so subscriptions are discarded and the event can never fire.
    /// </summary>
    public override event EmptyHandler FantomChanged
    {
        add { }
        remove { }
    }

    #endregion

    #region State

    public override int State
    {
        // Only when this counselor is the current city's active counselor does it report the
        // city's active counselor state as an int; any other counselor gets 1.
        get { return CoreBase.Game.User.CurrentCity.ActiveCounselor == CounselorData ? (int) CoreBase.Game.User.CurrentCity.ActiveCounselorState : 1; }
    }

    private event EmptyHandler _stateChanged;

    /// <summary>
    /// The state type argument is ignored. The filter checks whether this counselor is the active
    /// one, and listeners are expected to read State for the new value.
    /// </summary>
    private void StateChangedHandler(Braredex.Vikings.Server.API.Counselor.CounselorStateType type)
    {
        if (CoreBase.Game.User.CurrentCity.ActiveCounselor != CounselorData) return;
        _stateChanged();
    }

    public override event EmptyHandler StateChanged
    {
        add
        {
            if (_stateChanged == null) CoreBase.Game.CounselorManager.ActiveCounselorStateChanged += StateChangedHandler;
            _stateChanged += value;
        }
        remove
        {
            _stateChanged -= value;
            if (_stateChanged == null) CoreBase.Game.CounselorManager.ActiveCounselorStateChanged -= StateChangedHandler;
        }
    }

    #endregion

    #region Skills

    public override Dictionary<int, int> SkillsLevels
    {
        // Without data, a new empty dictionary is returned on each call.
        get { return CounselorData == null ? new Dictionary<int, int>() : CounselorData.Skills; }
    }

    /// <summary>
    /// Returns false with a null skill when there is no data. Otherwise it looks up the
    /// CounselorSkills entry keyed by the counselor's Id, and the CounselorSkill found is handed
    /// out as IHumanSkill.
    /// </summary>
    public override bool TryGetDictionarySkillById(int skillId, out IHumanSkill skill)
    {
        CounselorSkill counselorSkill = null;
        var result = false;

        if (CounselorData != null)
        {
            result = CoreBase.Game.Dictionary.CounselorSkills[CounselorData.Id].Skills.TryGetValue(skillId, out counselorSkill);
        }

        skill = counselorSkill;
        return result;
    }

    public override Dictionary<int, IHumanSkill> GetDictionarySkills()
    {
        if (CounselorData == null) return new Dictionary<int, IHumanSkill>();

        // The entries are copied because Dictionary<int, CounselorSkill> cannot be converted to
        // Dictionary<int, IHumanSkill>, since generic dictionaries are invariant. Callers can
        // change the copy without touching the dictionary.
        var origSkills = CoreBase.Game.Dictionary.CounselorSkills[CounselorData.Id].Skills;
        var retVal = new Dictionary<int, IHumanSkill>();
        foreach (var origSkill in origSkills)
        {
            retVal.Add(origSkill.Key, origSkill.Value);
        }

        return retVal;
    }

    /// <summary>
    /// The skill argument is ignored; every skill sees the same pool of points from the data.
    /// </summary>
    public override int GetFreeSkillPointsForSkill(IHumanSkill skill)
    {
        return CounselorData == null ? 0 : CounselorData.SkillPoints;
    }

    public override void SendSkillUpgradeToServer(int cityId, int skillId)
    {
        if (CounselorData == null) return;

        CoreBase.Server.Counselor.UpgradeCounselorSkill(cityId, CounselorData.Id, skillId);
    }

    #endregion

    #region Monster

    public override HeroMonsterLastAttack MonsterLastAttack
    {
        get { return CounselorData == null ? null : CounselorData.MonsterLastAttack; }
    }

    public override BonusType MonsterHitCompetitionBonus
    {
        get { return BonusType.NotDefined; }
    }

    public override ResearchType GetMonsterResearch(int level)
    {
        switch (level)
        {
            // Level 7 shares the level-1 research with level 1. Levels 2 to 6 map to their own
            // research, and any other level gives NotDefined.
            case 1:
            case 7:
                return ResearchType.CounselorAttackMonsterLvl1;
            case 2:
                return ResearchType.CounselorAttackMonsterLvl2;
            case 3:
                return ResearchType.CounselorAttackMonsterLvl3;
            case 4:
                return ResearchType.CounselorAttackMonsterLvl4;
            case 5:
                return ResearchType.CounselorAttackMonsterLvl5;
            case 6:
                return ResearchType.CounselorAttackMonsterLvl6;
            default:
                return ResearchType.NotDefined;
        }
    }

    public override float MonsterHitBonus(bool withCompetition = true)
    {
        // Sums two research values and the counselor-filtered PvE damage effect bonus. The extra +
        // before the cast is a unary plus and does not change the value.
        var bonus = DataHelper.GetUserResearchValue(ResearchType.CounselorMonsterHpDamageLocal1) +
                    DataHelper.GetUserResearchValue(ResearchType.CounselorMonsterHpDamageLocal2) +
                    +(float)DataHelper.GetAllEffectsBonusValue(EffectBonusType.PveDmgToMobModifier, EffectRole.Skill, filter: EffectFilter);
        // Adds the competition bonus only when it is requested and MonsterHitCompetitionBonus is
        // defined. With the NotDefined returned here, this branch is skipped.
        if (withCompetition && MonsterHitCompetitionBonus != BonusType.NotDefined)
        {
            bonus += CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(MonsterHitCompetitionBonus);
        }

        return bonus;
    }

    public override int MonsterMarchTime(int cityId, Point destination, bool withCompetition = true)
    {
        // Speed comes from the shared CounselorMarchSpeed constant rather than from the counselor,
        // and MarchType tags the march as a counselor monster hit.
        return DataHelper.CalculateMarchTime(cityId, destination, CoreBase.Game.Dictionary.Commons[CommonConstants.CounselorMarchSpeed].Value, MarchType, counselor: CounselorData, withCompetition: withCompetition);
    }

    public override MarchType MarchType
    {
        get { return MarchType.CounselorMonsterHit; }
    }

    public override void SendAttackMonsterCommand(Point point, bool powerAttack)
    {
        // Uses the user's current city id instead of taking a cityId parameter, and passes no
        // counselor id.
        CoreBase.Server.March.SendCounselorAttackMonster(CoreBase.Game.User.CurrentCityId, point, powerAttack);
    }

    #endregion

    #endregion

    /// <summary>
    /// Keeps only effects whose HumanType is Counselor, so GetRestoreTimeFromCurrEnergy and
    /// MonsterHitBonus ignore effects meant for other human types.
    /// </summary>
    private static readonly System.Predicate<HumanEffect> EffectFilter = h => h.HumanType == HeroType.Counselor;
}

/// <summary>
/// Gets everything from the dictionary entry for _counselorId and never reads a CounselorData,
/// since HumanData is null.
/// </summary>
public class CounselorEmptyDataProvider : HumanDataProvider
{
    protected readonly int _counselorId;
    /// <summary>
    /// A single empty instance is returned on every read, unlike the base class, which builds a new
    /// one each time.
    /// </summary>
    ArrayData<ArmorData> _equipArmors = new ArrayData<ArmorData>();

    /// <summary>
    /// The constructor is protected, so instances come from Create or from subclasses.
    /// </summary>
    protected CounselorEmptyDataProvider(int counselorId)
    {
        this._counselorId = counselorId;
    }

    public static CounselorEmptyDataProvider Create(int counselorId)
    {
        // The container resolves the type and passes counselorId as the constructor argument.
        return IoCSetup.Resolve<CounselorEmptyDataProvider>(new object[] {counselorId});
    }

    protected Counselor Counselor
    {
        get { return CoreBase.Game.Dictionary.Counselors[_counselorId]; }
    }

    #region HumanDataProvider

    public override int HumanType
    {
        get { return 2; }
    }

    public override IHumanData HumanData
    {
        get { return null; }
    }

    #region Info

    public override string Name
    {
        // The localized name table is indexed by the dictionary id and the entry is cast to
        // string.
        get { return (string) Language.Advisor.Advisor_Name[_counselorId]; }
    }

    public override Braredex.Vikings.Server.API.Counselor.CounselorQuality Quality
    {
        get { return Braredex.Vikings.Server.API.Counselor.CounselorQuality.NotInitialized; }
    }

    public override string GetIcon(int fractionId = 0)
    {
        return CoreBase.Game.Dictionary.Counselors[_counselorId].Icon;
    }

    public override string GetLevelIcon()
    {
        return "icon_109_shaman";
    }

    /// <summary>
    /// These field-like events only store subscribers; nothing in this class raises them.
    /// </summary>
    public override event EmptyHandler Changed;

    public override bool FantomAvailable()
    {
        return false;
    }

    #endregion

    #region Experience

    public override int Xp
    {
        get { return 0; }
    }

    public override int MaxXp
    {
        // Since Level is 0, this reads Levels[1] directly, with no fallback like the one in
        // GetXpForLevel.
        get { return Counselor.Levels[Level + 1].Xp; }
    }

    public override float ReceiveXp
    {
        get { return 0f; }
    }

    public override ItemType XpItemType
    {
        get { return ItemType.CounselorXP; }
    }

    public override event EmptyHandler XpChanged;

    public override void UseExpItem(int cityId, int itemId, int count)
    {
    }

    public override void BuyAndUseExpItem(int cityId, int itemId, int count)
    {
    }

    public override int GetXpForLevel(int level)
    {
        CounselorLevel counselorLevel;

        // The fallback reads Levels[LevelsCount], which here is Levels[0] because LevelsCount is
        // 0.
        return Counselor.Levels.TryGetValue(level, out counselorLevel) ? counselorLevel.Xp : Counselor.Levels[LevelsCount].Xp;
    }

    #endregion

    #region Level

    public override int Level
    {
        get { return 0; }
    }

    public override int LevelsCount
    {
        get { return 0; }
    }

    public override event ParameterHandler<int> LevelChanged;

    public override string MaxLevelReachedText
    {
        get { return string.Empty; }
    }

    public override string MaxLevelReachedBottomText
    {
        get { return string.Empty; }
    }

    #endregion

    #region Energy

    public override int SpellPower
    {
        get { return 0; }
    }

    public override int SpellPowerMax
    {
        // Taken from the dictionary's MaxSpellPower, whereas the base class reads SpellPowerMax
        // from the data.
        get { return Counselor.MaxSpellPower; }
    }

    public override ItemType AddSpellPowerItemType
    {
        get { return ItemType.CounselorMotivation; }
    }

    public override int SpellPowerCapacity
    {
        get { return (int) CoreBase.Game.Dictionary.Commons[CommonConstants.CounselorSpellPowerCapacity].Value; }
    }

    public override float SpellPowerRestoreTime
    {
        get { return 0f; }
    }

    public override event EmptyHandler SpellPowerChanged;

    public override void UseSpellPowerItem(int cityId, int itemId, int count)
    {
    }

    public override void BuyAndUseSpellPowerItem(int cityId, int itemId, int count)
    {
    }

    public override long GetRestoreTimeFromCurrEnergy(float needPower)
    {
        return 0;
    }

    public override string SpellPowerIconSpriteName
    {
        get { return "energy_counselor"; }
    }

    public override string SpellPowerSliderSpriteName
    {
        get { return "progress_violette_big"; }
    }

    #endregion

    #region TextProvider

    public override HumanTextProvider TextProvider
    {
        get { return CounselorTextProvider.Instance; }
    }

    #endregion

    #region Armors

    public override ArrayData<ArmorData> EquipArmors
    {
        get { return _equipArmors; }
    }

    public override ArmorCategory[] ArmorCategories
    {
        get { return new[] {ArmorCategory.CounselorArmor}; }
    }

    public override event EmptyHandler ArmorChanged;

    public override void AddArmor(int cityId, int slotId, int armorId)
    {
    }

    public override void RemoveArmor(int cityId, int slotId)
    {
    }

    public override void DestroyArmor(int cityId, int slotId)
    {
    }

    public override bool IsAvailableArmorSlot(int slotId)
    {
        return false;
    }

    #endregion

    #region Fantoms

    public override int FantomId
    {
        get { return 0; }
    }

    public override BonusType FantomBonusType
    {
        get { return BonusType.NotDefined; }
    }

    public override int FantomState
    {
        get { return 0; }
    }

    public override event EmptyHandler FantomChanged;

    #endregion

    #region State

    public override int State
    {
        // 1 is the same value the base class reports for a counselor that is not active.
        get { return 1; }
    }

    public override event EmptyHandler StateChanged;

    #endregion

    #region Skills

    public override Dictionary<int, int> SkillsLevels
    {
        get { return new Dictionary<int, int>(); }
    }

    public override bool TryGetDictionarySkillById(int skillId, out IHumanSkill skill)
    {
        CounselorSkill counselorSkill = null;
        // Unlike the base class, the lookup always runs because the id is always known.
        var result = CoreBase.Game.Dictionary.CounselorSkills[_counselorId].Skills.TryGetValue(skillId, out counselorSkill);

        skill = counselorSkill;
        return result;
    }

    public override Dictionary<int, IHumanSkill> GetDictionarySkills()
    {
        // Copied into a new dictionary for the same invariance reason as in the base class.
        var origSkills = CoreBase.Game.Dictionary.CounselorSkills[_counselorId].Skills;
        var retVal = new Dictionary<int, IHumanSkill>();
        foreach (var origSkill in origSkills)
        {
            retVal.Add(origSkill.Key, origSkill.Value);
        }

        return retVal;
    }

    public override int GetFreeSkillPointsForSkill(IHumanSkill skill)
    {
        return 0;
    }

    public override void SendSkillUpgradeToServer(int cityId, int skillId)
    {
    }

    #endregion

    #region Monster

    public override HeroMonsterLastAttack MonsterLastAttack
    {
        get { return null; }
    }

    public override float MonsterHitBonus(bool withCompetition = true)
    {
        return 0f;
    }

    public override ResearchType GetMonsterResearch(int level)
    {
        return ResearchType.NotDefined;
    }

    public override BonusType MonsterHitCompetitionBonus
    {
        get { return BonusType.NotDefined; }
    }

    public override int MonsterMarchTime(int cityId, Point destination, bool withCompetition = true)
    {
        return 0;
    }

    public override MarchType MarchType
    {
        get { return MarchType.CounselorMonsterHit; }
    }

    public override void SendAttackMonsterCommand(Point point, bool powerAttack)
    {
    }

    #endregion

    #endregion
}
