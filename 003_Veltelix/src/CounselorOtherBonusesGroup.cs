/*
 * Collects every counselor bonus except passive stats and lays them out by bonus group. With city
 * data, it sums the effects of learned skills at their current levels plus the effect bonuses of
 * equipped armor. Without city data, it sums every skill at its max level. The per-effect sums
 * become BonusInfo entries, bucketed by group and keyed by effect hash. CreateControls then emits
 * one column per non-empty group, each with a header and one value row per bonus.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Все бонусы совета, кроме пассивных статов.
/// </summary>
public class CounselorOtherBonusesGroup : CounselorBonusesGroup
{
  /// <summary>
  /// Outer keys use the EnumComparer. The inner SortedDictionary orders a group's bonuses by
  /// ascending effect hash, so rows follow the hash and not the effect id.
  /// </summary>
  protected readonly Dictionary<DataHelper.BonusGroup, SortedDictionary<int, DataHelper.BonusInfo>> _groupsOfBonuses =
    new Dictionary<DataHelper.BonusGroup, SortedDictionary<int, DataHelper.BonusInfo>>(EnumComparer.DataHelper_BonusGroup);

	public CounselorOtherBonusesGroup(DictionaryInfo.Counselor counselor, Data.CounselorData counselorData, string prefabName = null)
    : base(counselor, counselorData, prefabName)
	{
    DictionaryInfo.CounselorSkillTree skillTree = null;
    // If the counselor has no skill tree, skillTree stays null, and the skill loops below are
    // skipped.
    CoreBase.Game.Dictionary.CounselorSkills.TryGetValue(_counselor.Id, out skillTree);

    // Суммарные значения максимальных/выбранных умений шамана.
    var aggregatedEffectValues = new Dictionary<int, float>();
    if (_counselorData != null)
    {
        foreach (var counselorSkill in _counselorData.Skills)
        {
            int counselorSkillId = counselorSkill.Key;
            int counselorSkillLevel = counselorSkill.Value;

            DictionaryInfo.CounselorSkill skill = null;
            // Learned skills that are missing from the tree, or any skill when there is no tree,
            // contribute nothing.
            if (skillTree != null && skillTree.Skills.TryGetValue(counselorSkillId, out skill))
            {
                AggregateEffectValue(skill.EffectId, skill.Levels[counselorSkillLevel].Value, aggregatedEffectValues);
            }
        }

        // Бонусы от артфактов на экипировке
        foreach (Data.ArmorData armorData in _counselorData.Armors.List)
        {
            // Empty armor slots are null and are skipped.
            if (armorData == null) continue;

            foreach (var pair in DataHelper.GetArmorEffectBonuses(armorData))
                AggregateEffectValue(pair.Key, pair.Value, aggregatedEffectValues);
        }
    }
    else if (skillTree != null)
    {
        foreach (var skillPair in skillTree.Skills)
        {
            DictionaryInfo.CounselorSkill skill = skillPair.Value;

            // A skill whose MaxLevel has no level entry is skipped instead of being indexed.
            if (!skill.Levels.ContainsKey(skill.MaxLevel)) continue;

            DictionaryInfo.CounselorSkillLevel skillLevel = skill.Levels[skill.MaxLevel];

            AggregateEffectValue(skill.EffectId, skillLevel.Value, aggregatedEffectValues);
        }
    }

    // Distinct effect ids can share an EffectHash; a later one is merged into the existing entry
    // via MergeWith instead of overwriting it.
    foreach (var pair in aggregatedEffectValues)
    {
        var bonusInfo = new DataHelper.BonusInfo(CoreBase.Game.Dictionary.Effects[pair.Key], pair.Value);
        var id = bonusInfo.Effect.EffectHash;

        if (!_groupsOfBonuses.ContainsKey(bonusInfo.Group))
          _groupsOfBonuses[bonusInfo.Group] = new SortedDictionary<int, DataHelper.BonusInfo>();

        var group = _groupsOfBonuses[bonusInfo.Group];
        if (!group.ContainsKey(id))
          group[id] = bonusInfo;
        else
          group[id].MergeWith(bonusInfo);
    }
  }

  public override bool IsHasBonuses { get { return (_groupsOfBonuses.Count > 0); } }

	protected virtual void AddHead(DetailTownStatisticsGroup group, string name)
	{
    _helper.CreateHead(group, name);
	}

  protected virtual void AddSeparator()
  {
  }

  protected virtual void AddBottomControl()
  {
  }

	protected override void CreateControls()
	{
		base.CreateControls();

    // Enum.GetValues returns the values sorted by their underlying numbers, so groups appear in
    // that order regardless of dictionary order.
    var groups = (DataHelper.BonusGroup[])System.Enum.GetValues(typeof(DataHelper.BonusGroup));

    int groupIndex = 0;
    foreach (var group in groups)
    {
      if (!_groupsOfBonuses.ContainsKey(group)) continue;

      // Separators go only between shown groups, so three non-empty groups get two separators.
      if (groupIndex > 0) AddSeparator();

      var col = CreateGroupControl();
      AddHead(col, GetBonusGroupName(group));

      foreach (var groupItemPair in _groupsOfBonuses[group])
      {
        var bonusInfo = groupItemPair.Value;

        string bonusName = LanguageHelper.GetEffectBonusName(bonusInfo.Effect);
        var valueInfo = DataHelper.GetValueInfoForEffectBonus(bonusInfo.Effect, true);

        // The base value passed is 0, and the valueInfo for the effect decides whether the bonus
        // is drawn as positive.
        _helper.CreateValue(col, bonusName, bonusInfo.Value, valueInfo, 0d, valueInfo.IsPositive);
      }
      ++groupIndex;
    }

    AddBottomControl();
	}

  /// <summary>
  /// Any group not listed falls back to the generic "other" caption.
  /// </summary>
  protected virtual string GetBonusGroupName(DataHelper.BonusGroup group)
  {
    switch (group)
    {
      case DataHelper.BonusGroup.Economy: return Language.PalaceWarrior_HeroBonuses_Screen.Economic;
      case DataHelper.BonusGroup.Battle: return Language.PalaceWarrior_HeroBonuses_Screen.Military;
      case DataHelper.BonusGroup.MonstrAndRuins: return Language.Advisor.AgainstSpirits;
      default: return Language.Advisor.Other;
    }
  }

  private void AggregateEffectValue(int effectId, float effectValue, Dictionary<int, float> aggregatedValues) 
  {
    // The first value for an effect is stored as is, and later ones are combined by
    // SummateEffectValues with the effect. For example, a skill giving 5 followed by armor giving
    // 3 stores 5, then SummateEffectValues(effect, 3, 5).
    if (aggregatedValues.ContainsKey(effectId))
    {
        var effect = CoreBase.Game.Dictionary.Effects[effectId];
        aggregatedValues[effectId] = (float)DataHelper.SummateEffectValues(effect, effectValue, aggregatedValues[effectId]);
    }
    else
    {
        aggregatedValues[effectId] = effectValue;
    }
  }
}
