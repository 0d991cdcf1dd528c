namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  /// <summary>
  /// How a bonus value counts in a report: Required values always apply, Info values only tell.
  /// </summary>
  public enum ReportBonusValueType
  {
    Undefined = 0,
    Required = 1,
    Info = 2
  }
}
