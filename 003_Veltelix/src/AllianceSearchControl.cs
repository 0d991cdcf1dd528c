/*
 * Drives an alliance search panel. It holds bindable text and flags for the name field, info line,
 * button title, selected language and selected status, and turns them into an
 * AllianceSearchFilter. CreateControls sets defaults, hooks the child input's Changed event and
 * builds the language and status lists, restoring the last choices from PlayerPrefs. Editing the
 * input raises OnChangedEvent with a filter built from the current text, while picking a language
 * or status in a dialog, or a SearchClick that passes the length check, raises OnSearchEvent with
 * GetFilter. Every SetLanguage and SetStatus writes the choice back to PlayerPrefs, so the next
 * panel starts from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Braredex.Vikings.Server.API;

public class AllianceSearchControl : DynamicControl {
    #region events

    public event ParameterHandler<AllianceSearchFilter> OnSearchEvent;
    public event ParameterHandler<AllianceSearchFilter> OnChangedEvent;

    #endregion

    #region Properties

    /// <summary>
    /// Each property below pairs a read-only EZData.Property, exposed for binding, with a plain
    /// wrapper that reads and writes its value through GetValue and SetValue.
    /// </summary>
    private readonly EZData.Property<string> _privateAllyNameProperty = new EZData.Property<string>();

    public EZData.Property<string> AllyNameProperty
    {
        get
        {
            return this._privateAllyNameProperty;
        }
    }

    public string AllyName
    {
        get
        {
            return this.AllyNameProperty.GetValue();
        }

        set
        {
            this.AllyNameProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateInfoTitleProperty = new EZData.Property<string>();

    public EZData.Property<string> InfoTitleProperty
    {
        get
        {
            return this._privateInfoTitleProperty;
        }
    }

    public string InfoTitle
    {
        get
        {
            return this.InfoTitleProperty.GetValue();
        }

        set
        {
            this.InfoTitleProperty.SetValue(value);
        }
    }


    private readonly EZData.Property<string> _privateSearchBtnTitleProperty = new EZData.Property<string>();

    public EZData.Property<string> SearchBtnTitleProperty
    {
        get
        {
            return this._privateSearchBtnTitleProperty;
        }
    }

    public string SearchBtnTitle
    {
        get
        {
            return this.SearchBtnTitleProperty.GetValue();
        }

        set
        {
            this.SearchBtnTitleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateLanguageNameProperty = new EZData.Property<string>();

    public EZData.Property<string> LanguageNameProperty
    {
        get
        {
            return this._privateLanguageNameProperty;
        }
    }

    public string LanguageName
    {
        get
        {
            return this.LanguageNameProperty.GetValue();
        }

        set
        {
            this.LanguageNameProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateLanguageIconProperty = new EZData.Property<string>();

    public EZData.Property<string> LanguageIconProperty
    {
        get
        {
            return this._privateLanguageIconProperty;
        }
    }

    public string LanguageIcon
    {
        get
        {
            return this.LanguageIconProperty.GetValue();
        }

        set
        {
            this.LanguageIconProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateVisibleLanguageIconProperty = new EZData.Property<bool>();

    public EZData.Property<bool> VisibleLanguageIconProperty
    {
        get
        {
            return this._privateVisibleLanguageIconProperty;
        }
    }

    public bool VisibleLanguageIcon
    {
        get
        {
            return this.VisibleLanguageIconProperty.GetValue();
        }

        set
        {
            this.VisibleLanguageIconProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateStatusNameProperty = new EZData.Property<string>();

    public EZData.Property<string> StatusNameProperty
    {
        get
        {
            return this._privateStatusNameProperty;
        }
    }

    public string StatusName
    {
        get
        {
            return this.StatusNameProperty.GetValue();
        }

        set
        {
            this.StatusNameProperty.SetValue(value);
        }
    }

    #endregion

    /// <summary>
    /// PlayerPrefs keys under which the last chosen language key and status Id are kept between
    /// sessions.
    /// </summary>
    private const string ALLIACE_LANGUAGE_PREF_KEY = "allyLangPrefKey";
    private const string ALLIACE_TYPE_PREF_KEY = "allyTypePrefKey";

    private UIInputEx _input;

    #region models

    protected List<LanguageSearchModel> _languageSearchModels;
    protected List<StatusSearchModel> _statusSearchModels;
    protected LanguageSearchModel _selectedLanguage;
    protected StatusSearchModel    _selectedStatus;

    #endregion

    // Constructor
    public AllianceSearchControl() : base("AlliancePanel/AllianceSearchControl") { }

    /// <summary>
    /// Set by InputChangedHandler and cleared by SearchClick, so a search is attempted only once
    /// per edit of the text; pressing the button again without typing does nothing, even after the
    /// alert has been shown.
    /// </summary>
    private bool _searchInputChanged = false;
    public void SearchClick()
    {
        if(!_searchInputChanged)
            return;
        
        _searchInputChanged = false;

        // A name of 0 characters or more than 20 characters opens an alert whose close action
        // plays a sound and goes back. For example, a 21-character name is rejected and a
        // 1-character name is searched.
        if (AllyName.Length < 1 || AllyName.Length > 20)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention, 
                Language.Message.YouHaveToEnterAtLeast3Symbols,
                    delegate
                    {
                        SoundManager.Instance.PlaySoundByName("window_close");
                        PanelManager.Back();
                    }, 
                Language.Common.Close);
        } else
        {
            // Before a search by name, both filters are reset to their first entries, the
            // all-languages model and the status with Id 0, and these are also stored in
            // PlayerPrefs.
            SetLanguage(_languageSearchModels[0]);
            SetStatus(_statusSearchModels[0]);
            RaiseSearchEvent();
        }
    }

    /// <summary>
    /// Opens the selection dialog with the current and all language models, and
    /// SelectLanguageHandler receives the pick. Unlike StatusClick, it also passes withButton as
    /// true.
    /// </summary>
    public virtual void LanguageClick() {
        PanelData data = new PanelData();
        data.Set("title", Language.Alliance_PlayerNotIn_Dialog.ChooseClanLanguage);
        data.Set("activeSearchModel", _selectedLanguage);
        data.Set("allSearchModel", _languageSearchModels);
        data.Set("filter", new ParameterHandler<LanguageSearchModel>(SelectLanguageHandler));        
        data.Set("withButton", true);
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectFilterDialog<LanguageSearchModel, SelectLanuageElementControl>>(), data, -1f);
    }


    public virtual void StatusClick() {
        PanelData data = new PanelData();
        data.Set("title", Language.Alliance_PlayerIn_Dialog.ClanTypeCaption);
        data.Set("activeSearchModel", _selectedStatus);
        data.Set("allSearchModel", _statusSearchModels);
        data.Set("filter", new ParameterHandler<StatusSearchModel>(SelectStatusHandler));
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectFilterDialog<StatusSearchModel, SearchFilterElementControl>>(), data, -1f);
    }

    public override void Clean()
    {
        base.Clean();

        OnSearchEvent = null;
        OnChangedEvent = null;

        // The unhook is guarded because CreateControls returns without subscribing when no
        // UIInputEx child exists.
        if (_input != null)
            _input.Changed -= InputChangedHandler;
    }

    public virtual void SetFindedAlliances(int count)
    {
        // Puts count, wrapped in the same markup that SetMessage uses, into the localized
        // found-clans text as its first format argument.
        InfoTitle = String.Format(Language.Alliance_PlayerNotIn_Dialog.DataClanAreUpdatedEveryHourFoundClan, "[fffaad]" + count + "[-]");
    }

    public virtual void SetMessage(string message) {
        InfoTitle = "[fffaad]" + message + "[-]";   
    }

    /// <summary>
    /// Matches the language by Key and the status by Id, cast from filter.StatusType. Setting them
    /// stores both in PlayerPrefs but raises no event.
    /// </summary>
    public void SetFilter(AllianceSearchFilter filter) {

        AllyName = filter.AllianceName;
        SetLanguage(_languageSearchModels.Find(f => f.Key == filter.Language));
        SetStatus(_statusSearchModels.Find(f => f.Id == (int)filter.StatusType));
    }

    public AllianceSearchFilter GetFilter() {
        return CreateFilter(AllyName);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        SetFindedAlliances(0);
        SearchBtnTitle = Language.Common.Search;

        AllyName = string.Empty;

        // Without a UIInputEx child the method returns before InitializeModels, so the model lists
        // and selections stay unset.
        _input = Instance.GetComponentInChildren<UIInputEx>();
        if (_input == null) {
            return;
        }

        _input.Changed += InputChangedHandler;
        InitializeModels();
    }

    protected void InitializeModels()
    {
        string[] languages = Parameters.KnownLanguages;
        // The third constructor argument is the list count before each Add. For example, with
        // three known languages the capacity is 4 and the entries get indices 0 to 3, with the
        // null-key all-languages entry first.
        _languageSearchModels = new List<LanguageSearchModel>(languages.Length + 1);

        // default value
        _languageSearchModels.Add(new LanguageSearchModel(null, Language.Alliance_PlayerIn_Dialog.AllLanguages, _languageSearchModels.Count));

        foreach (var language in languages) {
            _languageSearchModels.Add(new LanguageSearchModel(language, LanguageInitializer.getLanguageName(language), _languageSearchModels.Count));
        }
        SetLanguage(_languageSearchModels.Find(m => m.Key == GetDefaultLanguage()));

        // Ids 0, 1 and 2 are cast directly to AllianceStatusType in CreateFilter, so they have to
        // keep lining up with that enum's values.
        _statusSearchModels = new List<StatusSearchModel>(3);
        _statusSearchModels.Add(new StatusSearchModel(Language.Alliance_PlayerIn_Dialog.ClanTypeCaption_Any, 0));
        _statusSearchModels.Add(new StatusSearchModel(Language.AnotherAlliance_Information_Dialog.Opened, 1));
        _statusSearchModels.Add(new StatusSearchModel(Language.Alliance_PlayerNotIn_Dialog.Closed, 2));

        SetStatus(_statusSearchModels.Find(m => m.Id == GetDefaultType()));
    }

    protected string GetDefaultLanguage()
    {
        // With no stored key, the current game language is returned. A stored empty string becomes
        // null, which selects the all-languages entry whose Key is null.
        string buf = PlayerPrefs.GetString(ALLIACE_LANGUAGE_PREF_KEY, LanguageInitializer.currentLang);
        return buf.Equals(string.Empty) ? null : buf;
    }

    protected int GetDefaultType()
    {
        // With no stored value it returns 1, which InitializeModels matches to the second status
        // entry.
        return PlayerPrefs.GetInt(ALLIACE_TYPE_PREF_KEY, 1);
    }

    protected virtual void SetLanguage(LanguageSearchModel language)
    {
        _selectedLanguage = language;
        LanguageName      = _selectedLanguage.Title;

        // The icon is shown only for a real language, because the all-languages entry has a null
        // Key.
        VisibleLanguageIcon = !(_selectedLanguage.Key == null);
        LanguageIcon        = LanguageInitializer.getLanguageIcons(_selectedLanguage.Key);

        PlayerPrefs.SetString(ALLIACE_LANGUAGE_PREF_KEY, _selectedLanguage.Key);
    }

    protected virtual void SetStatus(StatusSearchModel status)
    {
        _selectedStatus = status;
        StatusName      = _selectedStatus.Title;

        PlayerPrefs.SetInt(ALLIACE_TYPE_PREF_KEY, status.Id);
    }

    private void InputChangedHandler(object sender, EventArgs e)
    {
        _searchInputChanged = true;
        if(OnChangedEvent != null)
            OnChangedEvent(CreateFilter(_input.value));
    }

    protected void SelectLanguageHandler(LanguageSearchModel language)
    {
        // A pick from a dialog applies the choice and searches at once, without the name-length
        // check or the edit flag that SearchClick uses.
        SetLanguage(language);
        RaiseSearchEvent();
    }

    protected void SelectStatusHandler(StatusSearchModel status)
    {
        SetStatus(status);
        RaiseSearchEvent();
    }

    private void RaiseSearchEvent()
    {
        if (OnSearchEvent != null) {
            // GetFilter builds from AllyName, so the search carries the bound name together with
            // the current selections.
            OnSearchEvent(GetFilter());
        }
    }

    private AllianceSearchFilter CreateFilter(string allianceName)
    {
        // The status Id is cast straight to AllianceStatusType, and the language Key is passed as
        // is, so the all-languages choice sends null.
        return new AllianceSearchFilter(allianceName, _selectedLanguage.Key, (AllianceStatusType)_selectedStatus.Id);
    }
}
