/*
 * Shows the order that builds a building or raises it one level, and sends that order. Building
 * and NextLevel read the panel data. BuildingsUpdated uses them to hide the block when the level
 * is past the maximum or a queue holds the building. Otherwise it fills the prices, the time, the
 * item prices and CanImprove. ImproveClick checks the builders, then the items, then the
 * resources, and only then calls the server. The two price holders and the competition change
 * event lead back into these same checks and refresh.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// Builds a building (Data "building") or upgrades it (Data "buildingData") to the next level:
/// the prices, the time, and the button that sends the order once the builders, the items and
/// the resources allow it.
/// </summary>
public class BuildingImproveBlock : ImproveBlock
{
	/// <summary>
	/// Shows the resource prices. A tap on it runs PriceHolderClick, which opens the resource shop
	/// for the next level.
	/// </summary>
	protected ImproveBlockPriceHolder ResourceHolder { get; set; }

	/// <summary>
	/// Shows the item prices. A tap on an item opens that item's shop only when the player lacks
	/// enough of it.
	/// </summary>
	protected BuildingImproveBlockPriceItemsHolder ItemsHolder { get; set; }

	public BuildingImproveBlock(string prefab = "Blocks/Improve")
		: base(prefab)
	{
	}

	protected override void CreateControls()
	{
		ResourceHolder = IoCSetup.Resolve<ImproveBlockPriceHolder>();
		ResourceHolder.OpenResource += PriceHolderClick;
		AddResourceHolder();
		ItemsHolder = new BuildingImproveBlockPriceItemsHolder();
		ItemsHolder.OpenItem += OpenItemHandler;
		AddItemHolder();
		base.CreateControls();
		// This is undone in Clean, so a cleaned block is not refreshed by competition changes.
		CoreBase.Game.CompetitionsManager.Changed += UpdateCompetitionBonus;
	}

	public override void Clean()
	{
		CoreBase.Game.CompetitionsManager.Changed -= UpdateCompetitionBonus;
		base.Clean();
	}

	protected DictionaryInfo.Building Building
	{
		get
		{
			// An upgrade's panel data holds buildingData, while a building still being placed has
			// only the dictionary building.
			BuildingData data = Data.Get<BuildingData>("buildingData");
			return data != null ? data.Building : Data.Get<DictionaryInfo.Building>("building");
		}
	}

	/// <summary>
	/// The level the order builds: 1 for a new building, else the next one.
	/// </summary>
	protected int NextLevel
	{
		get
		{
			BuildingData data = Data.Get<BuildingData>("buildingData");
			// For example, a built level 3 building gives 4.
			return data != null ? data.Level + 1 : 1;
		}
	}

	protected override void BuildingsUpdated()
	{
		base.BuildingsUpdated();
		if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
			return;
		DictionaryInfo.Building building = Building;
		// While the building is upgraded or pulled down, its progress block stands in its place.
		if (building == null || NextLevel > building.MaxLevel || IsInProgress())
		{
			// The block is hidden when there is no building, when the level is past the maximum,
			// or while the building is queued. For example, with a maximum of 10, a building at
			// level 10 asks for 11 and the block is hidden.
			Visible = false;
			return;
		}
		Visible = true;
		ImproveButtonText = NextLevel == 1 ? Language.Common.Build : Language.Common.Improve;
		SetPrices(building, NextLevel);
		SetImproveTime(building, NextLevel);
		// As the research block: the requirements must be met; a short price opens the resource shop.
		DictionaryInfo.Condition problems = DataHelper.GetUpgradeProblems(Data.CityId, NextLevel, building);
		// A null problem set also disables the button. Short resources alone do not disable it,
		// because the click then opens the resource shop instead.
		CanImprove = problems != null && problems.Requirements.Count == 0;
		// Item prices are keyed by item id, so a second price for the same item replaces the
		// first.
		var items = new Dictionary<int, long>();
		DictionaryInfo.Obtains obtains = DataHelper.GetUpgradeObtains(building, NextLevel);
		if (obtains != null && obtains.Virtual != null)
		{
			foreach (var price in obtains.Virtual.Prices)
			{
				var itemPrice = price as DictionaryInfo.ItemPrice;
				if (itemPrice != null && price.Type == PriceType.UserItem)
					items[itemPrice.ItemId] = itemPrice.Value;
			}
		}
		ItemsHolder.SetPrices(items);
		// The item row is shown only when the level asks for at least one item.
		ItemsHolder.Visible = items.Count > 0;
	}

	/// <summary>
	/// The building (Data "buildingData") is in the construction or the demolition queue; a building the
	/// store's panel orders (no "buildingData") once its placement is queued or built on.
	/// </summary>
	protected bool IsInProgress()
	{
		BuildingData data = Data.Get<BuildingData>("buildingData");
		if (data == null)
			return !Building.IsAllianceBuilding && DataHelper.GetQueueBuildingByPlacementId(Data.PlacementId, Data.CityId) != null
				|| DataHelper.GetBuildingByPlacementId(Data.PlacementId, Data.CityId) != null;
		return DataHelper.GetQueueBuilding(data.Key, Data.CityId, data.IsAllianceBuilding) != null
			|| DataHelper.GetDestroyBuilding(data.Key, Data.CityId, data.IsAllianceBuilding) != null;
	}

	public override void ImproveClick()
	{
		base.ImproveClick();
		// Nothing is sent while a server command is awaited or the panel is closing.
		if (Server.BasePlugin.IsWaitCommand || Data == null || ParentPanel == null || ParentPanel.IsCleaning)
			return;
		DictionaryInfo.Building building = Building;
		// CheckBuildingTask opens the busy-builder dialog itself when every builder is taken.
		if (building == null || !CheckBuildingTask())
			return;

		int level = NextLevel;
		// Items are checked before resources, so a short item opens its shop even when resources
		// are also short.
		DictionaryInfo.ItemPrice itemProblem = GetItemProblem(building, level);
		if (itemProblem != null)
		{
			OpenRequirementItemShop(itemProblem);
			return;
		}
		DictionaryInfo.Condition problems = DataHelper.GetUpgradeProblems(Data.CityId, level, building);
		if (problems != null && problems.Prices.Count > 0)
		{
			OpenResourceBuyPanel(building, level);
			return;
		}

		// A new building is ordered at level 1 on the panel's placement. A built one is ordered at
		// its current level plus one.
		BuildingData buildingData = Data.Get<BuildingData>("buildingData");
		if (buildingData == null)
			Build(building);
		else
			Upgrage(buildingData);
	}

	public override void PriceHolderClick()
	{
		base.PriceHolderClick();
		DictionaryInfo.Building building = Building;
		if (building != null)
			OpenResourceBuyPanel(building, NextLevel);
	}

	protected virtual void AddResourceHolder()
	{
		AddChild(ResourceHolder);
	}

	protected virtual void AddItemHolder()
	{
		AddChild(ItemsHolder);
	}

	protected virtual bool CheckBuildingTask()
	{
		return CoreBase.Game.BuildingManager.CheckBuildingTask(Data.CityId);
	}

	protected virtual void Build(DictionaryInfo.Building building)
	{
		CoreBase.Server.Building.Build(Data.CityId, building.Id, Data.PlacementId, 1, ObtainType.Resources);
	}

	protected virtual void Upgrage(BuildingData buildingData)
	{
		CoreBase.Server.Building.Build(Data.CityId, buildingData.Id, buildingData.PlacementId, buildingData.Level + 1, ObtainType.Resources);
	}

	protected virtual void OpenResourceBuyPanel(DictionaryInfo.Building building, int level)
	{
		PanelManager.OpenResourceBuyPanel(Data.CityId, DataHelper.GetUpgradeObtains(building, level));
	}

	protected virtual void SetPrices(DictionaryInfo.Building building, int level)
	{
		// Each raw price goes to the resource holder, and the value GetPriceValue makes from it
		// goes to the block's price property.
		long food = DataHelper.GetUpgradePrice(building, ResourceType.Food, level);
		long wood = DataHelper.GetUpgradePrice(building, ResourceType.Wood, level);
		long metal = DataHelper.GetUpgradePrice(building, ResourceType.Metal, level);
		long stone = DataHelper.GetUpgradePrice(building, ResourceType.Stone, level);
		long silver = DataHelper.GetUpgradePrice(building, ResourceType.Silver, level);
		FoodPrice = GetPriceValue(ResourceType.Food, food);
		WoodPrice = GetPriceValue(ResourceType.Wood, wood);
		MetalPrice = GetPriceValue(ResourceType.Metal, metal);
		StonePrice = GetPriceValue(ResourceType.Stone, stone);
		SilverPrice = GetPriceValue(ResourceType.Silver, silver);
		ResourceHolder.SetPrices(food, wood, metal, stone, silver);
	}

	protected virtual void SetImproveTime(DictionaryInfo.Building building, int level)
	{
		ImproveTime = Helper.SecondsToString(DataHelper.GetUpgradeTime(building, level), " ");
	}

	protected virtual void UpdateCompetitionBonus()
	{
		if (IsCreated)
			BuildingsUpdated();
	}

	/// <summary>
	/// The first item the order needs and the player lacks (only itemId when it is given).
	/// </summary>
	protected virtual DictionaryInfo.ItemPrice GetItemProblem(DictionaryInfo.Building building, int level, int itemId = -1)
	{
		DictionaryInfo.Obtains obtains = DataHelper.GetUpgradeObtains(building, level);
		if (obtains == null || obtains.Virtual == null)
			return null;
		foreach (var price in obtains.Virtual.Prices)
		{
			var item = price as DictionaryInfo.ItemPrice;
			// An itemId of -1 takes every item price. A given id skips all the other items.
			if (item == null || price.Type != PriceType.UserItem || (itemId > -1 && item.ItemId != itemId))
				continue;
			ItemData data = DataHelper.GetUserItem(item.ItemId);
			// An item the player has none of counts as lacking. For a price of 3 with 2 owned,
			// this price is returned.
			if (data == null || data.Count < item.Value)
				return item;
		}
		return null;
	}

	protected virtual void OpenRequirementItemShop(DictionaryInfo.ItemPrice itemProblem)
	{
		PanelManager.OpenRequirementItemShop(itemProblem);
	}

	private void OpenItemHandler(int itemId)
	{
		DictionaryInfo.Building building = Building;
		// The items holder calls this with the tapped item. An item the player has enough of opens
		// nothing.
		DictionaryInfo.ItemPrice itemProblem = building != null ? GetItemProblem(building, NextLevel, itemId) : null;
		if (itemProblem != null)
			OpenRequirementItemShop(itemProblem);
	}
}
