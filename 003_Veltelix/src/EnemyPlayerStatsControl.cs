/// <summary>
/// Player tab of the enemy player panel: the card about the player ("user" in the panel data).
/// </summary>
public class EnemyPlayerStatsControl : DynamicControl
{
	public EnemyPlayerStatsControl()
		: base("LayoutControl")
	{
		_layoutType = LayoutType.Vertical;
		IsFlexibleWidth = true;
		IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(IoCSetup.Resolve<StatsMainBlock>());
	}
}
