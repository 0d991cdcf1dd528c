/*
 * The base row for the town statistic lists. It holds a caption, an optional detail, a background
 * sprite, a text alpha and a second-header flag, each kept in an EZData property that the prefab
 * binds to.
 */
using EZData;

public class DetailTownStatisticItem : DynamicControl
{
    // Members
    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    private readonly Property<string> _privateDetailProperty = new Property<string>();
    private readonly Property<string> _privateBackSpriteProperty = new Property<string>();
    private readonly Property<float> _privateTextAlphaProperty = new Property<float>();
    private readonly Property<bool> _privateIsHeader2Property = new Property<bool>();

    public DetailTownStatisticItem(int index, string caption, string detail, string prfabName, bool rootPath = false)
        : base(rootPath ? prfabName : string.Format("BuildingsPanel/Castle/StatisticItems/{0}", prfabName))
    {
        Caption = caption;
        Detail = detail;
        // Rows alternate in color by index: 0 and 2 get "back_dark_line", while 1 and 3 get
        // "back_build_transporation".
        BackSprite = index % 2 == 0 ? "back_dark_line" : "back_build_transporation";
        // Text starts fully opaque.
        TextAlpha = 1;
    }

    #region Fields
    
    /// <summary>
    /// Each ...Property getter exposes the backing EZData property for binding, and the plain
    /// property of the same name reads or writes its value.
    /// </summary>
    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public Property<string> DetailProperty
    {
        get { return _privateDetailProperty; }
    }

    public string Detail
    {
        get { return DetailProperty.GetValue(); }
        set { DetailProperty.SetValue(value); }
    }

    public Property<string> BackSpriteProperty
    {
        get { return _privateBackSpriteProperty; }
    }

    public string BackSprite
    {
        get { return BackSpriteProperty.GetValue(); }
        set { BackSpriteProperty.SetValue(value); }
    }

    public Property<float> TextAlphaProperty
    {
        get { return _privateTextAlphaProperty; }
    }

    public float TextAlpha
    {
        get { return TextAlphaProperty.GetValue(); }
        set { TextAlphaProperty.SetValue(value); }
    }

    public Property<bool> IsHeader2Property
    {
        get { return _privateIsHeader2Property; }
    }

    public bool IsHeader2
    {
        get { return IsHeader2Property.GetValue(); }
        set { IsHeader2Property.SetValue(value); }
    }

    #endregion
}
