/// <summary>
/// The hero's figures on the top panel.
/// </summary>
public class HeroUpPanelContext : HumanUpPanelContext
{
	protected override HumanDataProvider Provider { get { return UserHeroDataProvider.Instance; } }
}
