/*
 * Builds the enemy hero tab: a top spacing of 16, then the hero control resolved with the user
 * statistic stored by the constructor.
 */
using Data;

/// <summary>
/// Вывод информации о герое
/// </summary>
public class EnemyHeroTabControl : DynamicControl
{
    public UserStatistic UserStatistic;

    public EnemyHeroTabControl(UserStatistic userStatistic) : base("EmptyControlWithBackground")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        UserStatistic = userStatistic;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddTopContol();
        // The statistic is read here, so its value at control creation is what the hero control
        // receives.
        AddChild(IoCSetup.Resolve<EnemyPlayerHeroControl>(UserStatistic));
    }

    protected virtual void AddTopContol()
    {
        AddChild(new VBorderSpacingControl(16));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(9));
    }
}
