using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The item shop: the shop and the player's inventory (Data "shopTab" 0 or 1), each by item group
/// (Data "groupTab", in the order of ItemTabsContainer's tabs).
/// </summary>
public class ItemShopPanel : CaptionPanel
{
	/// <summary>
	/// The item group of each tab of ItemTabsContainer.
	/// </summary>
	public static readonly ItemGroup[] Groups = { ItemGroup.Treasure, ItemGroup.Resource, ItemGroup.SpeedUp, ItemGroup.Bonus, ItemGroup.Battle };

	protected TabsContainer _shopTabs;
	protected ItemTabsContainer _groupTabs;
	protected ItemShopContentContainerized _content;

	public bool IsInventory { get { return _shopTabs.GroupTabs.SelectedTab == 1; } }

	public ItemGroup SelectedGroup { get { return Groups[System.Math.Max(0, _groupTabs.GroupTabs.SelectedTab)]; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Items_Store_Dialog.WindowName;

		_shopTabs = AddChild(new TabsContainer());
		_shopTabs.GroupTabs.AddTab(icon: TabButtonIcons.Treasure).Text = Language.Common.Store;
		_shopTabs.GroupTabs.AddTab(icon: TabButtonIcons.Storage).Text = Language.Common.Use;
		_groupTabs = AddChild(new ItemTabsContainer());
		_content = AddChild(new ItemShopContentContainerized());
		_content.CloseItemShop = PanelManager.Back;

		_shopTabs.GroupTabs.SelectedTab = Data.Get<int>("shopTab");
		_groupTabs.GroupTabs.SelectedTab = Data.Contain("groupTab") ? Data.Get<int>("groupTab") : GroupTabOf(Data.Get<ItemType>("itemType"));
		_shopTabs.SelectedTabChanged += TabChangedHandler;
		_groupTabs.SelectedTabChanged += TabChangedHandler;
		Rebuild(false);
	}

	protected override void Reset()
	{
		base.Reset();
		Rebuild(true);
	}

	private void TabChangedHandler(int index)
	{
		Data.Set("shopTab", _shopTabs.GroupTabs.SelectedTab);
		Data.Set("groupTab", _groupTabs.GroupTabs.SelectedTab);
		Rebuild(false);
	}

	private void Rebuild(bool force)
	{
		_content.RebuildItems(IsInventory, SelectedGroup, force);
	}

	/// <summary>
	/// The group tab of the items of a type, the first tab when no item of the type is known.
	/// </summary>
	private static int GroupTabOf(ItemType type)
	{
		foreach (DictionaryInfo.Item item in CoreBase.Game.Dictionary.Items.Values)
		{
			if (item.Type == type)
				return System.Math.Max(0, System.Array.IndexOf(Groups, item.ItemGroup));
		}
		return 0;
	}
}
