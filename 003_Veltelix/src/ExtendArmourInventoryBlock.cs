/*
 * Dialog that adds free inventory slots through an item of type AdditionalTownFreeSlots. The
 * player can either use one already owned (Use) or buy one with gold and use it at once
 * (BuyAndUse). CreateControls fills the icon, description, owned count, price, button captions and
 * a full-inventory alert. Both actions set a waiting flag, subscribe WaitUseCommandHandler to the
 * server plugin's Waiting event and send the request. On the first non-None command, the handler
 * clears the flag and unsubscribes, and it closes the dialog when that command is End.
 */
using System;
using UnityEngine;
using EZData;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;
using Braredex.Vikings.Server.API;

public class ExtendArmourInventoryBlock : DialogControl
{
	/// <summary>
	/// True from sending a use or buy request until the first non-None waiting command; while true,
	/// both actions do nothing.
	/// </summary>
	private bool _waitingForUse;
	private Point _targetWorldPoint;
	
	private bool waitLeaveAlliance;
	
	private ItemType _selectedItemType;
	
	/// <summary>
	/// Rich-text colour tags. GetDescriptionText opens text with the first and third, and each is
	/// closed later by "[-]".
	/// </summary>
	private const string TextColor = "[dca563]";
	private const string ItemMisColor = "[FFFAAD]";
	private const string ItemColor = "[ffe49c]";
	
	private readonly Property<string> _privateCountProperty = new Property<string>();
	private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
	private readonly Property<string> _privatePriceProperty = new Property<string>();
	private readonly Property<string> _privateRenameTownItemDescriptionProperty = new Property<string>();
	private readonly Property<bool> _privatehasItemProperty = new Property<bool>();
	private readonly Property<bool> _privateInfoBtnEnabledProperty = new Property<bool>();
	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<string> _privateAlertTextProperty = new Property<string>();
	private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();
	public ExtendArmourInventoryBlock() : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/ExtendArmorInventoryDialog")
	{
	}
	
	public Property<string> CountProperty
	{
		get
		{
			return _privateCountProperty;
		}
	}
	
	public string Count
	{
		get
		{
			return CountProperty.GetValue();
		}
		set
		{
			CountProperty.SetValue(value);
		}
	}
	
	public Property<string> BuyAndUseButtonTextProperty
	{
		get
		{
			return _privateBuyAndUseButtonTextProperty;
		}
	}
	
	public string BuyAndUseButtonText
	{
		get
		{
			return BuyAndUseButtonTextProperty.GetValue();
		}
		set
		{
			BuyAndUseButtonTextProperty.SetValue(value);
		}
	}
	
	public Property<string> UseButtonTextProperty
	{
		get
		{
			return _privateUseButtonTextProperty;
		}
	}
	
	public string UseButtonText
	{
		get
		{
			return UseButtonTextProperty.GetValue();
		}
		set
		{
			UseButtonTextProperty.SetValue(value);
		}
	}
	
	public Property<string> PriceProperty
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
	
	public Property<string> RenameTownItemDescriptionProperty
	{
		get
		{
			return _privateRenameTownItemDescriptionProperty;
		}
	}
	
	public string RenameTownItemDescription
	{
		get
		{
			return RenameTownItemDescriptionProperty.GetValue();
		}
		set
		{
			RenameTownItemDescriptionProperty.SetValue(value);
		}
	}
	
	public Property<bool> hasItemProperty
	{
		get
		{
			return _privatehasItemProperty;
		}
	}
	
	public bool hasItem
	{
		get
		{
			return hasItemProperty.GetValue();
		}
		set
		{
			hasItemProperty.SetValue(value);
		}
	}
	
	public Property<bool> InfoBtnEnabledProperty
	{
		get
		{
			return _privateInfoBtnEnabledProperty;
		}
	}
	
	public bool InfoBtnEnabled
	{
		get
		{
			return InfoBtnEnabledProperty.GetValue();
		}
		set
		{
			InfoBtnEnabledProperty.SetValue(value);
		}
	}
	
	public Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}
	
	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}
	
	public Property<Texture2D> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}
	
	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}
	
	public Property<string> AlertTextProperty
	{
		get
		{
			return _privateAlertTextProperty;
		}
	}
	
	public string AlertText
	{
		get
		{
			return AlertTextProperty.GetValue();
		}
		set
		{
			AlertTextProperty.SetValue(value);
		}
	}
	
	public Property<string> CloseButtonTextProperty
	{
		get
		{
			return _privateCloseButtonTextProperty;
		}
	}
	
	public string CloseButtonText
	{
		get
		{
			return CloseButtonTextProperty.GetValue();
		}
		set
		{
			CloseButtonTextProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Height is 425 plus the height of the "Alert" widget under the content transform. If the
	/// transform, the child or the widget is missing, it returns 425 alone; for example, an alert
	/// 60 high gives 485.
	/// </summary>
	public int ContentHeight
	{
		get
		{
			const int defaultHeight = 425;
			
			Transform contentTransform = ContentTransform;
			
			if (contentTransform == null)
				return defaultHeight;
			
			Transform alertTransform = contentTransform.Find("Alert");
			
			if (alertTransform == null)
				return defaultHeight;
			
			UIWidget widget = alertTransform.GetComponent<UIWidget>();
			
			if (widget == null)
				return defaultHeight;
			
			return defaultHeight + widget.height;
		}
	}
	
	public void BuyAndUse()
	{
		// Ignored while a panel is opening or a request is still pending.
		if (PanelManager.Instance.IsPanelOpening || _waitingForUse)
			return;
		
		var itemInfo = DataHelper.GetItemInfo(ItemType.AdditionalTownFreeSlots, true);
		
		// Not enough gold: offer the bank instead. Yes goes back and opens the bank, and No only
		// goes back.
		if (CoreBase.Game.User.Money < itemInfo.RealMoney)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
			return;
		}
		
		_waitingForUse = true;
		
		SoundManager.Instance.PlaySoundByName("purchase");
		
		// Subscribed before the request is sent, so the handler is already attached when a reply
		// arrives.
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
		
		// Buys and applies a single item in the current city.
		CoreBase.Server.Item.BuyAndUseItem(itemInfo.Id, CoreBase.Game.User.CurrentCityId, 1);
	}
	public void Use()
	{
		if (PanelManager.Instance.IsPanelOpening)
			return;
		
		if (_waitingForUse)
			return;
		
		// The user item record may be null, as CreateControls allows for.
		ItemData itemData = DataHelper.GetUserItem(ItemType.AdditionalTownFreeSlots);
		
		// Returns silently when no record exists or the count is zero.
		if (itemData == null || itemData.Count < 1)
			return;
		
		SoundManager.Instance.PlaySoundByName("apply_subject");
		
		// Same order as BuyAndUse: the handler is attached before UseItem sends the request.
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
		
		_waitingForUse = true;
		
		CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, itemData.Id, 1);
	}
	
	public void OpenBankClick()
	{
		PanelManager.Back();
		PanelManager.OpenBank();
	}
	
	public void Close()
	{
		PanelManager.Back();
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		Item itemInfo = DataHelper.GetItemInfo(ItemType.AdditionalTownFreeSlots, true);
		ItemData itemData = DataHelper.GetUserItem(ItemType.AdditionalTownFreeSlots);
		_selectedItemType = itemInfo.Type;
		
		InfoBtnEnabled = false;
		
		SetImage(ImageProperty, itemInfo.IconURL);
		
		RenameTownItemDescription = GetDescriptionText(itemInfo.Id);
		
		// A missing user record counts as zero owned, which also sets hasItem to false.
		long itemCount = itemData != null ? itemData.Count : 0;
		Count = GetCountText(itemCount);
		
		hasItem = itemCount > 0;
		
		Price = Helper.FormatNumberWithSeparator(itemInfo.RealMoney);
		
		BuyAndUseButtonText = Language.Common.BuyAndApply;
		UseButtonText = Language.Common.Apply;
		CloseButtonText = Language.Common.Close;
		
		// The message is wrapped in a colour tag, giving "[DCA563]" followed by the message and
		// "[-]".
		AlertText = string.Format("[{1}]{0}[-]", Language.Forge_Dialog.InventoryFullMessage, "DCA563");
		// Runs once all texts are set, so the parent updates with the final content.
		Parent.Update();
	}
	
	/// <summary>
	/// Virtual. The localized template receives the bold, coloured item name as its first argument,
	/// and the whole text opens with TextColor and closes with "[-]".
	/// </summary>
	protected virtual string GetDescriptionText(int itemId)
	{
		return
			TextColor +
				string.Format(
					Language.Forge_Dialog.AdditionalFreeSlotsInventory + "[-]",
					ItemColor + "[b]" + (string)Language.Items.Name[itemId] + "[/b]" + "[-]"
				);
	}
	
	/// <summary>
	/// For example, count 3 gives the localized "player has" text followed by " x3".
	/// </summary>
	protected virtual string GetCountText(long count)
	{
		return Language.ItemsOfResourseReplenishment_Dialog.PlayerHas + " x" + count;
	}
	
	
	/// <summary>
	/// None commands are ignored and keep the subscription. Any other command ends the wait, but
	/// only End closes the dialog; every other value leaves it open for another try.
	/// </summary>
	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		if (command == CommandWaitingType.None)
			return;
		
		_waitingForUse = false;
		
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
		
		if (command != CommandWaitingType.End)
			return;
		
		PanelManager.Back();
	}
}
