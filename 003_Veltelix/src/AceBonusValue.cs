/*
 * A single caption and value row in a bonus block, built on DetailTownStatisticItem, with the
 * value held in a bindable property. An optional callback reacts to link clicks inside the row.
 */
using System;

public class AceBonusValue : DetailTownStatisticItem
{
    private readonly EZData.Property<string> _privateValueProperty = new EZData.Property<string>();

    public EZData.Property<string> ValueProperty
    {
        get { return _privateValueProperty; }
    }

    public string Value
    {
        get { return ValueProperty.GetValue(); }
        set { ValueProperty.SetValue(value); }
    }

    private System.Action<string> _clickAction;
    
    public AceBonusValue(int index, string caption, string value, System.Action<string> click = null, string prfabName = "Aces/AcePanel/Bonuses/AceBonusValue") : base(index, caption, null, prfabName, true)
    {
        Value = value;
        _clickAction = click;
    }

    /// <summary>
    /// Does nothing unless a callback was supplied and the parameter is a non-empty string; in that
    /// case it plays the click sound and passes the link text to the callback.
    /// </summary>
    public void UrlClick(object param)
    {
        var url = param as string;
        if (_clickAction != null && !string.IsNullOrEmpty(url))
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            _clickAction(url);
        }
    }
}
