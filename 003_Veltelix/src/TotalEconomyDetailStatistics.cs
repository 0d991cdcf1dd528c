/*
 * Fills the economy statistics tab with one group per resource of the current city, holding its
 * hourly gain and its stock split by a separator. After the groups are built, empty ones are
 * hidden and the scroll is updated.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;

/// <summary>
/// The economy at a glance: the hourly production and the stock of each resource of the city.
/// </summary>
public class TotalEconomyDetailStatistics : StatisticDetails<UserCityStatisticHelper>
{
	/// <summary>
	/// Fixes the order of the groups; a type missing from the city's resources is skipped.
	/// </summary>
	private static readonly ResourceType[] ResourceTypes = { ResourceType.Food, ResourceType.Wood, ResourceType.Stone, ResourceType.Metal, ResourceType.Silver };

	public override void FillStatistics(UserCityStatisticHelper helper)
	{
		base.FillStatistics(helper);
		var city = CoreBase.Game.User.CurrentCity;
		foreach (ResourceType type in ResourceTypes)
		{
			if (!city.Resources.ContainsKey(type))
				continue;
			var group = CreateGroup();
			helper.CreateHead(group, ResourcesHelper.GetTitleText(type));
			helper.CreateValue(group, Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHour, city.Resources[type].GainHour, ValueInfo.SimplePositive);
			AddSeparator(group);
			// The stock is rounded down, so 1234.7 shows as 1234.
			helper.CreateValue(group, Language.Stronghold_Statistics_AnyResourse_Screen.InStock, System.Math.Floor(city.Resources[type].Value), ValueInfo.SimplePositive);
		}
		CheckVisibility();
		Scroll.Update();
	}

	public override string GetCaption()
	{
		return Language.Stronghold_Dialog.Economic;
	}
}
