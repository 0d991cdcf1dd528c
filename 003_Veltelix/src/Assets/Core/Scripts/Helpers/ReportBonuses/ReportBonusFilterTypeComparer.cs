/*
 * Compares the filter type values directly and hashes each by its integer value, so equal values
 * always share a hash code.
 */
using System.Collections.Generic;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
    public class ReportBonusFilterTypeComparer : IEqualityComparer<ReportBonusFilterType>
    {
        public static readonly ReportBonusFilterTypeComparer Instance = new ReportBonusFilterTypeComparer();

        public bool Equals(ReportBonusFilterType x, ReportBonusFilterType y)
        {
            return x == y;
        }

        public int GetHashCode(ReportBonusFilterType x)
        {
            return (int)x;
        }
    }
}
