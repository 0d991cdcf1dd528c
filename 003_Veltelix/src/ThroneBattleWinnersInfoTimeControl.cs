/// <summary>
/// Shows how long the current emperor has held the throne by formatting the capture duration in
/// seconds into a bound timer string.
/// </summary>
public class ThroneBattleWinnersInfoTimeControl : DynamicControl
{
    private readonly EZData.Property<string> _privateTimerProperty = new EZData.Property<string>();

    public ThroneBattleWinnersInfoTimeControl() : base("WorldThrone/WinnersTab/ThroneBattleWinnersInfoTimeControl")
    {
    }

    public EZData.Property<string> TimerProperty { get { return _privateTimerProperty; } }

    public string Timer
    {
        get { return TimerProperty.GetValue(); }
        set { TimerProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Data.ThroneWinnerUserData emperorData = DataHelper.Emperor;
        // With no emperor the timer is left unset rather than shown as zero.
        if (emperorData == null)
        {
            return;
        }

        Timer = Helper.SecondsToString(emperorData.CaptureDuration, " ");
    }
}
