/*
 * A header row for the statistic lists, built on the value row. It always passes index 0, so it
 * gets the even-row background, and it has a value label that starts out visible.
 */
using EZData;

public class DetailTownStatisticHead : DetailTownStatisticValue
{
    private readonly Property<bool> _privateIsValueVisibleProperty = new Property<bool>();

    public DetailTownStatisticHead(string caption, string value = null, string prefabName = "DetailTownStatisticHead")
        : base(0, caption, value, null, prefabName)
    {
        IsValueVisible = true;
    }

    #region Fields

    public Property<bool> IsValueVisibleProperty
    {
        get { return _privateIsValueVisibleProperty; }
    }

    public bool IsValueVisible
    {
        get { return IsValueVisibleProperty.GetValue(); }
        set { IsValueVisibleProperty.SetValue(value); }
    }

    #endregion
}
