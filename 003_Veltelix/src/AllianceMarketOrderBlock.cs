/*
 * Shows one clan-market item as an order form whose mode comes from the substate passed in:
 * substate 1 prices the item in valour points and sends an order request, and any other value
 * prices it in loyalty points and sends a buy request. CreateControls reads the item from panel
 * data, fills the bound labels, builds the slider, computes the price and then subscribes to
 * alliance changes. Each alliance update rebuilds the slider's limit and the price line, and Clean
 * disposes the slider and removes that subscription. Order and Buy check the selected amount
 * against the user's balance before calling the server and closing the panel.
 */
using static Language;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using UnityEngine;

public class AllianceMarketOrderBlock : DynamicControl
{
	protected bool _waitingForUse;

	/// <summary>
	/// Each private property below backs a public pair: the Property getter that the prefab binds
	/// to, and a plain getter and setter that read or write its value.
	/// </summary>
	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>(null, null);

	private readonly EZData.Property<string> _privateCountLabelProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<string> _privateOrderButtonTextProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<string> _privatePriceLabelProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<string> _privateItemDescriptionProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<bool> _privateOrderVisibleProperty = new EZData.Property<bool>(null, null);

	private readonly EZData.Property<bool> _privateBuyVisibleProperty = new EZData.Property<bool>(null, null);

	private readonly EZData.Property<string> _privateBuyButtonTextProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<string> _privatePointsIconProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<bool> _privateDisabledBtnVisibleProperty = new EZData.Property<bool>(null, null);

	private readonly EZData.Property<bool> _privateDisabledThumbVisibleProperty = new EZData.Property<bool>(null, null);

	private readonly EZData.Property<string> _privateDisabledButtonTextProperty = new EZData.Property<string>(null, null);

	/// <summary>
	/// Holds the slider context, which stays null until UpdateSlider first runs inside
	/// CreateControls.
	/// </summary>
	public readonly EZData.VariableContext<SliderContext> SliderEzVariableContext = new EZData.VariableContext<SliderContext>(null);

	/// <summary>
	/// Set in CreateControls from the panel data key "item"; Order, Buy, UpdateSlider and
	/// UpdatePrice all read it, so none of them can run before CreateControls.
	/// </summary>
	private DictionaryInfo.Item _item;

	/// <summary>
	/// A value of 1 selects catalog mode (valour points and Order), and any other value selects
	/// store mode (loyalty points and Buy); CatalogSubstate is the only test of it.
	/// </summary>
	private int _substate;

	private bool _notEnoughPoints;

	public AllianceMarketOrderBlock(int substate) : base("AlliancePanel/AllianceMarket/AllianceMarketOrder")
	{
		this._substate = substate;
	}

	public EZData.Property<Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}
		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CountLabelProperty
	{
		get
		{
			return this._privateCountLabelProperty;
		}
	}

	public string CountLabel
	{
		get
		{
			return this.CountLabelProperty.GetValue();
		}
		set
		{
			this.CountLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CancelButtonTextProperty
	{
		get
		{
			return this._privateCancelButtonTextProperty;
		}
	}

	public string CancelButtonText
	{
		get
		{
			return this.CancelButtonTextProperty.GetValue();
		}
		set
		{
			this.CancelButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> OrderButtonTextProperty
	{
		get
		{
			return this._privateOrderButtonTextProperty;
		}
	}

	public string OrderButtonText
	{
		get
		{
			return this.OrderButtonTextProperty.GetValue();
		}
		set
		{
			this.OrderButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PriceProperty
	{
		get
		{
			return this._privatePriceProperty;
		}
	}

	public string Price
	{
		get
		{
			return this.PriceProperty.GetValue();
		}
		set
		{
			this.PriceProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PriceLabelProperty
	{
		get
		{
			return this._privatePriceLabelProperty;
		}
	}

	public string PriceLabel
	{
		get
		{
			return this.PriceLabelProperty.GetValue();
		}
		set
		{
			this.PriceLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ItemDescriptionProperty
	{
		get
		{
			return this._privateItemDescriptionProperty;
		}
	}

	public string ItemDescription
	{
		get
		{
			return this.ItemDescriptionProperty.GetValue();
		}
		set
		{
			this.ItemDescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ItemNameProperty
	{
		get
		{
			return this._privateItemNameProperty;
		}
	}

	public string ItemName
	{
		get
		{
			return this.ItemNameProperty.GetValue();
		}
		set
		{
			this.ItemNameProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> OrderVisibleProperty
	{
		get
		{
			return this._privateOrderVisibleProperty;
		}
	}

	public bool OrderVisible
	{
		get
		{
			return this.OrderVisibleProperty.GetValue();
		}
		set
		{
			this.OrderVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> BuyVisibleProperty
	{
		get
		{
			return this._privateBuyVisibleProperty;
		}
	}

	public bool BuyVisible
	{
		get
		{
			return this.BuyVisibleProperty.GetValue();
		}
		set
		{
			this.BuyVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> BuyButtonTextProperty
	{
		get
		{
			return this._privateBuyButtonTextProperty;
		}
	}

	public string BuyButtonText
	{
		get
		{
			return this.BuyButtonTextProperty.GetValue();
		}
		set
		{
			this.BuyButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PointsIconProperty
	{
		get
		{
			return this._privatePointsIconProperty;
		}
	}

	public string PointsIcon
	{
		get
		{
			return this.PointsIconProperty.GetValue();
		}
		set
		{
			this.PointsIconProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> DisabledBtnVisibleProperty
	{
		get
		{
			return this._privateDisabledBtnVisibleProperty;
		}
	}

	public bool DisabledBtnVisible
	{
		get
		{
			return this.DisabledBtnVisibleProperty.GetValue();
		}
		set
		{
			this.DisabledBtnVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> DisabledThumbVisibleProperty
	{
		get
		{
			return this._privateDisabledThumbVisibleProperty;
		}
	}

	public bool DisabledThumbVisible
	{
		get
		{
			return this.DisabledThumbVisibleProperty.GetValue();
		}
		set
		{
			this.DisabledThumbVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DisabledButtonTextProperty
	{
		get
		{
			return this._privateDisabledButtonTextProperty;
		}
	}

	public string DisabledButtonText
	{
		get
		{
			return this.DisabledButtonTextProperty.GetValue();
		}
		set
		{
			this.DisabledButtonTextProperty.SetValue(value);
		}
	}

	public SliderContext Slider
	{
		get
		{
			return this.SliderEzVariableContext.Value;
		}
		set
		{
			this.SliderEzVariableContext.Value = value;
		}
	}

	/// <summary>
	/// Both factors are widened to long before multiplying. Example: unit price 60, balance 250 and
	/// 5 selected gives 300 &gt; 250, so the alert opens. The second test also trips on a unit
	/// price above the balance when 0 is selected, so that case shows the points alert rather than
	/// the zero-amount one.
	/// </summary>
	public void Order()
	{
		if ((long)this.Slider.SelectedCount * (long)this._item.ValourPoints > (long)CoreBase.Game.User.ValourPoints || this._item.ValourPoints > CoreBase.Game.User.ValourPoints)
		{
			PanelManager.OpenAlertDialog(Message.Attention, Message.NotEnoughPointsOfValorForMakingOrder, new Action(PanelManager.Back), Common.Close, null, null, false);
			return;
		}
		// Reached only when the balance covers the selection, so a zero amount is reported only if
		// the user could afford at least one.
		if (this.Slider.SelectedCount == 0L)
		{
			PanelManager.OpenAlertDialog(Message.Attention, Message.NecessaryPointAmountPurchasedItem, new Action(PanelManager.Back), Common.Close, null, null, false);
			return;
		}
		// The count is narrowed to int for the request, and the panel closes right after sending,
		// without waiting for a reply.
		CoreBase.Server.Alliance.AllianceItemOrder(this._item.Id, (int)this.Slider.SelectedCount);
		PanelManager.Back();
	}

	/// <summary>
	/// Mirrors Order but uses loyalty points and AllianceItemBuy, and takes the not-enough-points
	/// text from the Warnings table.
	/// </summary>
	public void Buy()
	{
		if ((long)this.Slider.SelectedCount * (long)this._item.LoyaltyPoints > CoreBase.Game.User.LoyaltyPoints || this._item.LoyaltyPoints > CoreBase.Game.User.LoyaltyPoints)
		{
			PanelManager.OpenAlertDialog(Message.Attention, (string)Message.Warnings[91], new Action(PanelManager.Back), Common.Close, null, null, false);
			return;
		}
		if (this.Slider.SelectedCount == 0L)
		{
			PanelManager.OpenAlertDialog(Message.Attention, Message.NecessaryPointAmountPurchasedItem, new Action(PanelManager.Back), Common.Close, null, null, false);
			return;
		}
		CoreBase.Server.Alliance.AllianceItemBuy(this._item.Id, (int)this.Slider.SelectedCount);
		PanelManager.Back();
	}

	public void Cancel()
	{
		SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
		PanelManager.Back();
	}

	/// <summary>
	/// Slider is created in CreateControls, so Clean expects CreateControls to have run; the
	/// unsubscribe matches the subscription made there, so a cleaned block no longer receives
	/// alliance updates.
	/// </summary>
	public override void Clean()
	{
		this.Slider.Dispose();
		CoreBase.Game.AllianceManager.AllianceChanged -= this.AllianceChangedHandler;
		base.Clean();
	}

	/// <summary>
	/// Builds "cost/balance" with bracketed colour codes, and the two trailing [-] close the two
	/// codes opened. For example, 180 and 250 yield the cost, a slash, then the balance. It is
	/// virtual so subclasses can change the text.
	/// </summary>
	protected virtual void SetPrice(long val1, long val2)
	{
		this.Price = "[ffe49c]" + Helper.ConvertIntNumberToString(val1, 1000000L, true) + "[febe72]/" + Helper.ConvertIntNumberToString(val2, 1000000L, true) + "[-][-]";
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The panel data must carry the item under "item", since every later step reads it.
		this._item = this.Data.Get<DictionaryInfo.Item>("item");
		base.SetImage(this.ImageProperty, this._item.IconURL, false);
		this.OrderButtonText = Common.Procure;
		this.CancelButtonText = Common.Cancel;
		this.BuyButtonText = Common.Buy;
		// The disabled button takes the label of whichever action this mode offers.
		this.DisabledButtonText = ((!this.CatalogSubstate()) ? this.BuyButtonText : this.OrderButtonText);
		this.ItemName = (string)Items.Name[this._item.Id];
		this.ItemDescription = (string)Items.Description_tech[this._item.Id];
		this.CountLabel = ClanStore_Dialog.Number;
		this.PriceLabel = ClanStore_Dialog.Cost;
		// Only one of OrderVisible and BuyVisible is set to true here, and the other is left as it
		// was.
		if (this.CatalogSubstate())
		{
			this.OrderVisible = true;
			this.PointsIcon = this.GetDoblestIconName();
		}
		else
		{
			this.PointsIcon = this.GetLoyalnostIconName();
			this.BuyVisible = true;
		}
		// UpdateSlider must run before UpdatePrice, because UpdatePrice reads Slider.SelectedCount
		// and the slider is only created in UpdateSlider.
		this.UpdateSlider(0);
		this.UpdatePrice();
		if (this.CatalogSubstate())
		{
			// In catalog mode the current balance is shown until a later alliance update rebuilds
			// the slider and price.
			CoreBase.Server.Alliance.RequestValorPoints();
		}
		CoreBase.Game.AllianceManager.AllianceChanged += this.AllianceChangedHandler;
	}

	protected virtual string GetDoblestIconName()
	{
		return "doblest";
	}

	protected virtual string GetLoyalnostIconName()
	{
		return "loyalnost";
	}

	/// <summary>
	/// Recomputes how many units the user may pick and re-initialises the slider, keeping
	/// currentSelected as the selection.
	/// </summary>
	private void UpdateSlider(int currentSelected = 0)
	{
		// When the balance is below one unit's price, the disabled thumb is shown.
		if ((this.CatalogSubstate() ? CoreBase.Game.User.ValourPoints : CoreBase.Game.User.LoyaltyPoints) < (this.CatalogSubstate() ? this._item.ValourPoints : this._item.LoyaltyPoints))
		{
			this._notEnoughPoints = true;
			this.DisabledThumbVisible = true;
		}
		else
		{
			this._notEnoughPoints = false;
			this.DisabledThumbVisible = false;
		}
		// The existing slider is reused on later calls, so only the first call creates one.
		this.Slider = (this.Slider ?? new SliderContext());
		long count;
		Data.ItemData stock;
		// Catalog mode limits the count by valour balance alone. Store mode also caps it at the
		// stock count when the item is missing from AllianceMarketItems (cap 0) or has a Count of
		// zero or more.
		if (this.CatalogSubstate())
		{
			// Example: balance 250 and unit price 60 gives 250 / 60 = 4.17, and the cast truncates
			// it to 4. A price of 0 is divided as 1, so the whole balance becomes the count.
			count = (long)((double)Math.Floor((float)CoreBase.Game.User.ValourPoints) / (double)Math.Max(this._item.ValourPoints, 1));
		}
		else if (!CoreBase.Game.User.AllianceMarketItems.TryGetValue(this._item.Id, out stock) || stock.Count >= 0L)
		{
			// An item missing from the clan stock has none in stock.
			count = Math.Min((long)((double)Math.Floor((float)CoreBase.Game.User.LoyaltyPoints) / (double)Math.Max(this._item.LoyaltyPoints, 1)), stock != null ? stock.Count : 0L);
		}
		else
		{
			// Reached only for an item present in AllianceMarketItems with a negative Count, where
			// the loyalty balance alone limits the amount. Example: balance 1000, price 100 gives
			// 10.
			count = (long)((double)Math.Floor((float)CoreBase.Game.User.LoyaltyPoints) / (double)Math.Max(this._item.LoyaltyPoints, 1));
		}
		// UpdatePrice is passed to the slider as its action, alongside the kept selection and the
		// count computed above.
		this.Slider.Init((long)currentSelected, count, 1L, this, new Action(this.UpdatePrice), "{0}");
	}

	/// <summary>
	/// Ignores every update type except Update and keeps the user's current selection while the
	/// limit is rebuilt.
	/// </summary>
	private void AllianceChangedHandler(UpdateTypes v)
	{
		if (v == UpdateTypes.Update)
		{
			this.UpdateSlider((int)this.Slider.SelectedCount);
			this.UpdatePrice();
		}
	}

	/// <summary>
	/// Example: unit price 60 with 3 selected and a balance of 250 passes 180 and 250 to SetPrice.
	/// </summary>
	private void UpdatePrice()
	{
		long val = (this.CatalogSubstate() ? this._item.ValourPoints : this._item.LoyaltyPoints) * this.Slider.SelectedCount;
		long val2 = this.CatalogSubstate() ? CoreBase.Game.User.ValourPoints : CoreBase.Game.User.LoyaltyPoints;
		this.SetPrice(val, val2);
	}

	private bool CatalogSubstate()
	{
		return this._substate == 1;
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		if (command == CommandWaitingType.None)
		{
			return;
		}
		this._waitingForUse = false;
		Server.BasePlugin.Waiting -= this.WaitUseCommandHandler;
		if (command != CommandWaitingType.End)
		{
			return;
		}
		PanelManager.Back();
	}
}
