/*
 * Lays out one price-item widget per entry of an item-id-to-amount map in a horizontal row and
 * re-raises each widget's click as its own OpenItem event. ForAllianceCity must be set before
 * SetPrices, because it is passed to each widget as the widget is built.
 */
using System.Collections.Generic;

public class BuildingImproveBlockPriceItemsHolder : DynamicControl {
	public bool ForAllianceCity;

	protected Dictionary<int, long> _items;

	public BuildingImproveBlockPriceItemsHolder(string prefabName = "Blocks/ImprovePriceInfoHolder")
		: base(prefabName) {
		_layoutType = LayoutType.Horizontal;
	}

	public event ParameterHandler<int> OpenItem;

	public void SetPrices(Dictionary<int, long> items) {
		_items = items;
		RebuildItems();
	}

	public virtual void RebuildItems() {
		CleanChilds();
		// _items must already be set by SetPrices.
		foreach (KeyValuePair<int, long> item in _items) {
			AddPriceWidget(item.Key, item.Value);
		}
		Update();
	}

	protected void AddPriceWidget(int itemId, long value) {
		BuildingImproveBlockPriceItemWidget buildingImproveBlockPriceItemWidget = new BuildingImproveBlockPriceItemWidget(ForAllianceCity);
		buildingImproveBlockPriceItemWidget.OpenItemEvent += OpenItemHandler;
		buildingImproveBlockPriceItemWidget.SetValues(itemId, value);
		AddChild(buildingImproveBlockPriceItemWidget, -1);
	}

	public void OpenItemHandler(int itemId) {
		if (this.OpenItem != null) {
			this.OpenItem(itemId);
		}
	}
}
