/*
 * Alliance speedup row priced in loyalty points that also shows how many units the alliance market
 * holds. The row listens to the alliance item-change event between CreateControls and Clean and
 * refreshes its user data on every event, whatever ids it carries. UpdateUserData hides the
 * buy-and-use button, the price and mass actions while the market count is zero. Buy-and-use
 * replaces the base real-money checks with a single loyalty point check.
 */
using System.Collections.Generic;
using Server;

public class AllianceSpeedupItem : ResourceItem
{
	private readonly EZData.Property<string> _privateInMarketCountTitleProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateInMarketCountValueProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateInMarketInfinityIconVisibleProperty = new EZData.Property<bool>();

	public AllianceSpeedupItem(string prefabName = "GameItem") : base(prefabName)
	{
	}

	public EZData.Property<string> InMarketCountTitleProperty => _privateInMarketCountTitleProperty;

	public string InMarketCountTitle
	{
		get
		{
			return this.InMarketCountTitleProperty.GetValue();
		}
		set
		{
			this.InMarketCountTitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> InMarketCountValueProperty => _privateInMarketCountValueProperty;

	public string InMarketCountValue
	{
		get
		{
			return this.InMarketCountValueProperty.GetValue();
		}
		set
		{
			this.InMarketCountValueProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> InMarketInfinityIconVisibleProperty => _privateInMarketInfinityIconVisibleProperty;

	public bool InMarketInfinityIconVisible
	{
		get
		{
			return this.InMarketInfinityIconVisibleProperty.GetValue();
		}
		set
		{
			this.InMarketInfinityIconVisibleProperty.SetValue(value);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Clean removes this subscription before running base.Clean.
		CoreBase.Game.AllianceManager.AllianceItemsChanged += AllianceItemsChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceItemsChanged -= AllianceItemsChangedHandler;
		base.Clean();
	}

	private void AllianceItemsChangedHandler(List<int> list)
	{
		// Refreshes for any change, even when the list does not hold this item's id.
		UpdateUserData();
	}

	protected override void UpdateData()
	{
		base.UpdateData();
		// Set after base.UpdateData, so this state replaces whatever the base assigned.
		State = (int)ItemConst.State.Speedup;

		this.InMarketCountTitle = Language.ClanStore_Dialog.InTheStore;
	}

	protected override void UpdateUserData()
	{
		base.UpdateUserData();

		// The price is the item's loyalty point cost, formatted with a limit of 10000.
		Price = Helper.ConvertIntNumberToString(Item.LoyaltyPoints, 10000, true);

		long count;
		if (CoreBase.Game.User.AllianceMarketItems.ContainsKey(Item.Id))
		{
			count = CoreBase.Game.User.AllianceMarketItems[Item.Id].Count;
			InMarketCountValue = Helper.FormatNumberWithSeparator(count);
			// A negative count stands for unlimited stock and shows the infinity icon; it still
			// counts as non-zero below, so the buttons stay visible.
			InMarketInfinityIconVisible = count < 0;
		}
		else
		{
			count = 0;
			InMarketCountValue = Helper.FormatNumberWithSeparator(0);
			InMarketInfinityIconVisible = false;
		}

		// The plain Use button is always hidden. With count 0, buy-and-use, the price and mass
		// actions are hidden too; with count 5 or -1 they are all shown.
		UseButtonVisible = false;
		BuyAndUseButtonVisible = count != 0;
		PriceVisible = count != 0;
		MassiveActionAvailable = count != 0;

	}

	protected override void BuyAndUseValided(bool result)
	{
		if (!result || this.IsPanelCleaning || BasePlugin.IsWaitCommand)
			return;

		if (BuyableItem.WaitingForUse)
			return;

		// Unlike the base version, this checks only loyalty points and skips the boost
		// reactivation and city skin dialogs.
		if (CoreBase.Game.User.LoyaltyPoints < Item.LoyaltyPoints)
		{
			// The warning text is taken from Warnings at the enum value minus 1000.
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[(int)Braredex.Vikings.Server.API.UserWarning.LoyaltyPointsNotEnough - 1000], PanelManager.Back, Language.Common.Close);
			return;
		}

		// result is true at this point, so FireUseClick gets true and a count of 1; if it returns
		// true, the purchase is not sent.
		if (FireUseClick(result, 1))
		{
			return;
		}

		SoundManager.Instance.PlaySoundByName("purchase");
		ForceBuyAndUse();

	}

	protected override bool CheckUserMoney()
	{
		if (CoreBase.Game.User.LoyaltyPoints < Item.LoyaltyPoints)
		{
			// Long-tap state is cleared before the alert, so a held press does not keep acting
			// while the dialog is up.
			StartLongTapClearingCoroutine();
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[(int)Braredex.Vikings.Server.API.UserWarning.LoyaltyPointsNotEnough - 1000], PanelManager.Back, Language.Common.Close);
			return false;
		}

		return true;
	}
}
