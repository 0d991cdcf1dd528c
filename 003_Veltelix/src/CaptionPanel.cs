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

    public PanelCaptionControl CaptionControl { get; private set; }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The caption bar is pooled (PoolManager fills the pool with one at start).
        CaptionControl = PoolManager.Instance.GetControl<PanelCaptionControl>() ?? new PanelCaptionControl();
        CaptionControl.Text = Caption;
        AddChild(CaptionControl);
    }

    public override void Clean()
    {
        PanelCaptionControl captionControl = CaptionControl;
        CaptionControl = null;
        if (captionControl != null)
        {
            captionControl.ResetEvents();
            // Back into the pool, so the next caption panel does not build it again.
            PoolManager.Instance.AddControl(captionControl);
        }
        base.Clean();
    }
}
