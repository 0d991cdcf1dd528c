/*
 * Turns a raw double into display text for statistics rows, set by sign handling, a suffix and a
 * rounding precision. Callers pick one of the static presets, because the constructor is
 * protected. ToString rounds the value and asks the virtual BaseForamt for the body text. When
 * ShowSign is set, ToString then puts the sign in front. TimeValueInfo replaces only the body with
 * a duration string, so rounding and sign handling stay shared.
 */
using System;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics
{
    #region ValueInfo classes

    public class ValueInfo
    {
        #region Consts

        /// <summary>
        /// Presets built with round 0 show whole numbers; those that leave round out use the
        /// default of 2 decimals, including the percent and Decimal presets.
        /// </summary>
        public static readonly ValueInfo SimplePositive = new ValueInfo(false, true, string.Empty, 0);
        public static readonly ValueInfo SimpleNegative = new ValueInfo(false, false, string.Empty, 0);
        public static readonly ValueInfo DecimalPositive = new ValueInfo(false, true, string.Empty);
        public static readonly ValueInfo PersentPositive = new ValueInfo(false, true, "%");
        public static readonly ValueInfo PersentNegative = new ValueInfo(false, false, "%");

        public static readonly ValueInfo SimplePositiveWithSign = new ValueInfo(true, true, string.Empty, 0);
        public static readonly ValueInfo SimpleNegativeWithSign = new ValueInfo(true, false, string.Empty, 0);
        public static readonly ValueInfo PersentPositiveWithSign = new ValueInfo(true, true, "%");
        public static readonly ValueInfo PersentNegativeWithSign = new ValueInfo(true, false, "%");

        /// <summary>
        /// Time presets are TimeValueInfo instances that use the private nested class, and they
        /// also round to whole seconds.
        /// </summary>
        public static readonly ValueInfo TimePositive = new TimeValueInfo(false, true);
        public static readonly ValueInfo TimePositiveWithSign = new TimeValueInfo(true, true);
        public static readonly ValueInfo TimeNegativeWithSign = new TimeValueInfo(true, false);

        #endregion

        #region Fields

        /// <summary>
        /// When true, BaseForamt formats the magnitude only and ToString adds the sign itself, so a
        /// negative value gets one '-' and not two.
        /// </summary>
        public readonly bool ShowSign;

        /// <summary>
        /// Read only when ToString is called with applySign true; a false value then negates the
        /// input before rounding.
        /// </summary>
        public readonly bool IsPositive;
        public readonly string Suffix;
        private readonly int _round;

        protected ValueInfo(bool showSign, bool isPositive, string suffix, int round = 2)
        {
            ShowSign = showSign;
            IsPositive = isPositive;
            Suffix = suffix;
            _round = round;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example with SimpleNegativeWithSign, value 5 and applySign true: the value becomes -5
        /// and rounds to -5, BaseForamt formats 5, and the result is "-" followed by that text. A
        /// value that rounds to 0 gets no sign.
        /// </summary>
        public virtual string ToString(double value, bool applySign = false)
        {
            if (applySign && !IsPositive)
            {
                value = -value;
            }
            value = Math.Round(value, _round);
            string str = BaseForamt(value);

            if (ShowSign)
            {
                const string positiveSign = "+";
                const string negativeSign = "-";
                // The zero test uses the rounded value cast to float, so for example 0.004 at 2
                // decimals rounds to 0 and shows no '+'.
                str = string.Format("{0}{1}", UnityEngine.Mathf.Approximately((float)value, 0) ? string.Empty : value > 0 ? positiveSign : negativeSign, str);
            }
            return str;
        }

        protected virtual string BaseForamt(double value)
        {
            // For "%" the suffix is not concatenated here; the helper gets true as its last
            // argument instead, while any other suffix is appended after the helper's output.
            return Suffix == "%"
                 ? Helper.FormatNumberWithSeparator(ShowSign ? Math.Abs(value) : value, ",", true)
                 : string.Format("{0}{1}", Helper.FormatNumberWithSeparator(ShowSign ? Math.Abs(value) : value, ",", false), Suffix);
        }

        #endregion

        /// <summary>
        /// Ignores Suffix and always formats the absolute value as seconds split with a space, so
        /// only the ShowSign path in ToString can show direction.
        /// </summary>
        private class TimeValueInfo : ValueInfo
        {
            public TimeValueInfo(bool showSign, bool isPositive)
                : base(showSign, isPositive, string.Empty, 0)
            {
            }

            protected override string BaseForamt(double value)
            {
                return Helper.SecondsToString(Math.Abs(value), " ");
            }
        }
    }

    #endregion	
}
