/*
 * Drives one row of the alliance market, which has two modes: the market (substate 0) and the
 * catalog (substate 1). The mode decides the price currency, the icon, and whether the row shows
 * Buy or Order. Both buttons open the same order panel, each with its own subtype. CreateControls
 * subscribes to the alliance manager's item-change event and Clean unsubscribes, so every created
 * row must be cleaned. UpdateData rebuilds the optional chest bonus block, and UpdateUserData
 * refreshes the price and the stock count from the user's alliance market data.
 */
using Braredex.Vikings.Server.API;
using System.Collections.Generic;

public class AllianceMarketItem : BuyableItem
{
	public const int MARKET_SUBSTATE = 0;
	public const int CATALOG_SUBSTATE = 1;

	#region Fields

	protected ShopItemBonusBlock _bonusBlock;
	protected int _substate;

	private readonly EZData.Property<string> _privateOrderButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateOrderButtonVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateBuyButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateIconNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateOrderDisabledProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateInfinityIconVisibleProperty = new EZData.Property<bool>();

	#endregion

	public AllianceMarketItem(int substate, string prefabName = "GameItem"):
		base(prefabName)
	{
		AutoLoadImage = false;
		_substate = substate;
	}

	public EZData.Property<string> OrderButtonTextProperty
	{
		get
		{
			return _privateOrderButtonTextProperty;
		}
	}

	public string OrderButtonText
	{
		get
		{
			return OrderButtonTextProperty.GetValue();
		}
		set
		{
			OrderButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> OrderButtonVisibleProperty
	{
		get
		{
			return _privateOrderButtonVisibleProperty;
		}
	}

	public bool OrderButtonVisible
	{
		get
		{
			return OrderButtonVisibleProperty.GetValue();
		}
		set
		{
			OrderButtonVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> BuyButtonTextProperty
	{
		get
		{
			return _privateBuyButtonTextProperty;
		}
	}

	public string BuyButtonText
	{
		get
		{
			return BuyButtonTextProperty.GetValue();
		}
		set
		{
			BuyButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> BuyButtonVisibleProperty
	{
		get
		{
			return _privateBuyButtonVisibleProperty;
		}
	}

	public bool BuyButtonVisible
	{
		get
		{
			return BuyButtonVisibleProperty.GetValue();
		}
		set
		{
			BuyButtonVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> IconNameProperty
	{
		get
		{
			return _privateIconNameProperty;
		}
	}

	public string IconName
	{
		get
		{
			return IconNameProperty.GetValue();
		}
		set
		{
			IconNameProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> OrderDisabledProperty
	{
		get
		{
			return _privateOrderDisabledProperty;
		}
	}

	public bool OrderDisabled
	{
		get
		{
			return OrderDisabledProperty.GetValue();
		}
		set
		{
			OrderDisabledProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> InfinityIconVisibleProperty
	{
		get
		{
			return _privateInfinityIconVisibleProperty;
		}
	}

	public bool InfinityIconVisible
	{
		get
		{
			return InfinityIconVisibleProperty.GetValue();
		}
		set
		{
			InfinityIconVisibleProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// The bonus block adds its own height minus 6 only while it exists and is visible; a
			// block with Y=100 makes the row 768 by 316 (222 + 94).
			int additionalSize = this._bonusBlock != null && this._bonusBlock.Visible ? this._bonusBlock.PreferableSize.Y - 6 : 0;
			return new Point(768, 222 + additionalSize, 0);
		}
	}

	public void Order()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		var panelData = new PanelData();
		panelData.Set("item", this.Item);
		panelData.Set("subtype", 1);
		// Order and Buy differ only in the subtype they pass to AllianceMarketOrderPanel: 1 here,
		// 4 in Buy.
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketOrderPanel>(), panelData, -1f);
	}

	public override void Buy()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		var panelData = new PanelData();
		panelData.Set("item", this.Item);
		panelData.Set("subtype", 4);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketOrderPanel>(), panelData, -1f);
	}

	/// <summary>
	/// Overridden with an empty body so a rect change runs none of the base class's handling.
	/// </summary>
	protected override void RectChanged()
	{

	}
	protected override void CreateControls()
	{
		base.CreateControls();
		State = (int)ItemConst.State.Gold;
		PriceVisible = true;

		// Runs after State and PriceVisible are set, so the button and icon flags match the
		// substate given to the constructor.
		UpdateState();

		// Paired with the unsubscribe in Clean; a row that is never cleaned stays subscribed.
		CoreBase.Game.AllianceManager.AllianceItemsChanged += AllianceItemsChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.AllianceManager.AllianceItemsChanged -= AllianceItemsChangedHandler;
	}

	protected override void UpdateData()
	{
		base.UpdateData();
		BuyButtonText = Language.Common.Buy;
		OrderButtonText = Language.Common.Procure;

		ItemCountTitile = Language.ClanStore_Dialog.InTheStore;

		// The texts above are set even for rows that are not Instance; only the bonus block work
		// below needs it.
		if (!Instance)
			return;

		bool addBonusBlock = Item != null && Item.ChestItems.Count > 0;

		if (addBonusBlock)
		{
			// The refill of the block runs between LockUpdate(true) and LockUpdate(false).
			LockUpdate(true);

			if (this._bonusBlock == null)
			{
				// The 220-tall spacer is added only when the block is first created, and it stays
				// in place when the block is later hidden.
				this.AddChild(new VBorderSpacingControl(220), -1);
				this._bonusBlock = IoCSetup.Resolve<ShopItemBonusBlock>();
				this.AddChild(this._bonusBlock);
			}
			else
			{
				this._bonusBlock.Visible = true;
			}

			this._bonusBlock.CleanChilds();
			this._bonusBlock.FillItems(Item.ChestItems, AutoLoadImage);

			LockUpdate(false);

		}
		else if (this._bonusBlock != null)
		{
			this._bonusBlock.Visible = false;
		}
	}

	/// <summary>
	/// A negative substate (the default) keeps the current mode and only recomputes the flags.
	/// </summary>
	public void UpdateState(int substate = -1)
	{
		if (substate >= 0) this._substate = substate;

		BuyButtonVisible = this._substate == MARKET_SUBSTATE;
		IconName = GetIconName();

		// In the catalog, members who are neither officer nor leader see no Order button and it is
		// disabled. Otherwise Order is the inverse of Buy: the market shows Buy only, and the
		// catalog shows Order for officers and leaders.
		if (this._substate == CATALOG_SUBSTATE &&
			CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Officer &&
			CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Leader)
		{
			OrderButtonVisible = false;
			OrderDisabled = true;
		}
		else
		{
			OrderButtonVisible = !BuyButtonVisible;
			OrderDisabled = false;
		}
	}

	protected virtual string GetIconName()
	{
		return this._substate == MARKET_SUBSTATE ? "loyalnost" : "doblest";
	}

	private void AllianceItemsChangedHandler(List<int> v)
	{
		// Rows with no item ignore the event; others forward it to ItemsChangedHandler as an
		// Update.
		if (this.Item == null) return;

		ItemsChangedHandler(UpdateTypes.Update, v);
	}

	protected override void UpdateUserData()
	{
		if (this.Item == null)
			return;

		// The market charges LoyaltyPoints and the catalog charges ValourPoints, both formatted by
		// the helper with a limit of 1000000.
		Price = Helper.ConvertIntNumberToString(this._substate == MARKET_SUBSTATE ? this.Item.LoyaltyPoints : this.Item.ValourPoints, 1000000, true);

		// The icon and count flags are reset first, so an item missing from the user's market data
		// shows a plain 0.
		InfinityIconVisible = false;
		CountNumberVisible = !InfinityIconVisible;

		if (CoreBase.Game.User.AllianceMarketItems.ContainsKey(Item.Id))
		{
			Count = CoreBase.Game.User.AllianceMarketItems[Item.Id].Count;
			// A negative stored count means unlimited stock: the infinity icon replaces the
			// number.
			InfinityIconVisible = Count < 0;
		}
		else
		{
			Count = 0;
		}

		CountNumberVisible = !InfinityIconVisible;
		CountValue = Helper.FormatNumberWithSeparator(Count);

	}

	private void RemoveFromList()
	{
		// A row without a parent is neither removed nor cleaned.
		if (this.Parent != null)
		{
			this.Parent.RemoveChild(this);

			Clean();
		}
	}
}
