/*
 * Hands out shared filter groups, returning the existing instance whenever the same ordered list
 * of value-type and filter pairs is requested again. A group resolves a side's value type by
 * checking its filters in order.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
    public class ReportBonusFiltersGroup
    {
        /// <summary>
        /// Shared by every Create call; this class only ever adds to it.
        /// </summary>
        private static readonly List<ReportBonusFiltersGroup> Created = new List<ReportBonusFiltersGroup>();

        private readonly KeyValuePair<ReportBonusValueType, ReportBonusFilter>[] _filters;

        private ReportBonusFiltersGroup(KeyValuePair<ReportBonusValueType, ReportBonusFilter>[] filters)
        {
            _filters = filters;
        }

        public static ReportBonusFiltersGroup Create(
            params KeyValuePair<ReportBonusValueType, ReportBonusFilter>[] filters)
        {
            for (var i = 0; i < Created.Count; i++)
            {
                var filtersGroup = Created[i];
                // Pairs are compared element by element in order, so (A, f1),(B, f2) and (B,
                // f2),(A, f1) make two separate groups.
                if (!filters.SequenceEqual(filtersGroup._filters)) continue;

                return filtersGroup;
            }

            var newFiltersGroup = new ReportBonusFiltersGroup(filters);
            Created.Add(newFiltersGroup);

            return newFiltersGroup;
        }

        public ReportBonusValueType GetValueType(ReportBonusSideInfo sideInfo)
        {
            // The first accepting filter wins, so earlier pairs take priority.
            foreach (var typeFilterPair in _filters)
            {
                if (typeFilterPair.Value.IsSuitable(sideInfo))
                {
                    return typeFilterPair.Key;
                }
            }

            // Reached when the group is empty or no filter accepts the side.
            return ReportBonusValueType.Undefined;
        }
    }
}
