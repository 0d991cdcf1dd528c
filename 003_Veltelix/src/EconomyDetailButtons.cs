/*
 * Row of tiles and handlers for the economy tab. It adds one tile per resource type and opens the
 * matching detail view in the shared CastleStatisticsContent when a tile is clicked or the total
 * or convoy handler runs.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class EconomyDetailButtons : DynamicControl
{
	private readonly CastleStatisticsContent _content;

	public EconomyDetailButtons(CastleStatisticsContent content) : base("BuildingsPanel/Castle/StatisticItems/Economy/EconomyDetailButtons") {
		_content = content;
		// The static ResourceTypes array is initialized before any instance constructor runs, so
		// it is already filled here even though it is declared below; tiles are added in its
		// order.
		foreach (var resourceType in ResourceTypes) {
			var tile = IoCSetup.Resolve<ResourceStatisticsTileBlock>(resourceType);
			tile.Clicked += ResourceStatisticsTileClickedHandler;
			this.AddChild<ResourceStatisticsTileBlock>(tile);
		}
	}

	private static readonly ResourceType[] ResourceTypes = new [] {
		ResourceType.Food,
		ResourceType.Wood,
		ResourceType.Stone,
		ResourceType.Metal,
		ResourceType.Silver
	};

	private Transform _contentTransform;
	public override Transform ContentTransform {
		// The "content" child is looked up once and then cached.
		get { return _contentTransform ?? (_contentTransform = Find("content")); }
	}

	public void TotalInformationClicked() {
		_content.OpenDatails(IoCSetup.Resolve<TotalEconomyDetailStatistics>());
	}

     public void CaravanInforamtionClicked() {
		_content.OpenDatails(IoCSetup.Resolve<CaravanDetailStatistics>());
	}

	/// <summary>
	/// A fresh ResourceDetailStatistics is resolved for each click and given the clicked type
	/// before it is opened.
	/// </summary>
	void ResourceStatisticsTileClickedHandler(ResourceType resourceType) {
		var subtab = IoCSetup.Resolve<ResourceDetailStatistics>();
		subtab.ResourceType = resourceType;
		_content.OpenDatails(subtab);
	}
}
