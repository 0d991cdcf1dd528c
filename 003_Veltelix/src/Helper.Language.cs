using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The helpers that write texts of the loaded language.
/// </summary>
public static partial class Helper
{
	#region Time

	/// <summary>
	/// Days, hours, minutes and seconds from the largest unit that is not zero down to seconds,
	/// for example "1h 0m 5s".
	/// </summary>
	public static string SecondsToString(this double seconds, string separator = " ")
	{
		return FormatTime(seconds, separator, false, false);
	}

	public static string SecondsToString(this int seconds, string separator = " ")
	{
		return SecondsToString((double)seconds, separator);
	}

	/// <summary>
	/// Only the units that are not zero, for example "1h 5s".
	/// </summary>
	public static string SecondsToStringWithoutEmptyValues(double seconds, string separator = " ")
	{
		return FormatTime(seconds, separator, true, false);
	}

	/// <summary>
	/// As SecondsToString, without zero minutes and seconds at the end, for example "2h".
	/// </summary>
	public static string SecondsToStringWithout0MinSec(double seconds, string separator = " ")
	{
		return FormatTime(seconds, separator, false, true);
	}

	static string FormatTime(double seconds, string separator, bool skipEmpty, bool skipTrailingEmpty)
	{
		long total = seconds > 0 ? (long)Math.Ceiling(seconds) : 0;
		long[] values = { total / 86400, total % 86400 / 3600, total % 3600 / 60, total % 60 };
		string[] units = { Language.Common.Timer_Day, Language.Common.Timer_Hour, Language.Common.Timer_Minute, Language.Common.Timer_Second };
		int first = 0;
		while (first < values.Length - 1 && values[first] == 0)
			first++;
		int last = values.Length - 1;
		if (skipTrailingEmpty)
		{
			while (last > first && last >= 2 && values[last] == 0)
				last--;
		}
		var parts = new List<string>();
		for (int i = first; i <= last; i++)
		{
			if (skipEmpty && values[i] == 0 && i != first)
				continue;
			parts.Add(values[i].ToString(CultureInfo.InvariantCulture) + units[i]);
		}
		return string.Join(separator, parts.ToArray());
	}

	#endregion
}
