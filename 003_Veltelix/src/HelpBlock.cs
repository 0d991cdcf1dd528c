using System.Collections.Generic;
using EZData;
using SimpleJson;
using UnityEngine;

/// <summary>
/// The help and support links of the help screen. Their addresses come from main.json (the
/// preloader sets them); a per-language table, when main.json has one, is read by the language's
/// code, else the English or Russian address is used.
/// </summary>
public class HelpBlock : DynamicControl
{
	public static string FBGroupnUrl;
	public static string HelpUrlRu;
	public static string HelpUrlEn;
	public static string QuestionUrlRu;
	public static string QuestionUrlEn;
	public static bool SupportTiketSystemEnabled;
	public static string SupportTiketSystemUrl;

	private static readonly Dictionary<string, string> NewHelpUrls = new Dictionary<string, string>();
	private static readonly Dictionary<string, string> NewQuestionUrls = new Dictionary<string, string>();

	/// <summary>
	/// The code of the language the texts are shown in ("en", "ru"…).
	/// </summary>
	public static string LanguageCode = "en";

	private readonly Property<string> _privateHelpTextProperty = new Property<string>();

	public HelpBlock() : base("Help/HelpBlock")
	{
	}

	public Property<string> HelpTextProperty { get { return _privateHelpTextProperty; } }

	public string HelpText
	{
		get { return HelpTextProperty.GetValue(); }
		set { HelpTextProperty.SetValue(value); }
	}

	public static void SetNewHelpURL(JSONNode urls)
	{
		Fill(NewHelpUrls, urls);
	}

	public static void SetNewnewQuestionURL(JSONNode urls)
	{
		Fill(NewQuestionUrls, urls);
	}

	private static void Fill(Dictionary<string, string> table, JSONNode urls)
	{
		table.Clear();
		var json = urls as JSONClass;
		if (json == null)
			return;
		foreach (KeyValuePair<string, JSONNode> pair in json)
		{
			table[pair.Key] = pair.Value.Value;
		}
	}

	private static string Pick(Dictionary<string, string> table, string ru, string en)
	{
		string url;
		if (table.TryGetValue(LanguageCode, out url) && !string.IsNullOrEmpty(url))
			return url;
		return LanguageCode == "ru" ? ru : en;
	}

	public static string HelpUrl
	{
		get { return Pick(NewHelpUrls, HelpUrlRu, HelpUrlEn); }
	}

	/// <summary>
	/// The ticket system takes the questions when main.json turns it on.
	/// </summary>
	public static string QuestionUrl
	{
		get { return SupportTiketSystemEnabled && !string.IsNullOrEmpty(SupportTiketSystemUrl) ? SupportTiketSystemUrl : Pick(NewQuestionUrls, QuestionUrlRu, QuestionUrlEn); }
	}

	/// <summary>
	/// Opens the support address outside the game; fromError tells it comes from a connection error.
	/// </summary>
	public static void OpenQuestionWindow(bool fromError = false)
	{
		if (!string.IsNullOrEmpty(QuestionUrl))
			Application.OpenURL(QuestionUrl);
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		HelpText = Language.Menu_Dialog.Help;
	}

	public void HelpClick()
	{
		if (!string.IsNullOrEmpty(HelpUrl))
			Application.OpenURL(HelpUrl);
	}

	public void QuestionClick()
	{
		OpenQuestionWindow();
	}

	public void FBGroupClick()
	{
		if (!string.IsNullOrEmpty(FBGroupnUrl))
			Application.OpenURL(FBGroupnUrl);
	}
}
