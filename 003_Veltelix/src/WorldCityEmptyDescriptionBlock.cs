/*
 * Runs the dialog that moves the player's city to an empty world point, either by using a teleport
 * item or by paying real money. CreateControls fills the bound properties from the item dictionary
 * and the user's stack, and subscribes to alliance changes; Clean removes that subscription. Use
 * and BuyAndUse first ask CityManager whether the city may move now, and if not they show the
 * relocation-conditions dialog with the matching callback as its continuation. The callbacks show
 * a confirmation, then send ReplaceCity to the server and listen to the plugin's Waiting event
 * until the command finishes. A NewbieTeleport move into another kingdom while in an alliance is
 * held until AllianceInfoChangedHandler sees that the alliance is gone.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldCityEmptyDescriptionBlock : WorldLocationDescriptionBlock
{
	private const string TextColor = "[dca563]";

	private const string ItemMisColor = "[FFFAAD]";

	private const string ItemColor = "[ffe49c]";

	/// <summary>
	/// Set only in CreateControls when a NewbieTeleport is missing; while set, Use and UseCallback
	/// just go back one panel.
	/// </summary>
	private bool _noNoviceItems;

	/// <summary>
	/// True from sending a ReplaceCity request until WaitUseCommandHandler sees a nonzero command;
	/// while it is set, UseCallback returns at once, so a second request is not sent.
	/// </summary>
	private bool _waitingForUse;

	/// <summary>
	/// Destination kept across the confirmation and the alliance-leave wait, for ReplaceKingdomCity
	/// to read.
	/// </summary>
	private Point _targetWorldPoint;

	/// <summary>
	/// Set when the player agrees to leave the alliance before a cross-kingdom move;
	/// AllianceInfoChangedHandler clears it and starts the move once no alliance remains.
	/// </summary>
	private bool waitLeaveAlliance;

	private readonly Property<string> _privateCountProperty = new Property<string>();

	private readonly Property<string> _privateTownNameLabelProperty = new Property<string>();

	private readonly Property<string> _privateTownNameMaxCharsLabelProperty = new Property<string>();

	private readonly Property<string> _privateTownNameInputProperty = new Property<string>();

	private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();

	private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();

	private readonly Property<string> _privatePriceProperty = new Property<string>();

	private readonly Property<string> _privateRenameTownItemDescriptionProperty = new Property<string>();

	private readonly Property<bool> _privatehasItemProperty = new Property<bool>();

	private readonly Property<bool> _privateInfoBtnEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	/// <summary>
	/// Fixed at construction; picks which item's icon, name, count and info dialog are shown.
	/// </summary>
	protected readonly ItemType _selectedItemType;

	/// <summary>
	/// Each public pair exposes a bindable Property for the layout plus a plain get/set that goes
	/// through GetValue and SetValue on that same Property.
	/// </summary>
	public Property<string> CountProperty => _privateCountProperty;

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

	public Property<string> TownNameLabelProperty => _privateTownNameLabelProperty;

	public string TownNameLabel
	{
		get
		{
			return TownNameLabelProperty.GetValue();
		}
		set
		{
			TownNameLabelProperty.SetValue(value);
		}
	}

	public Property<string> TownNameMaxCharsLabelProperty => _privateTownNameMaxCharsLabelProperty;

	public string TownNameMaxCharsLabel
	{
		get
		{
			return TownNameMaxCharsLabelProperty.GetValue();
		}
		set
		{
			TownNameMaxCharsLabelProperty.SetValue(value);
		}
	}

	public Property<string> TownNameInputProperty => _privateTownNameInputProperty;

	public string TownNameInput
	{
		get
		{
			return TownNameInputProperty.GetValue();
		}
		set
		{
			TownNameInputProperty.SetValue(value);
		}
	}

	public Property<string> BuyAndUseButtonTextProperty => _privateBuyAndUseButtonTextProperty;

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

	public Property<string> UseButtonTextProperty => _privateUseButtonTextProperty;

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

	public Property<string> PriceProperty => _privatePriceProperty;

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

	public Property<string> RenameTownItemDescriptionProperty => _privateRenameTownItemDescriptionProperty;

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

	/// <summary>
	/// CreateControls sets this true when the count is above zero, and also in the missing
	/// NewbieTeleport case.
	/// </summary>
	public Property<bool> hasItemProperty => _privatehasItemProperty;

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

	/// <summary>
	/// Gates ImageClick and the press effect; CreateControls turns it on only for NewbieTeleport.
	/// </summary>
	public Property<bool> InfoBtnEnabledProperty => _privateInfoBtnEnabledProperty;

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

	public Property<bool> ClickEffectEnableProperty => _privateClickEffectEnableProperty;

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

	/// <summary>
	/// Defaults to FramingCertificate; passing NewbieTeleport switches on the info button, the "no
	/// items" close path and the cross-kingdom alliance check.
	/// </summary>
	public WorldCityEmptyDescriptionBlock(ItemType selectedItemType = ItemType.FramingCertificate)
		: base("BuildingsPanel/Castle/ChangeTownPositionDialog")
	{
		_selectedItemType = selectedItemType;
	}

	public void ImageClick()
	{
		// Opens the item info dialog only when the info button is on and the item type is nonzero.
		if (InfoBtnEnabled && _selectedItemType != 0)
		{
			SoundManager.Instance.PlaySoundByName("click_base");
			PanelData panelData = new PanelData();
			panelData.Set("itemType", _selectedItemType);
			panelData.Set("teleportCategory", TeleportCategory.Default);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldItemInfoDialog>(), panelData, -1f);
		}
	}

	public void ImageOnPressStart()
	{
		// The press start and end pair toggles the click effect only while the info button is on,
		// so other item types show no press effect.
		if (InfoBtnEnabled)
		{
			ClickEffectEnable = true;
		}
	}

	public void ImageOnPressEnd()
	{
		if (InfoBtnEnabled)
		{
			ClickEffectEnable = false;
		}
	}

	public void BuyAndUse()
	{
		// If the city may not move now, the conditions dialog receives the location point and
		// BuyAndUseCallback; otherwise the callback runs at once with the same point.
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(Data.WorldLocationPoint, BuyAndUseCallback);
		}
		else
		{
			BuyAndUseCallback(Data.WorldLocationPoint);
		}
	}

	public void Use()
	{
		// With no NewbieTeleport this button reads Close, so it only goes back.
		if (_noNoviceItems)
		{
			PanelManager.Back();
			return;
		}
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(Data.WorldLocationPoint, UseCallback);
		}
		else
		{
			UseCallback(Data.WorldLocationPoint);
		}
	}

	public override void Clean()
	{
		base.Clean();
		// Removes the subscription added in CreateControls; the Waiting handler removes itself
		// when its command ends.
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceInfoChangedHandler;
	}

	public void OpenBankClick()
	{
		// Yes action of the not-enough-gold alert: it leaves the alert first, then opens the bank.
		PanelManager.Back();
		PanelManager.OpenBank();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DictionaryInfo.Item itemInfoForTeleportCategory = DataHelper.GetItemInfoForTeleportCategory(_selectedItemType, TeleportCategory.Default);
		Data.ItemData userItemForTeleportCategory = DataHelper.GetUserItemForTeleportCategory(_selectedItemType, TeleportCategory.Default);
		// A NewbieTeleport with no stack, or a count of zero or less, shows the missing-item text
		// instead of the move text and makes Use close the panel.
		if (_selectedItemType == ItemType.NewbieTeleport && (userItemForTeleportCategory == null || userItemForTeleportCategory.Count <= 0))
		{
			SetMoveCityFailText((string)Language.Items.Name[itemInfoForTeleportCategory.Id]);
			_noNoviceItems = true;
		}
		// The info button, the kingdom-aware text and the alliance check all apply only to
		// NewbieTeleport.
		InfoBtnEnabled = _selectedItemType == ItemType.NewbieTeleport;
		SetImage(ImageProperty, itemInfoForTeleportCategory.IconURL);
		if (!_noNoviceItems)
		{
			SetMoveCityText((string)Language.Items.Name[itemInfoForTeleportCategory.Id]);
		}
		// A missing stack counts as zero, so the count line still shows x0 when the user has no
		// item.
		long num = ((userItemForTeleportCategory != null) ? userItemForTeleportCategory.Count : 0);
		SetCountText(num);
		hasItem = num > 0 || _noNoviceItems;
		Price = Helper.FormatNumberWithSeparator(itemInfoForTeleportCategory.RealMoney);
		TownNameLabel = Language.Stronghold_Dialog.NameOfCity;
		TownNameMaxCharsLabel = Language.Stronghold_Dialog.MaxLengthOfCityName20symbols;
		TownNameInput = CoreBase.Game.User.CurrentCity.Name;
		BuyAndUseButtonText = Language.Common.BuyAndApply;
		// In the missing-item case the Use button closes rather than applies.
		UseButtonText = (_noNoviceItems ? Language.Common.Close : Language.Common.Apply);
		// Paired with the removal in Clean; it lets a pending cross-kingdom move continue once the
		// alliance has been left.
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceInfoChangedHandler;
	}

	protected virtual void SetCountText(long count)
	{
		// The count line is the localized has-text, then " x", then the count with separators;
		// subclasses may override the whole line.
		Count = Language.ItemsOfResourseReplenishment_Dialog.PlayerHas + " x" + Helper.FormatNumberWithSeparator(count);
	}

	protected virtual void SetMoveCityText(string itemName)
	{
		// NewbieTeleport gets the text that mentions another kingdom. The bold item name in the
		// item colour fills the first format slot, and the whole line is wrapped in the text
		// colour with a closing [-].
		string text = ((_selectedItemType == ItemType.NewbieTeleport) ? Language.KingdomsWar.UseItemMoveYourTownOnGlobalMapOrAnotherKingdom : Language.KingdomsWar.UseItemMoveYourTownOnGlobalMap);
		RenameTownItemDescription = "[dca563]" + string.Format(text + "[-]", "[ffe49c][b]" + itemName + "[/b][-]");
	}

	protected virtual void SetMoveCityFailText(string itemName)
	{
		// Same layout as the move text, but the name uses the ItemMisColor colour and the text
		// says the item is missing.
		RenameTownItemDescription = string.Format("[dca563]" + Language.Locations_Dialog.RequiredItemsIsMissing + "[-]", "[FFFAAD][b]" + itemName + "[/b][-]");
	}

	/// <summary>
	/// Used for NewbieTeleport moves, which may change kingdom, so it goes through
	/// ReplaceKingdomWithNewbleTeleport instead of ReplaceCity.
	/// </summary>
	private void ReplaceKingdomCity()
	{
		// The move condition is checked again here because this runs after a confirmation or after
		// the alliance leave; if the move is blocked, the conditions dialog loops back into
		// UseCallback with the stored target.
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
		}
		else
		{
			CoreBase.Game.CityManager.ReplaceKingdomWithNewbleTeleport(_targetWorldPoint);
		}
	}

	private void UseCallback(Point worldPoint)
	{
		if (_waitingForUse)
		{
			return;
		}
		if (_noNoviceItems)
		{
			PanelManager.Back();
			return;
		}
		if (_selectedItemType == ItemType.NewbieTeleport)
		{
			Data.AllianceData alliance = CoreBase.Game.User.Alliance;
			// A cross-kingdom move while in an alliance needs the alliance left first. For
			// example, a city in kingdom 3, a target with Z 5 and alliance id 12 give the
			// move-with-alliance dialog; a target with Z 3 gives the plain confirmation.
			if (CoreBase.Game.User.CurrentCity.KingdomId != worldPoint.Z && alliance != null && alliance.Id != 0)
			{
				PanelManager.OpenMoveCityWithAllianceDialog(delegate
				{
					// Agreeing records the target and asks the server to leave; the move itself
					// starts later in AllianceInfoChangedHandler.
					waitLeaveAlliance = true;
					_targetWorldPoint = worldPoint;
					CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
				});
			}
			else
			{
				// Yes closes all panels and moves through the kingdom-aware path with the stored
				// target.
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating, delegate
				{
					SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
					_targetWorldPoint = worldPoint;
					PanelManager.CloseAll(true);
					ReplaceKingdomCity();
				}, Language.Common.Yes, delegate
				{
					// No goes back one panel, and a second time if the conditions dialog is now on
					// top, so both dialogs close together.
					PanelManager.Back();
					if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
					{
						PanelManager.Back();
					}
				}, Language.Common.Noo);
			}
		}
		else
		{
			// Other item types confirm and then move through ReplaceCity, which sends an item use
			// rather than a paid move.
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating, delegate
			{
				SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
				PanelManager.CloseAll(true);
				ReplaceCity(worldPoint);
			}, Language.Common.Yes, delegate
			{
				PanelManager.Back();
				if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
				{
					PanelManager.Back();
				}
			}, Language.Common.Noo);
		}
	}

	private void BuyAndUseCallback(Point worldPoint)
	{
		// Ignored while PanelManager reports that a panel is still opening.
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		// The price comes from the FramingCertificate entry in the default category, whatever type
		// was selected.
		DictionaryInfo.Item itemInfoForTeleportCategory = DataHelper.GetItemInfoForTeleportCategory(ItemType.FramingCertificate, TeleportCategory.Default);
		// For example, 40 money against a RealMoney of 50 records a NotEnoughMoney trigger with
		// the item id and offers the bank; 50 or more goes on to the confirmation.
		if (CoreBase.Game.User.Money < itemInfoForTeleportCategory.RealMoney)
		{
			BillingStatistics.SetTriggerType(Braredex.Vikings.Server.API.TriggerType.NotEnoughMoney, itemInfoForTeleportCategory.Id.ToString());
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
		}
		else
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating, delegate
			{
				SoundManager.Instance.PlaySoundByName("city_moved", string.Empty);
				PanelManager.CloseAll(true);
				ReplaceCityForMoney(worldPoint);
			}, Language.Common.Yes, delegate
			{
				PanelManager.Back();
				if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
				{
					PanelManager.Back();
				}
			}, Language.Common.Noo);
		}
	}

	private void ReplaceCity(Point worldPoint)
	{
		// Checked again because conditions can change while the confirmation is open; if the move
		// is blocked, the conditions dialog loops back into UseCallback.
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(worldPoint, UseCallback);
			return;
		}
		// Only the city id and X/Y are sent, and the first bool is false; the paid path differs
		// only by passing true there.
		CoreBase.Server.City.ReplaceCity(CoreBase.Game.User.CurrentCityId, worldPoint.X, worldPoint.Y, false, false);
		_waitingForUse = true;
		// The wait flag is set and the handler hooked right after the request, so the reply closes
		// the panel.
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	private void ReplaceCityForMoney(Point worldPoint)
	{
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			// Same recheck as ReplaceCity, but a blocked move loops back into BuyAndUseCallback so
			// the price check runs again.
			PanelManager.OpenCityRelocationConditionsDialog(worldPoint, BuyAndUseCallback);
			return;
		}
		CoreBase.Server.City.ReplaceCity(CoreBase.Game.User.CurrentCityId, worldPoint.X, worldPoint.Y, true, false);
		_waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		// A command of zero is ignored. Any other value ends the wait and unsubscribes, and only
		// End goes back a panel.
		if (command != 0)
		{
			_waitingForUse = false;
			Server.BasePlugin.Waiting -= WaitUseCommandHandler;
			if (command == CommandWaitingType.End)
			{
				PanelManager.Back();
			}
		}
	}

	private void AllianceInfoChangedHandler(UpdateTypes v)
	{
		// Runs on every alliance update, but acts only when a leave was requested and the user now
		// has no alliance or one with id zero; the move then runs one frame later.
		if (waitLeaveAlliance && (CoreBase.Game.User.Alliance == null || CoreBase.Game.User.Alliance.Id == 0))
		{
			waitLeaveAlliance = false;
			Helper.Wait1Frame(ReplaceKingdomCity);
		}
	}
}
