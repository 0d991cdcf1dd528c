/*
 * A throne battle award row. Its title comes from a per-language format string, and its count is
 * shown only when positive.
 */
using EZData;
using UnityEngine;

public class ThroneBattleAwardListItemControl : DynamicControl
{
	private readonly ThroneBattlePresentDescriptionData _presentDescription;

    private readonly Property<string> _privateTitleProperty = new Property<string>();

	public Property<string> TitleProperty
	{
	    get { return _privateTitleProperty; }
	}

	public string Title
	{
	    get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
	}

	private readonly Property<string> _privateCountProperty = new Property<string>();

	public Property<string> CountProperty
	{
	    get { return _privateCountProperty; }
	}

	public string Count
	{
	    get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privatePresentIconProperty = new Property<Texture2D>();

	public Property<Texture2D> PresentIconProperty
	{
	    get { return _privatePresentIconProperty; }
	}

	public Texture2D PresentIcon
	{
	    get { return PresentIconProperty.GetValue(); }
        set { PresentIconProperty.SetValue(value); }
	}

	public ThroneBattleAwardListItemControl(ThroneBattlePresentDescriptionData presentDescription) : base("Competitions/ThroneBattle/ThroneBattleAwardListItemControl")
	{
		_presentDescription = presentDescription;
	}

	protected override void CreateControls()
	{
	    base.CreateControls();

		SetImage(PresentIconProperty, _presentDescription.ImagePath);
		// If there is no translation for the current language, the title becomes a visible
		// placeholder that names that language.
		var language = _presentDescription.Description.ContainsKey(LanguageInitializer.currentLang)
			? _presentDescription.Description[LanguageInitializer.currentLang]
			: "LOCALIZATION IS EMPTY FOR LANGUAGE " + LanguageInitializer.currentLang;
		// The value is wrapped in the dark red colour code and substituted for the format string's
		// first placeholder.
		Title = string.Format(language, "[8E0802]" + Helper.ConvertDoubleNumberToString(_presentDescription.Value) + "[-]");
		// A count of zero or less leaves the count text empty. Otherwise the count gets an "x"
		// prefix.
		Count = _presentDescription.Count > 0 ? "x" + Helper.ConvertIntNumberToString(_presentDescription.Count, 10000, true) : string.Empty;
	}
}
