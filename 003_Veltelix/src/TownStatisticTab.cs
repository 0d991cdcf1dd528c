/// <summary>
/// A tab of the castle statistics: a scroll of statistic groups, filled by FillTab once the
/// player's statistics are in.
/// </summary>
public class TownStatisticTab<THelper> : DynamicControl where THelper : CityStatisticHelper
{
	protected Scroll Scroll;

	public TownStatisticTab(string prefabName = "EmptyControl")
		: base(prefabName)
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	public void FillTab(THelper helper)
	{
		FillStatistics(helper);
	}

	/// <summary>
	/// Clears the scroll; subclasses add their groups after this.
	/// </summary>
	public virtual void FillStatistics(THelper helper)
	{
		if (Scroll == null)
		{
			Scroll = new Scroll();
			AddChild(Scroll);
		}
		Scroll.CleanChilds();
	}

	/// <summary>
	/// A new group at the end of the scroll.
	/// </summary>
	protected virtual DetailTownStatisticsGroup CreateGroup()
	{
		return Scroll.AddChild(IoCSetup.Resolve<DetailTownStatisticsGroup>());
	}

	/// <summary>
	/// A line between two rows of a group.
	/// </summary>
	protected void AddSeparator(DetailTownStatisticsGroup group)
	{
		group.AddChild(new DynamicControl("BuildingsPanel/Castle/StatisticItems/DetailTownStatisticSeparator"));
	}

	/// <summary>
	/// Hides the groups that got no row.
	/// </summary>
	protected void CheckVisibility()
	{
		foreach (DetailTownStatisticsGroup group in Scroll.GetChilds<DetailTownStatisticsGroup>())
		{
			group.Visible = group.Counter > 0;
		}
	}
}
