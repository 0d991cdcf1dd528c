/*
 * Gives a report bonus value for a side, or null when that side has none.
 */
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  public interface IReportBonusValueGetter
  {
    ReportBonusValue? GetValue(ReportBonus.Side side);
  }
}
