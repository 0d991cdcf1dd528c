/*
 * Fills the power tab. A head row shows the user's current power. The highest power reached goes
 * to MaxPower for the prefab's own binding instead of becoming a helper row. Subclasses supply the
 * icon beside it and fill the horizontal layout under it; the base leaves both empty.
 */
using Braredex.Vikings.Server.API;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using EZData;

/// <summary>
/// The power tab of the castle statistics: the player's power now and the most it has been.
/// </summary>
public class PowerStatisticTab : TownStatisticTab<UserCityStatisticHelper>
{
	private readonly Property<string> _privateMaxPowerProperty = new Property<string>();
	private readonly Property<string> _privateMaxPowerIconProperty = new Property<string>();

	public Property<string> MaxPowerProperty { get { return _privateMaxPowerProperty; } }
	public string MaxPower { get { return MaxPowerProperty.GetValue(); } set { MaxPowerProperty.SetValue(value); } }

	public Property<string> MaxPowerIconProperty { get { return _privateMaxPowerIconProperty; } }
	public string MaxPowerIcon { get { return MaxPowerIconProperty.GetValue(); } set { MaxPowerIconProperty.SetValue(value); } }

	public override void FillStatistics(UserCityStatisticHelper helper)
	{
		base.FillStatistics(helper);
		var group = CreateGroup();
		helper.CreateHead(group, Language.Stronghold_Statistics_Power_Screen.TotalPower, CoreBase.Game.User.Power, ValueInfo.SimplePositive);

		MaxPowerIcon = GetMaxPowerLabelIcon();
		// The maximum is a stored statistic, formatted as a simple positive value in the same way
		// as the rows of the other tabs.
		MaxPower = helper.FormatValue(helper.GetStatisticValue(StatisticType.MaxPower), ValueInfo.SimplePositive);
		var layout = Scroll.AddChild(new HorizontalLayout());
		AddSpacing(layout);
		// The scroll is updated last, once all its children have been added.
		Scroll.Update();
	}

	protected virtual string GetMaxPowerLabelIcon()
	{
		return string.Empty;
	}

	protected virtual void AddSpacing(HorizontalLayout layout)
	{
	}
}
