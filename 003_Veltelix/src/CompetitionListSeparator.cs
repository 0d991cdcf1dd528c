/*
 * Shows a section header in a competition list, with a caption and a caption colour chosen by
 * whether the section is active.
 */
using EZData;

/// <summary>
/// Competition list separator.
/// </summary>
public class CompetitionListSeparator : DynamicControl
{
    #region Properties

    /// <summary>
    /// Caption.
    /// </summary>
    private string _caption;
    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    private readonly Property<string> _privateCaptionColorProperty = new Property<string>();
    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public Property<string> CaptionColorProperty
    {
        get { return _privateCaptionColorProperty; }
    }

    public string CaptionColor
    {
        get { return CaptionColorProperty.GetValue(); }
        set { CaptionColorProperty.SetValue(value); }
    }

    public Property<bool> IsActiveProperty
    {
        get { return _privateIsActiveProperty; }
    }

    public bool IsActive
    {
        get { return IsActiveProperty.GetValue(); }
        set { IsActiveProperty.SetValue(value); }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor with object.
    /// </summary>
    public CompetitionListSeparator(string caption, bool active = false)
        : base("Competitions/CompetitionListSeparator")
    {
        // The caption is only stored here. It is pushed into the bound CaptionProperty in
        // CreateControls, after base.CreateControls has run.
        _caption = caption;
        IsActive = active;
        // IsActive is written first and then read back, so the colour follows the flag: true gives
        // "#BB8063" and false gives "#909bb0".
        CaptionColor = IsActive ? "#BB8063" : "#909bb0";
    }

    #endregion

    /// <summary>
    /// Create controls.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = _caption;
    }
}
