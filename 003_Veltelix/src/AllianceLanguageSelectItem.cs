/*
 * One language tile. It keeps the raw language code, shows a localized name and an icon looked up
 * from that code, and exposes a bindable active flag. ClickTile flips the flag itself and then
 * reports the code to whatever is assigned to OnClickEvent.
 */
using EZData;
using System;

public class AllianceLanguageSelectItem : DynamicControl
{
    public delegate void OnClick(string languageName);

    private readonly String _languageName;
    /// <summary>
    /// This is a public delegate field, not an event. ClickTile calls it directly, so it needs a
    /// subscriber before the tile can be clicked.
    /// </summary>
    public OnClick OnClickEvent;

    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
    private readonly Property<string> _privateLanguageNameProperty = new Property<string>();
    private readonly Property<string> _privateSpriteIconProperty = new Property<string>();

    public AllianceLanguageSelectItem(String languageName, bool isActive = false)
        : base("AlliancePanel/AllianceLanguageSelectItem")
    {
        // The active state is set before the icon and name lookups run.
        IsActive = isActive;
        SpriteIcon = LanguageInitializer.getLanguageIcons(languageName);
        _languageName = languageName;
        LanguageName = LanguageInitializer.getLanguageName(languageName);
    }

    public Property<Boolean> IsActiveProperty
    {
        get { return _privateIsActiveProperty; }
    }

    public Boolean IsActive
    {
        get { return IsActiveProperty.GetValue(); }
        set { IsActiveProperty.SetValue(value); }
    }

    public Property<string> LanguageNameProperty
    {
        get { return _privateLanguageNameProperty; }
    }

    public string LanguageName
    {
        get { return LanguageNameProperty.GetValue(); }
        set { LanguageNameProperty.SetValue(value); }
    }

    public Property<string> SpriteIconProperty
    {
        get { return _privateSpriteIconProperty; }
    }

    public string SpriteIcon
    {
        get { return SpriteIconProperty.GetValue(); }
        set { SpriteIconProperty.SetValue(value); }
    }

    public void ClickTile()
    {
        // The local toggle happens before the callback fires, so the list's handler can overwrite
        // it.
        IsActive = !IsActive;
        OnClickEvent(_languageName);
    }

    /// <summary>
    /// Returns the raw code given to the constructor, not the display text in LanguageName. The
    /// list's OnClick compares against this value.
    /// </summary>
    public String Language
    {
        get { return _languageName; }
    }
}
