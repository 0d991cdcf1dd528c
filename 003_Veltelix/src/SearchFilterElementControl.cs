/// <summary>
/// A selectable filter tile tied to one SearchModel. The constructor copies the model's title into
/// the on, off and plain text properties and sets the starting active flag, and the view binds to
/// those EZData properties. Activate sets the flag, plays a click sound and passes the model to
/// OnSearchFilterChange when a handler is set. Deactivate only clears the flag and raises nothing.
/// </summary>
public class SearchFilterElementControl : DynamicControl
{
    public delegate void OnSearchFilterChangeDel(SearchModel model);

    /// <summary>
    /// This is a public delegate field, not an event, so assigning to it replaces any earlier
    /// handler. Activate skips the call while it is null.
    /// </summary>
    public OnSearchFilterChangeDel OnSearchFilterChange;

    private readonly SearchModel _model;

    /// <summary>
    /// Uses the default select-tile prefab path; the other constructor takes a prefab name from the
    /// caller.
    /// </summary>
    public SearchFilterElementControl(SearchModel model, bool isTileActive)
        : this(model, isTileActive, "BuildingsPanel/Sentinel/SearchTab/Filter/SelectTile")
    {
    }

    public SearchFilterElementControl(SearchModel model, bool isTileActive, string prefabName)
        : base(prefabName)
    {
        _model = model;

        // All three texts start as the same title, so the tile shows the same label on or off
        // until a caller changes OnText or OffText.
        OnText = model.Title;
        OffText = model.Title;
        Text = model.Title;
        IsActive = isTileActive;
    }

    /// <summary>
    /// Each bindable value pairs a private EZData property with a plain wrapper whose get and set
    /// go through GetValue and SetValue on that same property.
    /// </summary>
    private readonly EZData.Property<string> _privateOffTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> OffTextProperty
    {
        get
        {
            return _privateOffTextProperty;
        }
    }
    public string OffText
    {
        get
        {
            return OffTextProperty.GetValue();
        }
        set
        {
            OffTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateOnTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> OnTextProperty
    {
        get
        {
            return _privateOnTextProperty;
        }
    }
    public string OnText
    {
        get
        {
            return OnTextProperty.GetValue();
        }
        set
        {
            OnTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateIsActiveProperty =
        new EZData.Property<bool>();
    public EZData.Property<bool> IsActiveProperty
    {
        get
        {
            return _privateIsActiveProperty;
        }
    }
    public bool IsActive
    {
        get
        {
            return IsActiveProperty.GetValue();
        }
        set
        {
            IsActiveProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }
    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }

    public void Activate()
    {
        IsActive = true;
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
        if (OnSearchFilterChange != null)
        {
            OnSearchFilterChange(_model);
        }
    }

    public void Deactivate()
    {
        IsActive = false;
    }
}
