using EZData;

/// <summary>
/// Full panel with a caption bar on top (text, back and close buttons); the controls that
/// subclasses add go below it.
/// </summary>
public class CaptionPanel : DynamicPanel
{
    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    public CaptionPanel(string prefabName = null) : base(prefabName)
    {
    }

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    /// <summary>
    /// The caption text; kept when the panel is rebuilt.
    /// </summary>
    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set
        {
            CaptionProperty.SetValue(value);
            if (CaptionControl != null)
            {
                CaptionControl.Text = value;
            }
        }
    }

    protected PanelCaptionControl _caption;

    public PanelCaptionControl CaptionControl
    {
        get { return _caption; }
    }

    /// <summary>
    /// The close button goes back one panel instead of closing every panel.
    /// </summary>
    public bool BackOnClose
    {
        get { return Data != null && Data.Get<bool>("BackOnClose"); }
        set { Data.Set("BackOnClose", value); }
    }

    /// <summary>
    /// Called by the close button; true keeps the panel open (the panel handled the press itself).
    /// </summary>
    public virtual bool Close()
    {
        return false;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The caption bar is pooled (PoolManager fills the pool with one at start).
        _caption = PoolManager.Instance.GetControl<PanelCaptionControl>() ?? new PanelCaptionControl();
        _caption.Text = Caption;
        AddChild(_caption);
    }

    public override void Clean()
    {
        PanelCaptionControl captionControl = _caption;
        _caption = null;
        if (captionControl != null)
        {
            captionControl.ResetEvents();
            // Back into the pool, so the next caption panel does not build it again.
            PoolManager.Instance.AddControl(captionControl);
        }
        base.Clean();
    }
}
