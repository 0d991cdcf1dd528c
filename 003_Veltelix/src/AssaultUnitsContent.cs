/*
 * Keeps a running unit total for a prefab-backed control and publishes it, with a caption, as
 * bindable string properties. ResetCount and UpdateBlock both go through SetUnitsCount, so the
 * numeric total and its formatted text always change together.
 */
using EZData;

public class AssaultUnitsContent : DynamicControl
{
    /// <summary>
    /// Raw total, kept apart from the text so that additions never have to parse the
    /// separator-formatted string.
    /// </summary>
    private long _unitsCount = 0;

    private readonly Property<string> _privateUnitsCountTextProperty = new Property<string>();
    private readonly Property<string> _privateCapacityTextProperty = new Property<string>();

    /// <summary>
    /// An empty or null prefab falls back to the default units-content prefab path.
    /// </summary>
    public AssaultUnitsContent(string prefab = null, string caption = "") : base(!string.IsNullOrEmpty(prefab) ? prefab : "BuildingsPanel/Embassy/UnitsContent")
    {
        CaptionText = caption;
    }

    /// <summary>
    /// Current unit amount
    /// </summary>
    public Property<string> UnitsCountTextProperty { get { return _privateUnitsCountTextProperty; } }
    public string UnitsCountText
    { get { return UnitsCountTextProperty.GetValue(); } set { UnitsCountTextProperty.SetValue(value); } }

    /// <summary>
    /// Capacity text property
    /// </summary>
    public Property<string> CapacityTextProperty { get { return _privateCapacityTextProperty; } }
    /// <summary>
    /// The caption is stored in CapacityTextProperty, so the constructor's caption is what bindings
    /// to that property display.
    /// </summary>
    public string CaptionText
    { get { return CapacityTextProperty.GetValue(); } set { CapacityTextProperty.SetValue(value); } }

    public void ResetCount()
    {
        SetUnitsCount(0);
    }

    public void UpdateBlock(long unitsCount)
    {
        // Adds a delta to the stored total. For example, a total of 5 followed by UpdateBlock(3)
        // gives 8, and a negative argument lowers it.
        SetUnitsCount(_unitsCount + unitsCount);
    }

    private void SetUnitsCount(long unitsCount)
    {
        _unitsCount = unitsCount;
        UnitsCountText = Helper.FormatNumberWithSeparator(unitsCount);
    }
}
