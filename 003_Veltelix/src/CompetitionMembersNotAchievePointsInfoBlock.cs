using EZData;

/// <summary>
/// Competition players not achieve points info block.
/// </summary>
public class CompetitionMembersNotAchievePointsInfoBlock : DynamicControl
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
    /// Constructor with object.
    /// </summary>
    public CompetitionMembersNotAchievePointsInfoBlock()
        : base("Competitions/CompetitionMembersNotAchievePointsInfoBlock")
    {
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Create controls.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        // The text is fixed. It tells the player that points earned by members who joined the clan
        // after the competition began are not counted in the clan total.
        Text = Language.DailyCompetitions_Dialog.PointsJarlsWhoJoinedTheClanAfterCompetitionNotCountTheTotalClanPoints;
    }

    #endregion
}
