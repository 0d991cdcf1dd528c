/*
 * Collects report bonus contributions of one bonus type, grouped by item key, and sums them per
 * side on request. Add creates the value holder for a key on first use and then records the value
 * under the given side. GetValue appends every key's value for that side into one total.
 */
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  public class ReportBonus : IReportBonusValueGetter
  {
    public enum Side
    {
      Self = 0,
      Enemy = 1
    }

    public readonly ReportBonusType Type;
    public readonly bool IsPositive;
    public readonly Dictionary<ReportBonusItemKey, ReportBonusItemValues> Items = new Dictionary<ReportBonusItemKey, ReportBonusItemValues>();

    public ReportBonus(ReportBonusType type, bool isPositive)
    {
      Type = type;
      IsPositive = isPositive;
    }

    public void Add(ReportBonusItemKey info, float value, ReportBonusValueType valueType, Side side)
    {
      if (!Items.ContainsKey(info))
      {
        Items[info] = new ReportBonusItemValues();
      }
      Items[info].AddValue(side, value, valueType);
    }

    /// <summary>
    /// Returns null when no item holds a value for the side, so callers can tell "no bonus" apart
    /// from a zero total.
    /// </summary>
    public ReportBonusValue? GetValue(Side side)
    {
      ReportBonusValue? res = null;
      foreach (var item in Items.Values)
      {
        var ri = item.GetValue(side);
        if (ri != null)
        {
          res = res.GetValueOrDefault().Append(ri.Value);
        }
      }
      return res;
    }
    public string Name => Language.ReportsStatisticsDialog.ReportBonusType[(int)Type];
  }
}
