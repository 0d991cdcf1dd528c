/// <summary>
/// The row of tab buttons of the castle statistics (economy, military, hero, power).
/// </summary>
public class StatisticTabsContainer : TabsContainer
{
	public StatisticTabsContainer()
		: base("TabsContainer")
	{
	}
}
