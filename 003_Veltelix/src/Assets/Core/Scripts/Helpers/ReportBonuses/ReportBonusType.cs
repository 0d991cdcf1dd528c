namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  /// <summary>
  /// What a bonus of a report changes; the value indexes
  /// Language.ReportsStatisticsDialog.ReportBonusType.
  /// </summary>
  public enum ReportBonusType
  {
    Attack = 0,
    Defence = 1,
    Health = 2,
    MarchSpeed = 3,
    MarchLoad = 4
  }
}
