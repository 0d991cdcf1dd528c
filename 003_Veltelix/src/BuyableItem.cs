/*
 * Base row for items bought with real money. It exposes bound properties for price and disabled
 * controls and runs three flows: buy, buy-and-use, and their mass versions through a count panel.
 * Each flow asks the optional ActionValidator first, then checks the user's money and other
 * preconditions, and only then sends the server command. The static WaitingForUse flag is shared
 * by every instance: ForceBuyAndUse sets it and subscribes to BasePlugin.Waiting, and
 * WaitUseCommandHandler clears it, so while one buy-and-use is in flight, BuyAndUse on any row
 * returns early.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

public class BuyableItem : BaseItem
{
	private readonly EZData.Property<bool> _privateControlsDisabledProperty = new EZData.Property<bool>();
	private readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privatePriceVisibleProperty = new EZData.Property<bool>();

	public BuyableItem(string prefabName = "GameItem")
		: base(prefabName)
	{
	}

	public EZData.Property<bool> ControlsDisabledProperty
	{
		get
		{
			return _privateControlsDisabledProperty;
		}
	}

	public bool ControlsDisabled
	{
		get
		{
			return ControlsDisabledProperty.GetValue();
		}
		set
		{
			ControlsDisabledProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PriceProperty
	{
		get
		{
			return _privatePriceProperty;
		}
	}

	public string Price
	{
		get
		{
			return PriceProperty.GetValue();
		}
		set
		{
			PriceProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> PriceVisibleProperty
	{
		get
		{
			return _privatePriceVisibleProperty;
		}
	}

	public bool PriceVisible
	{
		get
		{
			return PriceVisibleProperty.GetValue();
		}
		set
		{
			PriceVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Static, so it blocks buy-and-use across all rows, not just the one that started it.
	/// </summary>
	public static bool WaitingForUse { get; private set; }

	public virtual void Buy()
	{
		// Ignored while the panel is cleaning or a server command is pending.
		if (this.IsPanelCleaning || BasePlugin.IsWaitCommand)
			return;

		if (this.ActionValidator != null)
		{
			this.ActionValidator.ValidateBuy(Item, this.BuyValidated);
		}
		else
		{
			this.BuyValidated(true);
		}
	}

	private void BuyValidated(bool result)
	{
		if (!result || this.IsPanelCleaning || BasePlugin.IsWaitCommand)
			return;

		// Not enough real money records a billing trigger for this item id and opens the top-up
		// dialog with the item's cost instead of buying.
		if (CoreBase.Game.User.Money < Item.RealMoney)
		{
			BillingStatistics.SetTriggerType(TriggerType.InAppFromBuyItem, new string[] { Item.Id.ToString() });
			var averallCost = Item.RealMoney;
			PanelManager.OpenNotEnoughtMoneyDialog(null, null, averallCost);
			return;
		}

		SoundManager.Instance.PlaySoundByName("purchase");

		CoreBase.Server.Item.BuyItem(Item.Id);

	}

	public virtual void MassiveBuy(object sender)
	{
		if (this.ActionValidator != null)
		{
			this.ActionValidator.ValidateBuy(Item, b =>
			{
				// The money check runs only after the validator approves, and again before the
				// panel opens.
				if (b && CheckUserMoney())
				{
					ShowMassivePanel(sender, Item.Id, MassiveActionConst.Mode.Buy, MassiveBuyHandler);
				}
			});
		}
		else if (CheckUserMoney())
		{
			ShowMassivePanel(sender, Item.Id, MassiveActionConst.Mode.Buy, MassiveBuyHandler);
		}
	}

	public virtual void MassiveBuyAndUse(object sender)
	{
		System.Action showMassivePanelAction = () => ShowMassivePanel(sender, Item.Id, MassiveActionConst.Mode.BuyAndUse, MassiveBuyAndUseHandler);

		if (this.ActionValidator != null)
		{
			// The checks short-circuit left to right; CheckBoostReactivate also receives the panel
			// action.
			this.ActionValidator.ValidateBuyAndUse(this.Item, b => { if (b && CheckUserMoney() && CheckBoostReactivate(Item, showMassivePanelAction) && CheckPointsForSet()) { showMassivePanelAction(); } });
		}
		else if (CheckUserMoney() && CheckBoostReactivate(Item, showMassivePanelAction) && CheckPointsForSet())
		{
			showMassivePanelAction();
		}
	}

	private void MassiveBuyHandler(UseItemData data)
	{
		// A count of zero or less from the panel sends nothing.
		if (data.Count > 0)
		{
			SoundManager.Instance.PlaySoundByName("purchase");
			CoreBase.Server.Item.BuyItem(data.Item.Id, true, data.Count);
		}
	}

	protected void MassiveBuyAndUseHandler(UseItemData data)
	{
		if (data.Count > 0)
		{
			// A true result from FireUseClick ends the flow before the sound and the server call.
			if (FireUseClick(data.Money, data.Count))
			{
				return;
			}
			SoundManager.Instance.PlaySoundByName("purchase");
			// Mass buy-and-use always targets the user's current city.
			SendToServerBuyAndUse(data.Item.Id, CoreBase.Game.User.CurrentCityId, data.Count);
		}
	}

	public void BuyAndUse()
	{
		if (this.IsPanelCleaning || BasePlugin.IsWaitCommand)
			return;

		if (WaitingForUse)
			return;

		if (this.ActionValidator != null)
		{
			this.ActionValidator.ValidateBuyAndUse(this.Item, this.BuyAndUseValided);
		}
		else
		{
			this.BuyAndUseValided(true);
		}
	}

	protected virtual void BuyAndUseValided(bool result)
	{
		// BuyAndUse checks the same guards, but they are repeated here because the validator may
		// answer later.
		if (this.IsPanelCleaning || BasePlugin.IsWaitCommand)
			return;

		if (WaitingForUse)
			return;

		if (result == false)
		{
			// A rejected validation only plays the click sound.
			SoundManager.Instance.PlaySoundByName("click_base");
			return;
		}

		if (CoreBase.Game.User.Money < Item.RealMoney)
		{
			BillingStatistics.SetTriggerType(TriggerType.InAppFromBuyAndUse, new string[] { Item.Id.ToString() });
			var averallCost = Item.RealMoney;
			PanelManager.OpenNotEnoughtMoneyDialog(null, null, averallCost);
			return;
		}

		// The checks run in order: money, boost reactivation, a different active city skin, then
		// FireUseClick. Each confirmation dialog receives ForceBuyAndUse, so confirming sends the
		// purchase without repeating these checks.
		if (DataHelper.HasToReActiveBoost(Item))
		{
			PanelManager.ShowActivateBoostDialog(Item, DataHelper.ItemTypeToBoostType(Item), ForceBuyAndUse);
			SoundManager.Instance.PlaySoundByName("click_base");
			return;
		}

		if (Item.Type == ItemType.CitySkin && CoreBase.Game.User.CurrentCity.BoostSkin != null &&
			CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id != Item.Value)
		{
			PanelManager.ShowHasAlreadyActivatedBoostDialog(Item, ForceBuyAndUse);
			SoundManager.Instance.PlaySoundByName("click_base");
			return;
		}

		if (FireUseClick(true, 1))
		{
			return;
		}

		SoundManager.Instance.PlaySoundByName("purchase");
		ForceBuyAndUse();
	}

	public void ForceBuyAndUse()
	{
		if (Item != null)
		{
			// The flag and the handler are set before the command is sent, so the handler is
			// already subscribed when the waiting events for the command arrive. With no item,
			// nothing happens.
			WaitingForUse = true;
			BasePlugin.Waiting += WaitUseCommandHandler;
			SendToServerBuyAndUse(Item.Id, CoreBase.Game.User.CurrentCityId, 1);
		}
	}

	/// <summary>
	/// Virtual so subclasses can change how the buy-and-use command reaches the server.
	/// </summary>
	protected virtual void SendToServerBuyAndUse(int itemId, int cityId, int count)
	{
		CoreBase.Server.Item.BuyAndUseItem(itemId, cityId, count);
	}

	protected override void UpdateUserData()
	{
		base.UpdateUserData();

		if (Item != null)
			Price = Helper.FormatNumberWithSeparator(Item.RealMoney, ",");
	}

	private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
	{
		// The handler removes itself first, so it runs once per subscription. Any result other
		// than End clears the wait flag; End switches to the use handler and calls Use.
		BasePlugin.Waiting -= WaitBuyCommandHandler;
		if (command != CommandWaitingType.End)
		{
			WaitingForUse = false;
			return;
		}
		else
		{
			BasePlugin.Waiting += WaitUseCommandHandler;
			Use();
		}
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		CoreBase.LogVerbose("Buyable item: wait use command: msg={0}, cmd={1}", message, command);
		// Begin only marks the start and keeps the handler subscribed.
		if (command == CommandWaitingType.Begin) 
			return;

		// Any later command ends the wait and unsubscribes; only End refreshes the row's data.
		WaitingForUse = false;
		BasePlugin.Waiting -= WaitUseCommandHandler;
		if (command != CommandWaitingType.End)
			return;

		UpdateUserData();
	}
}
