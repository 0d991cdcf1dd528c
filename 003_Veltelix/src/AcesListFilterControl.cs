/*
 * Holds the two choices of the ace list filter, pantheon and ace state, each as a list of search
 * models with one selected. CreateControls builds the models from the enum values and restores the
 * last selection from PlayerPrefs. A choice made in a SelectFilterDialog is stored, written back
 * to PlayerPrefs and reported through FilterEvent. Both pref keys are registered at startup to be
 * reset when the user changes.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Pantheon;
using UnityEngine;

/// <summary>
/// Common aces list filter.
/// </summary>
public class AcesListFilterControl : DynamicControl
{
    /// <summary>
    /// The order of these values must match the texts array in InitializeModels, which labels them
    /// by position.
    /// </summary>
    public enum AceStateFilterType
    {
        All = 0,
        Available = 1,
        Unavailable = 2
    }

    private const string ACE_PANTHEON_PREF_KEY = "acePantheonPrefKey";
    private const string ACE_FILTER_TYPE_PREF_KEY = "aceFilterTypePrefKey";

    public AcesListFilterControl() : base("Aces/List/AcesListFilterControl")
    {
    }

    private List<PantheonTypeSearchModel> _pantheonSearchModels;
    private List<AcesFilterTypeSearchModel> _acesfilterTypeSearchModels;

    private PantheonTypeSearchModel _selectedPantheon;
    private AcesFilterTypeSearchModel _selectedAceFilterType;

    private readonly EZData.Property<string> _privatePantheonNameProperty = new EZData.Property<string>();
    public EZData.Property<string> PantheonNameProperty
    {
        get
        {
            return _privatePantheonNameProperty;
        }
    }

    public string PantheonName
    {
        get
        {
            return PantheonNameProperty.GetValue();
        }
        set
        {
            PantheonNameProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateAcesFilterTypeNameProperty = new EZData.Property<string>();
    public EZData.Property<string> AcesFilterTypeNameProperty
    {
        get
        {
            return _privateAcesFilterTypeNameProperty;
        }
    }

    public string AcesFilterTypeName
    {
        get
        {
            return AcesFilterTypeNameProperty.GetValue();
        }
        set
        {
            AcesFilterTypeNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Raised after either selection changes; AcesListContent listens to it to reapply the filter.
    /// </summary>
    public event EmptyHandler FilterEvent;

    #region Events
    /// <summary>
    /// The dialog receives the current selection, all models and a callback that applies the chosen
    /// model.
    /// </summary>
    public void PantheonClick()
    {
        var data = new PanelData();
        data.Set("title", Language.PantheonAes.PantheonType_Caption);
        data.Set("activeSearchModel", _selectedPantheon);
        data.Set("allSearchModel", _pantheonSearchModels);
        data.Set("filter", new ParameterHandler<PantheonTypeSearchModel>(SelectPantheonHandler));

        SoundManager.Instance.PlaySoundByName("click_base", false);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectFilterDialog<PantheonTypeSearchModel, SearchFilterElementControl>>(), data);
    }

    public void AcesTypeClick()
    {
        var data = new PanelData();
        data.Set("title", Language.PantheonAes.Aes_Caption);
        data.Set("activeSearchModel", _selectedAceFilterType);
        data.Set("allSearchModel", _acesfilterTypeSearchModels);
        data.Set("filter", new ParameterHandler<AcesFilterTypeSearchModel>(SelectAceFilterTypeHandler));

        SoundManager.Instance.PlaySoundByName("click_base", false);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectFilterDialog<AcesFilterTypeSearchModel, SearchFilterElementControl>>(), data);
    }
    #endregion

    /// <summary>
    /// Valid only after CreateControls has selected a model.
    /// </summary>
    public PantheonType PantheonFilter
    {
        get
        {
            return _selectedPantheon.Key;
        }
    }

    public AceStateFilterType AceStateFilter
    {
        get
        {
            return _selectedAceFilterType.Key;
        }
    }

    #region Base
    protected override void CreateControls()
    {
        base.CreateControls();
        InitializeModels();
    }
    #endregion

    /// <summary>
    /// Must run before PantheonFilter or AceStateFilter is read, because it sets both selected
    /// models.
    /// </summary>
    protected void InitializeModels()
    {
        var pantheonEnums = System.Enum.GetValues(typeof(PantheonType));
        _pantheonSearchModels = new List<PantheonTypeSearchModel>(pantheonEnums.Length);
        // The first enum value gets the shared All caption. Every other value takes its title from
        // PantheonType_Name at the same position, and that position is also the model id.
        for (var i = 0; i < pantheonEnums.Length; ++i)
        {
            _pantheonSearchModels.Add
            (
                new PantheonTypeSearchModel
                (
                    (PantheonType)pantheonEnums.GetValue(i),
                    i == 0 ? Language.Forge_Dialog.All : Language.PantheonAes.PantheonType_Name[i].Value,
                    i
                )
            );
        }

        // The saved value, or 0 when none is stored, selects the initial model by key.
        SetPantheon(_pantheonSearchModels.Find(m => m.Key == GetDefaultPantheon()));

        var aceFilterTypes = System.Enum.GetValues(typeof(AceStateFilterType));
        _acesfilterTypeSearchModels = new List<AcesFilterTypeSearchModel>(aceFilterTypes.Length);
        // Indexed by position in enum order: All, Available, Unavailable.
        string[] texts = {Language.Forge_Dialog.All, Language.PantheonAes.CanToSummon, Language.PantheonAes.CannotToSummon};
        for (var i = 0; i < aceFilterTypes.Length; ++i)
        {
            _acesfilterTypeSearchModels.Add
            (
                new AcesFilterTypeSearchModel
                (
                    (AceStateFilterType)aceFilterTypes.GetValue(i),
                    texts[i]
                )
            );
        }

        SetAceFilterType(_acesfilterTypeSearchModels.Find(m => m.Key == GetDefaultFilterType()));
    }
    
    /// <summary>
    /// Writes to PlayerPrefs on every call, including the initial restore.
    /// </summary>
    protected virtual void SetPantheon(PantheonTypeSearchModel pantheon)
    {
        _selectedPantheon = pantheon;
        PantheonName = _selectedPantheon.Title;
        PlayerPrefs.SetInt(ACE_PANTHEON_PREF_KEY, (int)_selectedPantheon.Key);
    }

    protected virtual void SetAceFilterType(AcesFilterTypeSearchModel filterType)
    {
        _selectedAceFilterType = filterType;
        AcesFilterTypeName = _selectedAceFilterType.Title;
        PlayerPrefs.SetInt(ACE_FILTER_TYPE_PREF_KEY, (int)_selectedAceFilterType.Key);
    }
    
    private void SelectPantheonHandler(PantheonTypeSearchModel v)
    {
        SetPantheon(v);
        RaiseSearchEvent();
    }

    private void SelectAceFilterTypeHandler(AcesFilterTypeSearchModel v)
    {
        SetAceFilterType(v);
        RaiseSearchEvent();
    }

    private void RaiseSearchEvent()
    {
        // The null check avoids invoking an event that has no subscribers.
        if (FilterEvent != null)
        {
            FilterEvent();
        }
    }

    protected PantheonType GetDefaultPantheon()
    {
        return (PantheonType)PlayerPrefs.GetInt(ACE_PANTHEON_PREF_KEY, 0);
    }

    protected AceStateFilterType GetDefaultFilterType()
    {
        return (AceStateFilterType)PlayerPrefs.GetInt(ACE_FILTER_TYPE_PREF_KEY, 0);
    }

    /// <summary>
    /// Unity calls this once at startup, so the keys are registered before any filter is created.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void RegisterToResetPrefs()
    {
        Game.RegisterPrefsKeyToResetOnUserChanged(ACE_PANTHEON_PREF_KEY);
        Game.RegisterPrefsKeyToResetOnUserChanged(ACE_FILTER_TYPE_PREF_KEY);
    }
}
