/*
 * A statistic row for a yes/no value, stored in a bindable EZData property, with the
 * "DetailTownStatisticCheckbox" prefab under the statistic items folder as its default.
 */
using EZData;

public class DetailTownStatisticCheckbox : DetailTownStatisticItem
{
    private readonly Property<bool> _privateValueProperty = new Property<bool>();

    public DetailTownStatisticCheckbox(int index, string caption, bool value, string detail = null, string prfabName = "DetailTownStatisticCheckbox")
        : base(index, caption, detail, prfabName)
    {
        // The value is set after the base constructor, so caption, detail and background are
        // already set by then.
        Value = value;
    }

    #region Fields

    public Property<bool> ValueProperty
    {
        get { return _privateValueProperty; }
    }

    public bool Value
    {
        get { return ValueProperty.GetValue(); }
        set { ValueProperty.SetValue(value); }
    }

    #endregion
}
