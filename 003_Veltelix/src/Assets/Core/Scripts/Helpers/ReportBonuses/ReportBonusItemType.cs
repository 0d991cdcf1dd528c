namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  /// <summary>
  /// Where a bonus row of a report comes from; the value indexes
  /// Language.ReportsStatisticsDialog.ReportBonusItemType.
  /// </summary>
  public enum ReportBonusItemType
  {
    Bonus = 0,
    Building = 1,
    Effect = 2,
    HeroSkill = 3
  }
}
