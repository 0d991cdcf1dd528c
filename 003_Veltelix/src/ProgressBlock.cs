/*
 * Exposes EZData properties for the prefab to bind, and subclasses fill them by overriding
 * UpdateProgressTime. That hook runs once in CreateControls after the base has built the controls,
 * then from FrameUpdate on every frame while the block is created and visible. The TimeSeconds
 * setter keeps the TimeLeft text in step with the stored seconds. The cancel, boost and free-boost
 * handlers in the base only play a click sound, and the help handler does nothing.
 */
using EZData;

/// <summary>
/// The progress of a queue (construction, research, training…): title, description, remaining time, progress
/// bar and the cancel, speed-up, free completion and alliance help buttons. Subclasses find their
/// queue and set the values in UpdateProgressTime, which runs every frame.
/// </summary>
public class ProgressBlock : BaseBlock
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<double> _privateScrollValueProperty = new Property<double>();
    private readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();
    /// <summary>
    /// Cancel starts enabled; the other flags start false and the texts null.
    /// </summary>
    private readonly Property<bool> _privateCancelEnabledProperty = new Property<bool>(true);
    private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateBoostButtonTextProperty = new Property<string>();
    /// <summary>
    /// TimeSeconds returns this stored number, never a value parsed back from TimeLeft.
    /// </summary>
    private double _timeSeconds;

    public ProgressBlock(string prefabName = null) : base(prefabName)
    {
    }

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
    public string TimeLeft
    {
        get { return TimeLeftProperty.GetValue(); }
        set { TimeLeftProperty.SetValue(value); }
    }

    /// <summary>
    /// Remaining seconds; shown as TimeLeft.
    /// </summary>
    public double TimeSeconds
    {
        get { return _timeSeconds; }
        set
        {
            _timeSeconds = value;
            // Setting TimeSeconds always rewrites TimeLeft, while assigning TimeLeft directly
            // leaves TimeSeconds unchanged.
            TimeLeft = Helper.SecondsToString(value, " ");
        }
    }

    /// <summary>
    /// The part done, from 0 to 1.
    /// </summary>
    public Property<double> ScrollValueProperty { get { return _privateScrollValueProperty; } }
    public double ScrollValue
    {
        get { return ScrollValueProperty.GetValue(); }
        set { ScrollValueProperty.SetValue(value); }
    }

    public Property<bool> FreeBoostEnabledProperty { get { return _privateFreeBoostEnabledProperty; } }
    public bool FreeBoostEnabled
    {
        get { return FreeBoostEnabledProperty.GetValue(); }
        set { FreeBoostEnabledProperty.SetValue(value); }
    }

    public Property<bool> HelpEnabledProperty { get { return _privateHelpEnabledProperty; } }
    public bool HelpEnabled
    {
        get { return HelpEnabledProperty.GetValue(); }
        set { HelpEnabledProperty.SetValue(value); }
    }

    public Property<bool> CancelEnabledProperty { get { return _privateCancelEnabledProperty; } }
    public bool CancelEnabled
    {
        get { return CancelEnabledProperty.GetValue(); }
        set { CancelEnabledProperty.SetValue(value); }
    }

    public Property<string> CancelButtonTextProperty { get { return _privateCancelButtonTextProperty; } }
    public string CancelButtonText
    {
        get { return CancelButtonTextProperty.GetValue(); }
        set { CancelButtonTextProperty.SetValue(value); }
    }

    public Property<string> BoostButtonTextProperty { get { return _privateBoostButtonTextProperty; } }
    public string BoostButtonText
    {
        get { return BoostButtonTextProperty.GetValue(); }
        set { BoostButtonTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Whether the alliance may be asked for help with this queue.
    /// </summary>
    public virtual bool IsHelpAvailable
    {
        // The base never offers help; subclasses whose queue allows it override this.
        get { return false; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Running once here fills the values before the first frame update, so the block does not
        // show empty values at first.
        UpdateProgressTime();
    }

    protected override void FrameUpdate()
    {
        // A block that is not yet created or is hidden skips the subclass update, so the work
        // stops while the block is off screen.
        if (!IsCreated || !Visible)
        {
            return;
        }
        UpdateProgressTime();
    }

    /// <summary>
    /// Empty here; subclasses read their queue and set the title, time, progress and button flags.
    /// </summary>
    protected virtual void UpdateProgressTime()
    {
    }

    public virtual void CancelClick()
    {
        // An override that does not call base.CancelClick also drops this sound; the same holds
        // for the boost handlers.
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    public virtual void BoostClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    public virtual void FreeBoostClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// Unlike the other handlers, the base help handler plays no sound.
    /// </summary>
    public virtual void HelpClick()
    {
    }
}
