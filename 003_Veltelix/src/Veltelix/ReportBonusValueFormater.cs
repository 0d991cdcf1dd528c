using Assets.Core.Scripts.Helpers.ReportBonuses;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;

namespace Veltelix
{
    /// <summary>
    /// Writes a bonus of a report or of a march as a signed percent ("+10%"). A side without a value
    /// reads "?" where the report may hide it, and "0%" otherwise.
    /// </summary>
    public class ReportBonusValueFormater : IReportBonusValueFormater
    {
        public string FormatBonusValue(ReportBonus bonus, ReportBonus.Side side, bool showQuestionMark)
        {
            return Format(bonus.GetValue(side), showQuestionMark);
        }

        public string FormatBounsItemValue(ReportBonus bonus, ReportBonusItemValues values, ReportBonus.Side side, bool showQuestionMark)
        {
            return Format(values.GetValue(side), showQuestionMark);
        }

        public string FormatBonusItemLabel(ReportBonusItemValues values, string label)
        {
            return label;
        }

        private static string Format(ReportBonusValue? value, bool showQuestionMark)
        {
            if (value == null)
            {
                return showQuestionMark ? "?" : Helper.FormatPercent("0");
            }
            double number = value.Value.Value;
            return (number > 0 ? "+" : string.Empty) + number.FormatNumberWithSeparator(percent: true);
        }
    }
}
