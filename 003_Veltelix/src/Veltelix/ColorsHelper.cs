/*
 * Returns fixed bracketed six-digit hex tags for named color categories, with no state or input,
 * so every call gives the same string.
 */
namespace Veltelix
{
    public class ColorsHelper : IColorsHelper
    {
        public string GetSimpleColor()
        {
            return "[7d7d7d]";
        }

        /// <summary>
        /// Delegates so this tag always matches GetSimpleColor.
        /// </summary>
        public string GetCounselorSimpleColor()
        {
            return GetSimpleColor();
        }

        public string GetUsualColor()
        {
            return "[ffffff]";
        }

        public string GetUnusualColor()
        {
            return "[46870d]";
        }

        public string GetMagicColor()
        {
            return "[1860aa]";
        }

        public string GetEpicColor()
        {
            return "[84268f]";
        }

        public string GetLegendaryColor()
        {
            return "[efba00]";
        }

        /// <summary>
        /// Same tag as GetUsualColor, so both methods currently produce identical output.
        /// </summary>
        public string GetWhiteColor()
        {
            return "[ffffff]";
        }
    }
}
