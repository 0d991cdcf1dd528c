using EZData;

/// <summary>
/// Caption bar of a CaptionPanel: its text and the back and close buttons. Without a subscriber
/// back goes back one panel and close closes them all (or goes back, with the panel's BackOnClose).
/// </summary>
public class PanelCaptionControl : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<bool> _privateCloseButtonVisibleProperty = new Property<bool>();

    public PanelCaptionControl() : base("PanelCaption")
    {
        CloseButtonVisible = true;
    }

    public event EmptyHandler BackClickEvent;
    public event EmptyHandler CloseClickEvent;

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<bool> CloseButtonVisibleProperty
    {
        get { return _privateCloseButtonVisibleProperty; }
    }

    public bool CloseButtonVisible
    {
        get { return CloseButtonVisibleProperty.GetValue(); }
        set { CloseButtonVisibleProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(0, 80); }
    }

    public void BackClick()
    {
        if (BackClickEvent != null)
        {
            BackClickEvent();
            return;
        }
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
        PanelManager.Back();
    }

    public void CloseClick()
    {
        if (CloseClickEvent != null)
        {
            CloseClickEvent();
            return;
        }
        var panel = ParentPanel as CaptionPanel;
        if (panel != null && panel.Close())
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
        if (panel != null && panel.BackOnClose)
        {
            PanelManager.Back();
        }
        else
        {
            PanelManager.CloseAll();
        }
    }

    /// <summary>
    /// Drops the handlers of the panel that used this bar.
    /// </summary>
    public void ResetEvents()
    {
        BackClickEvent = null;
        CloseClickEvent = null;
        CloseButtonVisible = true;
    }
}
