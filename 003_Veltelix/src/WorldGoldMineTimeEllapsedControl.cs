/*
 * Shows a countdown for how long a gold mine location has left. CreateControls plays the location
 * sound, sets the captions and enables the timer only when time remains. FrameUpdate then runs
 * each frame and rewrites the remaining time from the stored location. It turns the timer off once
 * that time reaches zero, and the last formatted value stays on screen. The location is kept by
 * reference and its remaining time is read anew each frame.
 */
using Data;
using EZData;

public class WorldGoldMineTimeEllapsedControl : DynamicControl
{
    private readonly LocationData _location;

    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateTimeValueProperty = new Property<string>();
    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    private readonly Property<bool> _privateTimerEnabledProperty = new Property<bool>();

    public WorldGoldMineTimeEllapsedControl(LocationData location) : base(
        "World/KingdomsBattle/WorldGoldMineTimeEllapsedControl")
    {
        _location = location;
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> TimeValueProperty
    {
        get { return _privateTimeValueProperty; }
    }

    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public Property<bool> TimerEnabledProperty
    {
        get { return _privateTimerEnabledProperty; }
    }

    public bool TimerEnabled
    {
        get { return TimerEnabledProperty.GetValue(); }
        set { TimerEnabledProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        SoundManager.Instance.PlaySoundByName("gold_of_god_location", string.Empty, null);
        // At zero or less the timer starts disabled, so FrameUpdate never writes TimeValue and it
        // keeps its empty default.
        TimerEnabled = _location.GoldMineKbLeftTime > 0;
        Text = Language.Locations_Dialog.GoldOfTheGodsTimer_Text;
        Caption = Language.Locations_Dialog.GoldMineDisappear;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Skips all work after the countdown has ended or when there is no location.
        if (_location == null || !TimerEnabled)
        {
            return;
        }
        // Formatting comes before the zero check, so the frame where time hits zero still shows it
        // once before the timer stops.
        TimeValue = Helper.SecondsToString(_location.GoldMineKbLeftTime, " ");
        if (_location.GoldMineKbLeftTime <= 0)
        {
            TimerEnabled = false;
        }
    }
}
