/*
 * Builds a scrolling list of language tiles for choosing an alliance language and passes the
 * choice back through a callback. CreateControls reads the language list and current language from
 * the control's Data, starts the selection at the current language and sets the bound label texts,
 * then AddTiles fills the scroll. A click on any tile goes to OnClick, which stores the chosen
 * language and marks only the matching tiles active. AcceptButtonClick gives the stored selection
 * to the callback from the constructor and closes the panel.
 */
using EZData;
using System;
using System.Collections.Generic;
using UnityEngine;

internal class AllianceLanguageSelectContent : DynamicControl
{
    private readonly Property<bool> _privateIsLanguageSelectProperty = new Property<bool>();
    private readonly Property<string> _privateChangeLanguageDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateApplyButtonLabelProperty = new Property<string>();
    private readonly Collection<AllianceLanguageSelectItem> _privateLanguageSelectItems = new Collection<AllianceLanguageSelectItem>(false);
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateAcceptButtonTextProperty = new Property<string>();

    /// <summary>
    /// Receives the chosen language code when Accept is pressed; AllianceLanguageSelectDialog
    /// passes in the "action" callback from its Data.
    /// </summary>
    private readonly Action<string> _selectLanguage;
    /// <summary>
    /// Holds the language last picked on a tile. It starts as the current language, so accepting
    /// without a click returns that language unchanged.
    /// </summary>
    private string _selectedLanguage;

    private List<AllianceLanguageSelectItem> _items;

    private String[] _listLanguages;
    private String _currentLanguage;
    private Scroll _scroll;

    public AllianceLanguageSelectContent(Action<string> selectLanguage) : base("AlliancePanel/AllianceLanguageSelectPanel")
    {
        _selectLanguage = selectLanguage;
    }

    public Property<Boolean> IsLanguageSelectProperty
    {
        get { return _privateIsLanguageSelectProperty; }
    }

    public Boolean IsLanguageSelect
    {
        get { return IsLanguageSelectProperty.GetValue(); }
        set { IsLanguageSelectProperty.SetValue(value); }
    }

    public Property<string> ChangeLanguageDescriptionProperty
    {
        get { return _privateChangeLanguageDescriptionProperty; }
    }

    public string ChangeLanguageDescription
    {
        get { return ChangeLanguageDescriptionProperty.GetValue(); }
        set { ChangeLanguageDescriptionProperty.SetValue(value); }
    }

    public Property<string> ApplyButtonLabelProperty
    {
        get { return _privateApplyButtonLabelProperty; }
    }

    public string ApplyButtonLabel
    {
        get { return ApplyButtonLabelProperty.GetValue(); }
        set { ApplyButtonLabelProperty.SetValue(value); }
    }

    public Collection<AllianceLanguageSelectItem> LanguageSelectItems
    {
        get { return _privateLanguageSelectItems; }
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> AcceptButtonTextProperty
    {
        get { return _privateAcceptButtonTextProperty; }
    }

    public string AcceptButtonText
    {
        get { return AcceptButtonTextProperty.GetValue(); }
        set { AcceptButtonTextProperty.SetValue(value); }
    }

    public void AcceptButtonClick()
    {
        // The callback runs first, then the close sound plays and the panel navigates back.
        _selectLanguage(_selectedLanguage);
        SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
        PanelManager.Back();
    }

    public override Transform ContentTransform
    {
        get
        {
            return Find("SelectBlock/content");
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;

        IsLanguageSelect = false;

        // Both keys must be present in the Data given to this control, because AddTiles loops over
        // the list.
        _listLanguages = Data.Get<String[]>("languageList");
        _currentLanguage = Data.Get<String>("currentLanguage");
        _selectedLanguage = _currentLanguage;

        Title = Language.Alliance_PlayerNotIn_Dialog.ParameterClanLanguageAllowsYouFindOutMainLanguageOfClan;
        ChangeLanguageDescription = Language.Settings_Dialog.SettingsToTakeEffectRestartApplication;
        ApplyButtonLabel = Language.Common.Restart;
        AcceptButtonText = Language.Common.Apply;

        AddTiles();
    }

    private void AddTiles()
    {
        _scroll = AddChild<Scroll>();

        _items = new List<AllianceLanguageSelectItem>();

        // Set current language Item first
        SetupLanguageSelectItem(LanguageInitializer.currentLang);

        foreach (var language in _listLanguages)
        {

            //  Skip current Language
            if (language == LanguageInitializer.currentLang)
                continue;

            SetupLanguageSelectItem(language);
        }

        // find index position of active tile (excluding inactive)
        int k = 0;
        // This loop stops at the first active tile. If no tile is active, k ends equal to the tile
        // count.
        foreach (AllianceLanguageSelectItem item in _items)
        {
            if (item.IsActive)
                break;

            k++;
        }

        // The scroll is refreshed after all tiles are added and before it scrolls to index k.
        _scroll.Update();
        _scroll.ScrollToItem(k);
    }

    private void SetupLanguageSelectItem(string lang)
    {
        // A tile starts active only when its code string equals the current language read from
        // Data.
        var languageSelectItem = new AllianceLanguageSelectItem(lang, lang == _currentLanguage);
        languageSelectItem.OnClickEvent += OnClick;
        _items.Add(languageSelectItem);
        // Each tile is kept in _items so OnClick can reach it, and is also added to the scroll for
        // display.
        _scroll.AddChild(languageSelectItem);
    }

    private void OnClick(string language)
    {
        _selectedLanguage = language;
        // Every tile's flag is reset from the selection, which overrides the toggle that ClickTile
        // already applied. For example, clicking a tile that is already active first flips it off,
        // then this line sets it back on.
        _items.ForEach(item => item.IsActive = item.Language == _selectedLanguage);
    }
}
