using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Shared helpers of the client: number, time and coordinate texts, NGUI widget pivots and the
/// nested dictionaries of LanguageHelper. The helpers that need the language, the running game or
/// the screens are in Helper.Language.cs, Helper.Game.cs and Helper.Ui.cs.
/// </summary>
public static partial class Helper
{
	static readonly Regex ChatPositionRegex = new Regex(@"\[mp=(-?\d+):(-?\d+):(-?\d+)\](.*?)\[/mp\]");
	static readonly Regex MultipleSpacesRegex = new Regex(" {2,}");
	static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	#region Numbers

	public static string FormatNumberWithSeparator(this long number, string separator = ",", bool percent = false, bool isUseDot = false)
	{
		if (isUseDot)
			separator = ".";
		string text = GroupDigits(Math.Abs(number).ToString(CultureInfo.InvariantCulture), separator);
		return (number < 0 ? "-" : string.Empty) + text + (percent ? "%" : string.Empty);
	}

	/// <summary>
	/// Up to two decimals are kept for a fractional number; with percent the text ends in "%".
	/// </summary>
	public static string FormatNumberWithSeparator(this double number, string separator = ",", bool percent = false, bool isUseDot = false)
	{
		if (isUseDot)
			separator = ".";
		double rounded = Math.Round(Math.Abs(number), 2);
		double whole = Math.Floor(rounded);
		string text = GroupDigits(whole.ToString("0", CultureInfo.InvariantCulture), separator);
		string fraction = (rounded - whole).ToString("0.##", CultureInfo.InvariantCulture);
		if (fraction.Length > 1)
			text += fraction.Substring(1);
		return (number < 0 && rounded > 0 ? "-" : string.Empty) + text + (percent ? "%" : string.Empty);
	}

	static string GroupDigits(string digits, string separator)
	{
		var builder = new StringBuilder();
		for (int i = 0; i < digits.Length; i++)
		{
			if (i > 0 && (digits.Length - i) % 3 == 0)
				builder.Append(separator);
			builder.Append(digits[i]);
		}
		return builder.ToString();
	}

	public static string FormatAwardCountWithSeparator(double count)
	{
		return "x" + FormatNumberWithSeparator(count);
	}

	public static string FormatAwardValueWithSeparator(double value)
	{
		return "+" + FormatNumberWithSeparator(value);
	}

	public static string FormatPercent(string value)
	{
		return value + "%";
	}

	/// <summary>
	/// A number below the threshold is written in full; from the threshold up it is shortened to
	/// thousands (K), millions (M) or billions (B), with one decimal when withFraction is set.
	/// For example 123456 gives "123K", or "123.4K" with the fraction.
	/// </summary>
	public static string ConvertIntNumberToString(this long number, long threshold = 1000, bool withFraction = false)
	{
		long magnitude = Math.Abs(number);
		if (magnitude < threshold || magnitude < 1000)
			return number.ToString(CultureInfo.InvariantCulture);
		string suffix = "K";
		long unit = 1000;
		if (magnitude >= 1000000000)
		{
			suffix = "B";
			unit = 1000000000;
		}
		else if (magnitude >= 1000000)
		{
			suffix = "M";
			unit = 1000000;
		}
		string text = (magnitude / unit).ToString(CultureInfo.InvariantCulture);
		long tenth = magnitude % unit / (unit / 10);
		if (withFraction && tenth > 0)
			text += "." + tenth.ToString(CultureInfo.InvariantCulture);
		return (number < 0 ? "-" : string.Empty) + text + suffix;
	}

	public static string ConvertDoubleNumberToString(double number, long threshold = 1000)
	{
		return ConvertIntNumberToString((long)Math.Floor(number), threshold);
	}

	public static string MD5(string text)
	{
		using (var md5 = System.Security.Cryptography.MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
			var builder = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
				builder.Append(b.ToString("x2"));
			return builder.ToString();
		}
	}

	public static bool HasFlag<T>(T value, T flag) where T : struct, IConvertible
	{
		long bits = Convert.ToInt64(flag);
		return (Convert.ToInt64(value) & bits) == bits;
	}

	public static int Clamp(int value, int min, int max)
	{
		return value < min ? min : value > max ? max : value;
	}

	public static float Clamp01(float value)
	{
		return value < 0f ? 0f : value > 1f ? 1f : value;
	}

	public static bool Approximately(double a, double b)
	{
		return Math.Abs(a - b) < Math.Max(1E-06 * Math.Max(Math.Abs(a), Math.Abs(b)), double.Epsilon * 8);
	}

	/// <summary>
	/// Moves from toward to by at most speed units a second, and lands exactly on it.
	/// </summary>
	public static float Lerp(float from, float to, float speed)
	{
		return Mathf.MoveTowards(from, to, speed * Time.deltaTime);
	}

	public static Vector3 Lerp(Vector3 from, Vector3 to, float speed)
	{
		return Vector3.MoveTowards(from, to, speed * Time.deltaTime);
	}

	#endregion

	#region Time

	public static DateTime UnixTimeToLocal(double unixTime)
	{
		return UnixEpoch.AddSeconds(unixTime).ToLocalTime();
	}

	public static DateTime ConvertUnixTimeToLocalDateTime(double unixTime)
	{
		return UnixTimeToLocal(unixTime);
	}

	#endregion

	#region Texts

	public static string CoordToUIString(this Point point, bool withKingdom = true)
	{
		if (point == null)
			return string.Empty;
		string coords = string.Format("X:{0} Y:{1}", point.X, point.Y);
		return withKingdom ? string.Format("K:{0} {1}", point.Z, coords) : coords;
	}

	/// <summary>
	/// Turns the position tags "[mp=X:Y:Z]caption[/mp]" of a chat text into underlined NGUI links
	/// "[url=X:Y:Z]", which the message opens as that map position.
	/// </summary>
	public static string ParseChatPositions(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		return ChatPositionRegex.Replace(text, "[u][url=$1:$2:$3]$4[/url][/u]");
	}

	/// <summary>
	/// A language text keeps its line breaks as the two characters "\n"; NGUI needs real ones.
	/// </summary>
	public static string LocalizedToNGUIString(string text)
	{
		return text == null ? string.Empty : text.Replace("\\n", "\n");
	}

	public static string stripMultipleSpaces(string text)
	{
		return MultipleSpacesRegex.Replace(text, " ");
	}

	public static string ColorToHex(Color color)
	{
		return string.Format("[{0:X2}{1:X2}{2:X2}]", (int)Mathf.Round(Mathf.Clamp01(color.r) * 255f), (int)Mathf.Round(Mathf.Clamp01(color.g) * 255f), (int)Mathf.Round(Mathf.Clamp01(color.b) * 255f));
	}

	/// <summary>
	/// A message may hold line breaks and tabs, but no other control characters and no surrogate halves
	/// (emoji and other symbols outside the basic plane).
	/// </summary>
	public static bool IsAcceptableSymbolForText(this char c)
	{
		if (c == '\n' || c == '\r' || c == '\t')
			return true;
		return !char.IsControl(c) && !char.IsSurrogate(c);
	}
	#endregion

	#region Boosts

	/// <summary>
	/// The city skin boosts are CitySkin itself and the CitySkin... codes 55 to 63 and 66 to 82.
	/// </summary>
	public static bool IsCitySkinBoost(BoostType type)
	{
		return type == BoostType.CitySkin
			|| (type >= BoostType.CitySkinConstructSpeed && type <= BoostType.CitySkinProductionResources)
			|| (type >= BoostType.CitySkinFoodProduction && type <= BoostType.CitySkinSpyHealth);
	}

	#endregion

	#region Widgets

	public static void AttachToParent(Transform child, Transform parent)
	{
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one;
		if (parent != null)
			child.gameObject.layer = parent.gameObject.layer;
	}

	/// <summary>
	/// Screen pixels as units of the map camera.
	/// </summary>
	public static float ViewportToPixel(float pixels)
	{
		Camera camera = Camera.main;
		if (camera == null || !camera.orthographic || Screen.height == 0)
			return pixels;
		return pixels * 2f * camera.orthographicSize / Screen.height;
	}

	public static bool IsLeftAnchor(UIWidget widget)
	{
		UIWidget.Pivot pivot = widget.pivot;
		return pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.BottomLeft;
	}

	public static bool IsRightAnchor(UIWidget widget)
	{
		UIWidget.Pivot pivot = widget.pivot;
		return pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.BottomRight;
	}

	public static bool IsTopAnchor(UIWidget widget)
	{
		UIWidget.Pivot pivot = widget.pivot;
		return pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.TopRight;
	}

	public static bool IsBottomAnchor(UIWidget widget)
	{
		UIWidget.Pivot pivot = widget.pivot;
		return pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.BottomRight;
	}

	/// <summary>
	/// The local position of the widget's pivot for its top left corner at x, y (y up).
	/// </summary>
	public static Vector3 GetWidgetPosition(int x, int y, UIWidget widget)
	{
		float px = x;
		float py = y;
		if (IsRightAnchor(widget))
			px += widget.width;
		else if (!IsLeftAnchor(widget))
			px += widget.width / 2f;
		if (IsBottomAnchor(widget))
			py -= widget.height;
		else if (!IsTopAnchor(widget))
			py -= widget.height / 2f;
		return new Vector3(px, py, widget.transform.localPosition.z);
	}

	#endregion

	#region Nested dictionaries

	/// <summary>
	/// The dictionary stored under key, made when missing.
	/// </summary>
	public static Dictionary<TNext, object> GetOrCreateDic<TKey, TNext>(Dictionary<TKey, object> dic, TKey key)
	{
		object value;
		var next = dic.TryGetValue(key, out value) ? value as Dictionary<TNext, object> : null;
		if (next == null)
		{
			next = new Dictionary<TNext, object>();
			dic[key] = next;
		}
		return next;
	}

	public static bool TryGetDic<TKey, TNext>(Dictionary<TKey, object> dic, TKey key, out Dictionary<TNext, object> next)
	{
		object value;
		next = dic != null && dic.TryGetValue(key, out value) ? value as Dictionary<TNext, object> : null;
		return next != null;
	}

	/// <summary>
	/// The level of dic for a whole set of keys (null is a set of its own); two sets with the same
	/// keys in the same order share the level.
	/// </summary>
	public static Dictionary<TKey, object> GetOrCreateDic<TKey>(Dictionary<TKey, object> dic, TKey[] keys)
	{
		Dictionary<string, object> sets = KeySets(dic);
		string name = KeySetName(keys);
		object value;
		var level = sets.TryGetValue(name, out value) ? (Dictionary<TKey, object>)value : null;
		if (level == null)
		{
			level = new Dictionary<TKey, object>();
			sets[name] = level;
		}
		return level;
	}

	/// <summary>
	/// Finds the level of dic for the set of keys and gives the first value of type TResult in it,
	/// which is what the writer stored there under its one fixed key.
	/// </summary>
	public static bool TryGetDic<TKey, TResult>(Dictionary<TKey, object> dic, TKey[] keys, out TResult result)
	{
		result = default(TResult);
		Dictionary<string, object> sets;
		object level;
		if (dic == null || !KeySetLevels.TryGetValue(dic, out sets) || !sets.TryGetValue(KeySetName(keys), out level))
			return false;
		foreach (object value in ((IDictionary)level).Values)
		{
			if (value is TResult)
			{
				result = (TResult)value;
				return true;
			}
		}
		return false;
	}

	static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, Dictionary<string, object>> KeySetLevels =
		new System.Runtime.CompilerServices.ConditionalWeakTable<object, Dictionary<string, object>>();

	static Dictionary<string, object> KeySets(object dic)
	{
		return KeySetLevels.GetValue(dic, d => new Dictionary<string, object>());
	}

	static string KeySetName<TKey>(TKey[] keys)
	{
		if (keys == null)
			return "null";
		var builder = new StringBuilder("[");
		foreach (TKey key in keys)
			builder.Append(key).Append(',');
		return builder.Append(']').ToString();
	}

	#endregion
}
