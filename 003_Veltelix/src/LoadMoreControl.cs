using EZData;

/// <summary>
/// The last row of a paged list: a button that asks for the next page, and a waiting text in its
/// place while the page is loading.
/// </summary>
public class LoadMoreControl : DynamicControl
{
    private readonly Property<string> _privateButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateLoadingTextProperty = new Property<string>();
    private readonly Property<bool> _privateIsWaitingProperty = new Property<bool>();

    public LoadMoreControl(string buttonText, string loadingText, string prefabName = null)
        : base(string.IsNullOrEmpty(prefabName) ? "Blocks/LoadMore" : prefabName)
    {
        ButtonText = buttonText;
        LoadingText = loadingText;
    }

    /// <summary>
    /// The button was pressed (not while waiting).
    /// </summary>
    public event EmptyHandler Clicked;

    public Property<string> ButtonTextProperty { get { return _privateButtonTextProperty; } }
    public string ButtonText
    {
        get { return ButtonTextProperty.GetValue(); }
        set { ButtonTextProperty.SetValue(value); }
    }

    public Property<string> LoadingTextProperty { get { return _privateLoadingTextProperty; } }
    public string LoadingText
    {
        get { return LoadingTextProperty.GetValue(); }
        set { LoadingTextProperty.SetValue(value); }
    }

    /// <summary>
    /// A page is being loaded: the waiting text shows instead of the button.
    /// </summary>
    public Property<bool> IsWaitingProperty { get { return _privateIsWaitingProperty; } }
    public bool IsWaiting
    {
        get { return IsWaitingProperty.GetValue(); }
        set { IsWaitingProperty.SetValue(value); }
    }

    public void Click()
    {
        if (IsWaiting)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        IsWaiting = true;
        if (Clicked != null)
        {
            Clicked();
        }
    }
}
