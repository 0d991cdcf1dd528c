using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Builds links with query parameters.
/// </summary>
public static class URLHelper
{
	/// <summary>
	/// Appends the parameters, escaped, after "?" (or "&amp;" when the link already has a query).
	/// </summary>
	public static string AppendParameters(string url, Dictionary<string, string> parameters)
	{
		if (parameters == null || parameters.Count == 0)
			return url;
		var builder = new StringBuilder(url);
		char separator = url.Contains("?") ? '&' : '?';
		foreach (KeyValuePair<string, string> pair in parameters)
		{
			builder.Append(separator).Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
			separator = '&';
		}
		return builder.ToString();
	}
}
