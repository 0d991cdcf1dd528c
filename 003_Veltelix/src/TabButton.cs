/*
 * Each displayed value of the button lives in an EZData Property, and the plain properties only
 * read and write that Property's value. Counter and AdditionalCounter are ordinary ints that
 * change nothing on screen until UpdateCounter writes their sum into the counter text and
 * visibility properties. Click raises Clicked with the button itself; TabsGroup subscribes to it
 * and turns the click into a selection. Clean drops every Clicked handler before the base cleanup,
 * so a cleaned button no longer calls back the group it belonged to.
 */
using EZData;

/// <summary>
/// A tab's button: text, icon, the selected state, a counter badge and the plus and exclamation
/// marks. A click selects its tab.
/// </summary>
public class TabButton : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
    private readonly Property<string> _privateCounterTextProperty = new Property<string>();
    private readonly Property<bool> _privateCounterVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateCounterSpriteIconProperty = new Property<string>();
    private readonly Property<bool> _privateIsRedPlusIconProperty = new Property<bool>();
    private readonly Property<bool> _privateIsGreenPlusIconProperty = new Property<bool>();
    private readonly Property<bool> _privateIsExclamationIconProperty = new Property<bool>();

    /// <summary>
    /// A null or empty prefab name falls back to "TabButton"; the flexible width lets the row
    /// divide its width among its buttons.
    /// </summary>
    public TabButton(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "TabButton" : prefabName)
    {
        IsFlexibleWidth = true;
    }

    /// <summary>
    /// The sender is the button itself, so one handler can serve a whole row and find the index
    /// with IndexOf.
    /// </summary>
    public event ParameterHandler<TabButton> Clicked;

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> IconProperty { get { return _privateIconProperty; } }
    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public Property<bool> SelectedProperty { get { return _privateSelectedProperty; } }
    public bool Selected
    {
        get { return SelectedProperty.GetValue(); }
        set { SelectedProperty.SetValue(value); }
    }

    /// <summary>
    /// The number on the badge; shown by UpdateCounter.
    /// </summary>
    public int Counter { get; set; }

    /// <summary>
    /// Added to Counter on the badge (points of another kind).
    /// </summary>
    public int AdditionalCounter { get; set; }

    /// <summary>
    /// The badge's sprite.
    /// </summary>
    public Property<string> CounterSpriteIconProperty { get { return _privateCounterSpriteIconProperty; } }
    public string CounterSpriteIcon
    {
        get { return CounterSpriteIconProperty.GetValue(); }
        set { CounterSpriteIconProperty.SetValue(value); }
    }

    /// <summary>
    /// These two have no plain setters; only UpdateCounter writes them, so the badge always agrees
    /// with the last computed sum.
    /// </summary>
    public Property<string> CounterTextProperty { get { return _privateCounterTextProperty; } }
    public Property<bool> CounterVisibleProperty { get { return _privateCounterVisibleProperty; } }

    public Property<bool> IsRedPlusIconProperty { get { return _privateIsRedPlusIconProperty; } }
    public bool IsRedPlusIcon
    {
        get { return IsRedPlusIconProperty.GetValue(); }
        set { IsRedPlusIconProperty.SetValue(value); }
    }

    public Property<bool> IsGreenPlusIconProperty { get { return _privateIsGreenPlusIconProperty; } }
    public bool IsGreenPlusIcon
    {
        get { return IsGreenPlusIconProperty.GetValue(); }
        set { IsGreenPlusIconProperty.SetValue(value); }
    }

    public Property<bool> IsExclamationIconProperty { get { return _privateIsExclamationIconProperty; } }
    public bool IsExclamationIcon
    {
        get { return IsExclamationIconProperty.GetValue(); }
        set { IsExclamationIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Shows both counters together on the badge; the badge is hidden at 0 or less.
    /// </summary>
    public void UpdateCounter()
    {
        // Counter 3 with AdditionalCounter 2 shows "5"; Counter 0 with AdditionalCounter -1 gives
        // -1, which hides the badge and empties its text.
        int count = Counter + AdditionalCounter;
        CounterVisibleProperty.SetValue(count > 0);
        CounterTextProperty.SetValue(count > 0 ? count.ToString() : string.Empty);
    }

    public void Click()
    {
        // With no subscriber a click does nothing.
        if (Clicked != null)
        {
            Clicked(this);
        }
    }

    public override void Clean()
    {
        // Handlers are dropped before the base cleanup, so no former owner is called from a
        // cleaned button.
        Clicked = null;
        base.Clean();
    }
}
