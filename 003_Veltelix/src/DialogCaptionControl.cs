/*
 * Caption strip for dialogs. It holds the title text, passed through a shared formatter, and the
 * close-button visibility, and reports a preferred size of the configured width by 82. CloseClick
 * defers to a CloseClicked subscriber if there is one; otherwise it plays the close sound and goes
 * back one panel. Clean drops every subscriber.
 */
using EZData;

public class DialogCaptionControl : DialogControl
{
    /// <summary>
    /// Static and shared by all captions. It is resolved by the first constructor call, before that
    /// instance's Text setter uses it.
    /// </summary>
    private static DialogCaptionControlFormatter _formatter;

    private int _preferableWidth;

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();
    
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(_formatter.FormatText(value)); }
    }
    
    public Property<bool> CloseButtonVisibleProperty
    {
        get { return _privateCloseButtonVisibleProperty; }
    }

    private readonly Property<bool> _privateCloseButtonVisibleProperty = new Property<bool>();

    public bool CloseButtonVisible
    {
        get { return CloseButtonVisibleProperty.GetValue(); }
        set { CloseButtonVisibleProperty.SetValue(value); }
    }
    
    public override Point PreferableSize
    {
        get { return new Point(_preferableWidth, 82, 0); }
    }
    
    /// <summary>
    /// A null or empty prefab selects "DialogCaption2", and width defaults to 570. Null or empty
    /// text leaves Text unset. The close button starts visible.
    /// </summary>
    public DialogCaptionControl(string text = null, string prefab = null, int width = 570)
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "DialogCaption2")
    {
        if (_formatter == null)
        {
            _formatter = IoCSetup.Resolve<DialogCaptionControlFormatter>();
        }

        _preferableWidth = width;

        if (!string.IsNullOrEmpty(text))
        {
            Text = text;
        }
        CloseButtonVisible = true;
    }
    
    public event EmptyHandler CloseClicked;
    
    public void CloseClick()
    {
        // Any subscriber replaces the default behaviour entirely: no close sound and no
        // PanelManager.Back.
        if (CloseClicked != null)
        {
            CloseClicked();
            return;
        }

        SoundManager.Instance
            .PlaySoundByName("window_close", false, string.Empty);
        PanelManager.Back();
    }

    public override void Clean()
    {
        base.Clean();
        CloseClicked = null;
    }
}
