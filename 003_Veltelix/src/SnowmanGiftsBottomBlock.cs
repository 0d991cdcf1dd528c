/*
 * A close bar whose button label is set to the common Close text at construction. Pressing it
 * raises Clicked for whoever has subscribed.
 */
using EZData;
using UnityEngine;

public class SnowmanGiftsBottomBlock : DynamicControl
{
    private readonly Property<string> _privateButtonTextProperty = new Property<string>();

    public Property<string> ButtonTextProperty
    {
        get
        {
            return this._privateButtonTextProperty;
        }
    }

    public string ButtonText
    {
        get
        {
            return this.ButtonTextProperty.GetValue();
        }
        set
        {
            this.ButtonTextProperty.SetValue(value);
        }
    }

    public event EmptyHandler Clicked;

    public SnowmanGiftsBottomBlock()
        : base("SnowmanGifts/BottomBlock")
    {
        ButtonText = Language.Common.Close;
    }

    /// <summary>
    /// Does nothing when no handler is attached.
    /// </summary>
    public void Click()
    {
        if (Clicked != null)
        {
            Clicked();
        }
    }
}
