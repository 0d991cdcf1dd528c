/*
 * Reads the monster's entries from the panel data once, when the controls are built, and writes
 * them to the bound properties the prefab shows. Nothing refreshes them afterwards. CloseClick
 * goes back to the previous panel.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// Details of a monster from a report (PanelData "names", "descriptions", "level", "iconUrl",
/// "MonsterHealth" and "MaxHealth"): its name and description in the current language, its level,
/// its picture and its health left.
/// </summary>
public class MonsterDetailsPanel : DynamicDialog
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<int> _privateLevelProperty = new Property<int>();
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	private readonly Property<float> _privateHealthProperty = new Property<float>();
	private readonly Property<string> _privateHealthTextProperty = new Property<string>();

	public MonsterDetailsPanel()
		: base("World/MonsterDetailsPanel")
	{
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	public Property<int> LevelProperty { get { return _privateLevelProperty; } }
	public int Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

	public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }

	public Property<float> HealthProperty { get { return _privateHealthProperty; } }
	public float Health { get { return HealthProperty.GetValue(); } set { HealthProperty.SetValue(value); } }

	public Property<string> HealthTextProperty { get { return _privateHealthTextProperty; } }
	public string HealthText { get { return HealthTextProperty.GetValue(); } set { HealthTextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// Names and descriptions are dictionaries keyed by language code; GetText picks the one
		// for LanguageInitializer.currentLang.
		Name = GetText(Data.Get<Dictionary<string, string>>("names"));
		Description = GetText(Data.Get<Dictionary<string, string>>("descriptions"));
		Level = Data.Get<int>("level");
		// The icon arrives as a URL string, so it is passed to SetImage with IconProperty and not
		// set through a Texture2D setter.
		SetImage(IconProperty, Data.Get<string>("iconUrl"));
		double health = Data.Get<double>("MonsterHealth");
		double maxHealth = Data.Get<double>("MaxHealth");
		// Health is a fraction of the maximum: 250 of 1000 gives 0.25. A zero or negative maximum
		// gives 0 instead of a division by zero.
		Health = maxHealth > 0 ? (float)(health / maxHealth) : 0f;
		// The text keeps both raw numbers, formatted with separators, even when the fraction above
		// falls back to 0.
		HealthText = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(health), Helper.FormatNumberWithSeparator(maxHealth));
	}

	public void CloseClick()
	{
		PanelManager.Back();
	}

	private static string GetText(Dictionary<string, string> texts)
	{
		// A null dictionary or one with no entry for the current language gives an empty string,
		// not an exception. No other language is tried.
		return texts != null && texts.ContainsKey(LanguageInitializer.currentLang) ? texts[LanguageInitializer.currentLang] : string.Empty;
	}
}
