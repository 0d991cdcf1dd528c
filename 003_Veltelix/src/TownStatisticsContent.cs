/// <summary>
/// The castle statistics with the tab contents in a scroll of their own; the game's version sets
/// the spacing above and below the scrolled items.
/// </summary>
public abstract class TownStatisticsContent : CastleStatisticsContent
{
	protected Scroll _scroll;

	protected TownStatisticsContent(TabControl tabControl, string prefabName = null)
		: base(tabControl, prefabName)
	{
	}

	protected override void AddStatisticContainer()
	{
		base.AddStatisticContainer();
		_scroll = new Scroll();
		ItemsTopSpacing();
		Content.AddChild(_scroll);
		ItemsBottomSpacing();
	}

	protected abstract void ItemsTopSpacing();

	protected abstract void ItemsBottomSpacing();
}
