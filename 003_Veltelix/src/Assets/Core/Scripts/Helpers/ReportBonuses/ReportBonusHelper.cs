/*
 * Builds battle-report bonus rows from the names of game bonus sources and adds their values into
 * a dictionary of ReportBonus keyed by type. FillAll must run before the GetBonus lookups, because
 * it fills the four static tables by passing every enum value through CreateInfo; until then every
 * lookup returns null. The Add methods resolve dignities, aces, hero skills and counselor skills
 * through the game dictionary. They all finish in AppendBonus, which creates a ReportBonus for
 * each type on first use and adds each value for the given side.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;
using Data;
using DictionaryInfo;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  /// <summary>
  /// Sorts the player's bonuses (bonus types, boosts, researches, alliance city boosts and researches,
  /// dignities, aces, hero and counselor skills) into the rows of a battle report. A source counts
  /// for the report bonus type its name tells (attack, defence, health, march speed, march load);
  /// sources of no such type are left out.
  /// </summary>
  public static class ReportBonusHelper
  {
    /// <summary>
    /// Static tables shared by all callers; FillAll refills them rather than appending to them.
    /// </summary>
    private static readonly Dictionary<BonusType, ReportBonusItemInfo> BonusTypes = new Dictionary<BonusType, ReportBonusItemInfo>();
    private static readonly Dictionary<BoostType, ReportBonusItemInfo> BoostTypes = new Dictionary<BoostType, ReportBonusItemInfo>();
    private static readonly Dictionary<ResearchType, ReportBonusItemInfo> ResearchTypes = new Dictionary<ResearchType, ReportBonusItemInfo>();
    private static readonly Dictionary<AllianceResearchType, ReportBonusItemInfo> AllianceResearchTypes = new Dictionary<AllianceResearchType, ReportBonusItemInfo>();

    /// <summary>
    /// Builds the rows of every bonus, boost and research type once the dictionary is loaded.
    /// </summary>
    public static void FillAll()
    {
      // Only bonus types get a key naming their own type; boosts and researches share a generic
      // Bonus key.
      Fill(BonusTypes, type => new BonusReportBonusItemKey(type), ReportBonusFilter.Any);
      Fill(BoostTypes, type => new ReportBonusItemKey(ReportBonusItemType.Bonus), ReportBonusFilter.Any);
      Fill(ResearchTypes, type => new ReportBonusItemKey(ReportBonusItemType.Bonus), ReportBonusFilter.Any);
      Fill(AllianceResearchTypes, type => new ReportBonusItemKey(ReportBonusItemType.Bonus), ReportBonusFilter.Any);
    }

    private static void Fill<T>(Dictionary<T, ReportBonusItemInfo> infos, Func<T, ReportBonusItemKey> key, ReportBonusFilter filter)
    {
      // Clearing first means a repeated FillAll call rebuilds the table instead of keeping stale
      // entries.
      infos.Clear();
      foreach (T type in Enum.GetValues(typeof(T)))
      {
        var info = CreateInfo(type.ToString(), key(type), filter);
        // Enum values whose names map to no report type are left out, so lookups for them return
        // null.
        if (info != null)
          infos[type] = info;
      }
    }

    public static ReportBonusItemInfo GetBonus(BonusType type) => Get(BonusTypes, type);
    public static ReportBonusItemInfo GetBonus(BoostType type) => Get(BoostTypes, type);
    public static ReportBonusItemInfo GetBonus(ResearchType type) => Get(ResearchTypes, type);
    public static ReportBonusItemInfo GetBonus(AllianceResearchType type) => Get(AllianceResearchTypes, type);

    private static ReportBonusItemInfo Get<T>(Dictionary<T, ReportBonusItemInfo> infos, T type)
    {
      ReportBonusItemInfo info;
      // Returns null for unknown or unmapped types, which AppendBonus then ignores.
      return infos.TryGetValue(type, out info) ? info : null;
    }

    /// <summary>
    /// Adds the value to the report bonus of each type of the row, as the row's filters rate it for
    /// the side. A row that fits none of its filters, and with skipZero a zero value, add nothing.
    /// </summary>
    public static void AppendBonus(Dictionary<ReportBonusType, ReportBonus> bonuses, ReportBonusItemInfo item, ReportBonusSideInfo info,
      float value, ReportBonus.Side side, bool skipZero)
    {
      // Null rows come from unmapped sources. With skipZero set, a value of 0 is dropped before
      // any bonus is created, so no empty bonus appears.
      if (item == null || (skipZero && value == 0))
        return;
      // The row's filters rate the side info; Undefined means the bonus does not apply to this
      // battle or side.
      var valueType = item.Filters.GetValueType(info);
      if (valueType == ReportBonusValueType.Undefined)
        return;
      foreach (var pair in item.Types)
      {
        ReportBonus bonus;
        if (!bonuses.TryGetValue(pair.Key, out bonus))
        {
          // The first item added for a type creates that type's bonus with the item's sign.
          bonus = new ReportBonus(pair.Key, item.IsPositive);
          bonuses[pair.Key] = bonus;
        }
        bonus.Add(pair.Value, value, valueType, side);
      }
    }

    public static void AddDignitiesBonuses(Dictionary<ReportBonusType, ReportBonus> bonuses, IEnumerable<int> dignityIds, ReportBonusSideInfo info,
      ReportBonus.Side side, bool skipZero)
    {
      foreach (var dignityId in dignityIds)
      {
        EffectDignity dignity;
        // Unknown dignity ids and dignities without bonuses are skipped.
        if (!CoreBase.Game.Dictionary.EffectDignities.TryGetValue(dignityId, out dignity) || dignity.Bonuses == null)
          continue;
        foreach (var bonus in dignity.Bonuses)
          AppendEffect(bonuses, bonus.Effect, (float)bonus.Value, ReportBonusFilter.Any, info, side, skipZero);
      }
    }

    public static void AddAceBonuses(Dictionary<ReportBonusType, ReportBonus> bonuses, IEnumerable<AceData> aces, ReportBonusSideInfo info,
      ReportBonus.Side side, bool skipZero)
    {
      foreach (var aceData in aces)
      {
        Ace ace;
        AceLevel level;
        // A null ace, an unknown ace id, or a level the ace does not have skips that ace.
        if (aceData == null || !CoreBase.Game.Dictionary.Aces.TryGetValue(aceData.Id, out ace) || !ace.Levels.TryGetValue(aceData.Level, out level))
          continue;
        foreach (var bonus in level.PassiveEffects)
          AppendEffect(bonuses, bonus.Effect, (float)bonus.Value, ReportBonusFilter.Any, info, side, skipZero);
      }
    }

    public static void AddHeroBonuses(Dictionary<ReportBonusType, ReportBonus> bonuses, HeroData hero, ReportBonusSideInfo info,
      ReportBonus.Side side, bool skipZero)
    {
      if (hero == null)
        return;
      foreach (var pair in hero.Skills)
      {
        HeroSkill skill;
        HeroLevel level;
        // Skill levels of zero or below are skipped, as are skills or levels the dictionary lacks.
        if (pair.Value <= 0 || !CoreBase.Game.Dictionary.HeroSkills.TryGetValue(pair.Key, out skill) || !skill.Levels.TryGetValue(pair.Value, out level))
          continue;
        // Hero rows are built on each call from the skill's type name, keyed by skill id, and use
        // the hero filter.
        var item = CreateInfo(skill.Type.ToString(), new HeroSkillReportBonusItemKey(pair.Key), ReportBonusFilter.AnyWithHero);
        AppendBonus(bonuses, item, info, (float)level.Value, side, skipZero);
      }
    }

    public static void AddCounselorBonuses(Dictionary<ReportBonusType, ReportBonus> bonuses, CounselorData counselor, ReportBonusSideInfo info,
      ReportBonus.Side side, bool skipZero)
    {
      CounselorSkillTree tree;
      if (counselor == null || !CoreBase.Game.Dictionary.CounselorSkills.TryGetValue(counselor.Id, out tree))
        return;
      foreach (var pair in counselor.Skills)
      {
        CounselorSkill skill;
        CounselorSkillLevel level;
        Effect effect;
        // A skill must be in the counselor's tree, have the stored level and point to a known
        // effect; otherwise it is skipped.
        if (!tree.Skills.TryGetValue(pair.Key, out skill) || !skill.Levels.TryGetValue(pair.Value, out level)
            || !CoreBase.Game.Dictionary.Effects.TryGetValue(skill.EffectId, out effect))
          continue;
        AppendEffect(bonuses, effect, (float)level.Value, ReportBonusFilter.AnyWithCounselor, info, side, skipZero);
      }
    }

    private static void AppendEffect(Dictionary<ReportBonusType, ReportBonus> bonuses, Effect effect, float value, ReportBonusFilter filter,
      ReportBonusSideInfo info, ReportBonus.Side side, bool skipZero)
    {
      if (effect == null)
        return;
      // The name of the effect's bonus type chooses the report type, and the key records the
      // effect id.
      AppendBonus(bonuses, CreateInfo(effect.BonusType.ToString(), new EffectReportBonusItemKey(effect.Id), filter), info, value, side, skipZero);
    }

    /// <summary>
    /// The row of a source named so; null when the name tells no report bonus type. Spy sources
    /// count in spy reports only, and a source that lowers something counts as negative.
    /// </summary>
    private static ReportBonusItemInfo CreateInfo(string name, ReportBonusItemKey key, ReportBonusFilter filter)
    {
      ReportBonusType type;
      // Order matters because the first match wins: a name containing both Health and Attack
      // counts as Health.
      if (name.Contains("MarchSpeed"))
        type = ReportBonusType.MarchSpeed;
      else if (name.Contains("MarchLoad"))
        type = ReportBonusType.MarchLoad;
      else if (name.Contains("Health"))
        type = ReportBonusType.Health;
      else if (name.Contains("Defence") || name.Contains("Defense"))
        type = ReportBonusType.Defence;
      else if (name.Contains("Attack") || name.Contains("Damage") || name.Contains("Offense"))
        type = ReportBonusType.Attack;
      else
        return null;

      // A name containing Spy narrows the filter to its spy variant and keeps the hero or
      // counselor kind: AnyWithHero becomes SpyWithHero, AnyWithCounselor becomes
      // SpyWithCounselor, and any other filter becomes Spy.
      if (name.Contains("Spy"))
        filter = filter == ReportBonusFilter.AnyWithHero ? ReportBonusFilter.SpyWithHero
          : filter == ReportBonusFilter.AnyWithCounselor ? ReportBonusFilter.SpyWithCounselor : ReportBonusFilter.Spy;
      // Example: a name containing Reduc, Decr or Enemy, such as EnemyAttackReduction, is marked
      // negative.
      bool isPositive = !(name.Contains("Reduc") || name.Contains("Decr") || name.Contains("Enemy"));
      // The row has a single filter, tagged Required.
      var filters = ReportBonusFiltersGroup.Create(new KeyValuePair<ReportBonusValueType, ReportBonusFilter>(ReportBonusValueType.Required, filter));
      return ReportBonusItemInfo.CreateSimple(isPositive, filters, type, key);
    }
  }
}
