/*
 * Shows an alert's text and buttons from the values in the dialog's data. CreateControls copies
 * the text values and the visibility flags into bound properties once, so later changes to the
 * data don't show up. The click handlers instead read "yesAction" and "noAction" at click time.
 * The warning and no-more lines appear only when their text is not empty. A click plays its sound
 * and runs its action; when that action is missing it does nothing at all.
 */
using System;
using EZData;

/// <summary>
/// The text and the yes and no buttons of an alert, from the dialog's data: "text", "yesText",
/// "yesAction", "hideYesButton", "noText", "noAction", "warning" and the "noMore…" line. The no
/// button is there only with a "noAction".
/// </summary>
public class AlertContentElements : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateYesTextProperty = new Property<string>();
    private readonly Property<bool> _privateYesButtonVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateNoTextProperty = new Property<string>();
    private readonly Property<bool> _privateNoButtonVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateWarningTextProperty = new Property<string>();
    private readonly Property<bool> _privateWarningVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateNoMoreTextProperty = new Property<string>();
    private readonly Property<bool> _privateNoMoreVisibleProperty = new Property<bool>();

    /// <summary>
    /// A null or empty prefab name falls back to "AlertContentElements".
    /// </summary>
    public AlertContentElements(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "AlertContentElements" : prefabName)
    {
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> YesTextProperty { get { return _privateYesTextProperty; } }
    public string YesText
    {
        get { return YesTextProperty.GetValue(); }
        set { YesTextProperty.SetValue(value); }
    }

    public Property<bool> YesButtonVisibleProperty { get { return _privateYesButtonVisibleProperty; } }
    public bool YesButtonVisible
    {
        get { return YesButtonVisibleProperty.GetValue(); }
        set { YesButtonVisibleProperty.SetValue(value); }
    }

    public Property<string> NoTextProperty { get { return _privateNoTextProperty; } }
    public string NoText
    {
        get { return NoTextProperty.GetValue(); }
        set { NoTextProperty.SetValue(value); }
    }

    public Property<bool> NoButtonVisibleProperty { get { return _privateNoButtonVisibleProperty; } }
    public bool NoButtonVisible
    {
        get { return NoButtonVisibleProperty.GetValue(); }
        set { NoButtonVisibleProperty.SetValue(value); }
    }

    public Property<string> WarningTextProperty { get { return _privateWarningTextProperty; } }
    public string WarningText
    {
        get { return WarningTextProperty.GetValue(); }
        set { WarningTextProperty.SetValue(value); }
    }

    public Property<bool> WarningVisibleProperty { get { return _privateWarningVisibleProperty; } }
    public bool WarningVisible
    {
        get { return WarningVisibleProperty.GetValue(); }
        set { WarningVisibleProperty.SetValue(value); }
    }

    public Property<string> NoMoreTextProperty { get { return _privateNoMoreTextProperty; } }
    public string NoMoreText
    {
        get { return NoMoreTextProperty.GetValue(); }
        set { NoMoreTextProperty.SetValue(value); }
    }

    public Property<bool> NoMoreVisibleProperty { get { return _privateNoMoreVisibleProperty; } }
    public bool NoMoreVisible
    {
        get { return NoMoreVisibleProperty.GetValue(); }
        set { NoMoreVisibleProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Text = Data.Get<string>("text");
        YesText = Data.Get<string>("yesText");
        // "hideYesButton" works the other way round: true hides the button.
        YesButtonVisible = !Data.Get<bool>("hideYesButton");
        // Visibility depends on the action, not on "noText": a "noText" without a "noAction" shows
        // no button.
        NoButtonVisible = Data.Get<Action>("noAction") != null;
        NoText = Data.Get<string>("noText");
        WarningText = Data.Get<string>("warning");
        // A null or empty warning hides the line.
        WarningVisible = !string.IsNullOrEmpty(WarningText);
        // "You can have at most N": the format takes the count.
        string noMoreText = Data.Get<string>("noMoreText");
        NoMoreVisible = !string.IsNullOrEmpty(noMoreText);
        if (NoMoreVisible)
        {
            string format = Data.Get<string>("noMoreCountFmt");
            // Example: the text "Limit reached. " with the format "at most {0}" and a count of 3
            // gives "Limit reached. at most 3". With no format the text stands alone and
            // "noMoreCount" is not read.
            NoMoreText = noMoreText + (string.IsNullOrEmpty(format) ? string.Empty : string.Format(format, Data.Get<int>("noMoreCount")));
        }
    }

    public void YesClick()
    {
        Action yesAction = Data.Get<Action>("yesAction");
        // Returns before the sound, so a Yes click with no action stays silent.
        if (yesAction == null)
        {
            return;
        }
        // The sound plays before the action runs.
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        yesAction();
    }

    public void NoClick()
    {
        Action noAction = Data.Get<Action>("noAction");
        if (noAction == null)
        {
            // As with Yes, a missing action means no sound and no effect.
            return;
        }
        SoundManager.Instance.PlaySoundByName("window_close", string.Empty);
        noAction();
    }
}
