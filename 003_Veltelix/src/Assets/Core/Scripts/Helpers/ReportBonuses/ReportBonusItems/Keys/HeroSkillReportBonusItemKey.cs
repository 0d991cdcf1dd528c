/*
 * Item key for a HeroSkill entry, identified by an integer skill id. The id indexes the localized
 * skill names and is mixed into the ordering and the hash.
 */
namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys
{
  public class HeroSkillReportBonusItemKey : ReportBonusItemKey
  {
    public readonly int SkillId;

    public HeroSkillReportBonusItemKey( int skillId ) : base( ReportBonusItemType.HeroSkill )
    {
      SkillId = skillId;
    }

    /// <summary>
    /// SkillId is used directly as an index into the localized heroSkill table, so it must be
    /// within that table's range.
    /// </summary>
    public override string Name => Language.ReportsStatisticsDialog.heroSkill[SkillId];

    public override bool Equals(ReportBonusItemKey other) => other is HeroSkillReportBonusItemKey otherFiltersGroup && otherFiltersGroup.SkillId == SkillId;

    public override int CompareTo(ReportBonusItemKey other)
    {
      int comparison = base.CompareTo(other);
      return comparison == 0 ? SkillId.CompareTo( ( (HeroSkillReportBonusItemKey)other ).SkillId ) : comparison;
    }

    public override bool Equals(object obj) => Equals(obj as ReportBonusItemKey);

    /// <summary>
    /// The skill id is shifted left 8 bits and ORed with the item type. For example, type 4 with id
    /// 3 gives 4 | 768 = 772.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode() | SkillId << 8;
  }
}
