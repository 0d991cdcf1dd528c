using System.Collections.Generic;

/// <summary>
/// The clan store: the items the clan has procured, which its members buy with prowess points.
/// </summary>
public class AllianceMarketContent : AllianceCatalogContent
{
	public AllianceMarketContent()
	{
		_substate = (int)MarketTypes.Trading;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Game.AllianceManager.AllianceItemsChanged += AllianceItemsChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceItemsChanged -= AllianceItemsChangedHandler;
		base.Clean();
	}

	protected override void ItemsChangedHandler()
	{
		int count = CoreBase.Game.User.AllianceMarketItems.Count;
		_messageSpacing.Visible = count == 0;
		_allianceMarketEmptyBlock.Visible = count == 0;
		_list.AllowScroll = count > 0;
		if (_allianceMarketEmptyBlock.Visible)
		{
			RectChanged();
		}
	}

	protected override List<DictionaryInfo.Item> GetSortedShopItems()
	{
		var items = new List<DictionaryInfo.Item>();
		foreach (var id in CoreBase.Game.User.AllianceMarketItems.Keys)
		{
			DictionaryInfo.Item item;
			if (CoreBase.Game.Dictionary.Items.TryGetValue(id, out item))
			{
				items.Add(item);
			}
		}
		items.Sort((def1, def2) => def1.ItemGroup == def2.ItemGroup ? def1.SortId - def2.SortId : (int)def2.ItemGroup - (int)def1.ItemGroup);
		return items;
	}

	private void AllianceItemsChangedHandler(List<int> ids)
	{
		// The list is built again from the store's items, in the same place of its parent.
		DynamicControl parent = Parent;
		int index = IndexInParent;
		Clean();
		parent.AddChild(this, index);
		parent.Update();
	}
}
