/*
 * Base item key, compared only by its ReportBonusItemType. Subclasses add their own id to
 * equality, ordering and hashing.
 */
using System;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys
{
  public class ReportBonusItemKey : IEquatable<ReportBonusItemKey>, IComparable<ReportBonusItemKey>
  {
    public readonly ReportBonusItemType Type;

    public ReportBonusItemKey( ReportBonusItemType type ) => Type = type;

    public virtual string Name => Language.ReportsStatisticsDialog.ReportBonusItemType[(int)Type];

    public virtual bool Equals(ReportBonusItemKey other) => other != null && Type == other.Type;

    /// <summary>
    /// Orders keys by the numeric value of the enum. other must not be null, because its Type is
    /// read with no check.
    /// </summary>
    public virtual int CompareTo(ReportBonusItemKey other) => (int)Type - (int)other.Type;

    public override int GetHashCode() => (int)Type;
  }
}
