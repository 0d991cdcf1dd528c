/*
 * Builds the enemy counselor tab with a top spacing of 14 and a bottom spacing of 14. Between them
 * goes either the hidden-content placeholder or the full counselor content resolved with the user
 * statistic.
 */
using Data;

/// <summary>
/// Вкладка советника противника
/// </summary>
public class EnemyCounselorTabControl : DynamicControl
{
    protected UserStatistic _userStatistic;

	public EnemyCounselorTabControl(UserStatistic userStatistic)
        : base("EmptyControlWithBackground")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
        _userStatistic = userStatistic;
    }

	protected override void CreateControls()
	{
		base.CreateControls();
        AddTopContol();

        // The hero's HideArmor flag decides which content appears; the placeholder is resolved
        // without the statistic.
        if (_userStatistic.Hero.HideArmor)
            AddChild(IoCSetup.Resolve<EnemyPlayerCounselorTabContentHidden>());
        else
        AddChild(IoCSetup.Resolve<EnemyPlayerCounselorTabContent>(_userStatistic));
		
        AddBottomSpacing();

	}

    protected virtual void AddTopContol()
    {
        AddChild(new VBorderSpacingControl(14));

    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(14));

    }
}
