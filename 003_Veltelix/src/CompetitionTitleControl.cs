using EZData;

/// <summary>
/// Competition title control.
/// </summary>
public class CompetitionTitleControl : DynamicControl
{
    #region Properties

    /// <summary>
    /// Text.
    /// </summary>
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor with objects.
    /// </summary>
    /// <param name="text">Text.</param>
    public CompetitionTitleControl(string text)
        : base("Competitions/CompetitionTitleControl")
    {
        // Text is set in the constructor, before the controls exist, unlike the separator, which
        // defers its caption to CreateControls.
        Text = text;
    }

    #endregion
}
