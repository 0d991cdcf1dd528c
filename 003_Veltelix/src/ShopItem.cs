/*
 * Shows a shop tile for an item bought with gold. CreateControls puts the tile in the shop state
 * and shows the buy button and price. UpdateData shows, refills or hides a bonus list under the
 * tile. The list block is created only the first time an item has chest contents or is a city
 * skin. After that the same block is reused, and it is only hidden for items without bonuses. The
 * block's icons load together with the tile's own image, but only while the block is visible.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Shop tile of an item bought with gold: buy button and price, and for chests and city skins the
/// list of what they give.
/// </summary>
public class ShopItem : BuyableItem
{
	protected ShopItemBonusBlock _bonusBlock;

	private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();

	public ShopItem()
		: this("GameItem")
	{
	}

	public ShopItem(string prefabName)
		: base(prefabName)
	{
	}

	public EZData.Property<bool> BuyButtonVisibleProperty { get { return _privateBuyButtonVisibleProperty; } }
	public bool BuyButtonVisible { get { return BuyButtonVisibleProperty.GetValue(); } set { BuyButtonVisibleProperty.SetValue(value); } }

	public override void LoadImage()
	{
		base.LoadImage();
		if (Item != null && _bonusBlock != null && _bonusBlock.Visible)
			_bonusBlock.LoadImage();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		State = (int)ItemConst.State.Shop;
		InitVisibility();
	}

	/// <summary>
	/// Runs from CreateControls after the shop state is set. Subclasses can override it to show
	/// other controls.
	/// </summary>
	protected virtual void InitVisibility()
	{
		BuyButtonVisible = true;
		PriceVisible = true;
	}

	protected override void UpdateData()
	{
		base.UpdateData();
		if (Item == null || !Instance)
			return;

		// A city skin counts as having bonuses even when it holds no chest items. Its rows come
		// from the skin's boosts instead.
		bool hasBonuses = Item.ChestItems.Count > 0 || Item.Type == ItemType.CitySkin;
		if (!hasBonuses)
		{
			if (_bonusBlock != null)
				_bonusBlock.Visible = false;
			return;
		}
		if (_bonusBlock == null)
			_bonusBlock = AddChild(IoCSetup.Resolve<ShopItemBonusBlock>());
		_bonusBlock.Visible = true;
		// The block is reused from one item to the next, so the previous item's rows are cleared
		// before the new ones are added.
		_bonusBlock.CleanChilds();

		DictionaryInfo.CityBoostSkin skin;
		// If a city skin is missing from the dictionary, the block stays visible but has no rows.
		if (Item.Type != ItemType.CitySkin)
			_bonusBlock.FillItems(Item.ChestItems, AutoLoadImage);
		else if (CoreBase.Game.Dictionary.CitySkins.TryGetValue(Item.Value, out skin))
			_bonusBlock.FillBoosts(skin.Boosts, AutoLoadImage);
	}
}
