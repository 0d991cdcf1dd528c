/*
 * Builds the row for one item present in a throne winner mail. The constructor only stores the
 * icon path, value and click callback. CreateControls then loads the icon into IconProperty and
 * copies the value into Value. Text is never set here and is left to the caller.
 */
using EZData;

using UnityEngine;

public class ThroneWinnerItemPresentSystemMailControl : SystemCommonBlock {
    private readonly string                 _iconPath;
    private readonly string                 _value;
    private readonly EmptyHandler           _onClick;
    /// <summary>
    /// Unlike the resource row, the icon is held as a texture that SetImage loads from _iconPath.
    /// </summary>
    private readonly Property<Texture2D>    _privateIconProperty = new Property<Texture2D>();
    private readonly Property<string>       _privateTextProperty = new Property<string>();
    private readonly Property<string>       _privateValueProperty = new Property<string>();

    public ThroneWinnerItemPresentSystemMailControl(string iconPath, string value, EmptyHandler onClick) : base("ThroneWinner/ThroneWinnerItemPresentSystemMailControl") {
        _iconPath = iconPath;
        _value    = value;
        _onClick  = onClick;
    }

    public Property<Texture2D>              IconProperty    { get { return _privateIconProperty; } }

    public Texture2D Icon {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public Property<string> TextProperty    { get { return _privateTextProperty; } }

    public string Text {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> ValueProperty   { get { return _privateValueProperty; } }

    public string Value {
        get { return ValueProperty.GetValue(); }
        set { ValueProperty.SetValue(value); }
    }

    public void OnClick() {
        // A null callback makes the click do nothing.
        if(_onClick != null)
            _onClick.Invoke();
    }

    protected override void CreateControls() {
        base.CreateControls();

        SetImage(IconProperty, _iconPath, false);

        // The value is copied to the bound property only after the base controls exist.
        Value = _value;
    }
}
