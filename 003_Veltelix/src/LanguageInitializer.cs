using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the language file into Language: the player's chosen language, or the device's when it is
/// one the game knows, or English. The files lie in StreamingAssets/Languages, one per language
/// (ru.json, en.json…), each an object of text ids; a language without a file shows the English
/// texts.
/// </summary>
public static class LanguageInitializer
{
	public const string DefaultLanguage = "en";

	private const string LanguageKey = "Language";

	private static readonly string[][] Names =
	{
		new[] { "ru", "Русский" },
		new[] { "en", "English" },
		new[] { "sp", "Español" },
		new[] { "de", "Deutsch" },
		new[] { "fr", "Français" },
		new[] { "it", "Italiano" },
		new[] { "jp", "日本語" },
		new[] { "kr", "한국어" },
		new[] { "tr", "Türkçe" }
	};

	private static bool _isInitialized;

	/// <summary>
	/// Raised after a language has been loaded, the first one included.
	/// </summary>
	public static event EmptyHandler LanguageChanged;

	public static string currentLang { get; private set; }

	public static string[] knownLanguages
	{
		get { return Parameters.KnownLanguages; }
	}

	/// <summary>
	/// Loads the language once; later calls do nothing unless they name another language.
	/// </summary>
	public static void Init(string language = null)
	{
		if (_isInitialized && (language == null || language == currentLang))
		{
			return;
		}

		if (language == null)
		{
			language = PlayerPrefs.GetString(LanguageKey, systemLanguage());
		}
		if (System.Array.IndexOf(knownLanguages, language) < 0)
		{
			language = DefaultLanguage;
		}

		string path = Path.Combine(Path.Combine(Application.streamingAssetsPath, "Languages"), language + ".json");
		if (!File.Exists(path))
		{
			Debug.LogWarning("No texts for language '" + language + "', English is shown");
			path = Path.Combine(Path.Combine(Application.streamingAssetsPath, "Languages"), DefaultLanguage + ".json");
		}

		Language.initialize(File.ReadAllText(path));
		currentLang = language;
		_isInitialized = true;
		if (LanguageChanged != null)
		{
			LanguageChanged();
		}
	}

	/// <summary>
	/// Keeps the choice for the next start and loads the language at once.
	/// </summary>
	public static void ChangeLanguage(string language)
	{
		if (language == currentLang)
		{
			return;
		}

		PlayerPrefs.SetString(LanguageKey, language);
		PlayerPrefs.Save();
		Init(language);
	}

	/// <summary>
	/// The game's code for the device language, English when the game does not know it.
	/// </summary>
	public static string systemLanguage()
	{
		switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
		{
			case "ru":
				return "ru";
			case "es":
				return "sp";
			case "de":
				return "de";
			case "fr":
				return "fr";
			case "it":
				return "it";
			case "ja":
				return "jp";
			case "ko":
				return "kr";
			case "tr":
				return "tr";
		}
		return DefaultLanguage;
	}

	/// <summary>
	/// The language's name in that language.
	/// </summary>
	public static string getLanguageName(string language)
	{
		foreach (string[] name in Names)
		{
			if (name[0] == language)
			{
				return name[1];
			}
		}
		return language;
	}

	/// <summary>
	/// The sprite of the language's flag.
	/// </summary>
	public static string getLanguageIcons(string language)
	{
		return "flag_" + language;
	}
}
