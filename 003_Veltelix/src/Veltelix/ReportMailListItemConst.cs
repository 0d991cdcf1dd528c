using System;

namespace Veltelix
{
    /// <summary>
    /// How the game's mail list writes a report's date.
    /// </summary>
    public static class ReportMailListItemConst
    {
        public static string FormatDateTime(DateTime date)
        {
            return date.ToString("dd.MM.yyyy HH:mm");
        }
    }
}
