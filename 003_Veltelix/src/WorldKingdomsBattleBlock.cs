/// <summary>
/// Shows one teleport item on the world location panel and carries out the city move it grants.
/// CreateControls reads the item's dictionary info and the user's stock and fills the bound
/// properties from them. Use and BuyAndUse first go through the city-move check, then reach UseItem
/// through UseCallback or BuyAndUseCallback. UseItem asks the player to confirm and picks the
/// server request by item type. Each request sets _waitingForUse and subscribes
/// WaitUseCommandHandler, which clears the flag, closes any screen-change fog and unsubscribes when
/// the request finishes; Clean removes both handlers the block can add.
/// </summary>
public class WorldKingdomsBattleBlock : WorldLocationDescriptionBlock
{
	/// <summary>
	/// A null prefabName falls back to the default KingdomsBattle block prefab. The item type is
	/// fixed for the block's lifetime and decides which description, info button and server request
	/// apply.
	/// </summary>
	public WorldKingdomsBattleBlock(Braredex.Vikings.Server.API.Dictionary.ItemType itemType, string prefabName = null) : base(prefabName != null ? prefabName : "World/KingdomsBattle/WorldKingdomsBattleBlock")
	{
		_itemType = itemType;
	}

	/// <summary>
	/// Each bound value below is an EZData property exposed twice: once as the Property object for
	/// binding, and once as a plain getter and setter that read and write through it.
	/// </summary>
	private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTownNameLabelProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTownNameMaxCharsLabelProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTownNameInputProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateRenameTownItemDescriptionProperty = new EZData.Property<string>();
	/// <summary>
	/// True when the user holds at least one item, and also forced true for a newbie block that
	/// lacks the item (see CreateControls).
	/// </summary>
	private readonly EZData.Property<bool> _privatehasItemProperty = new EZData.Property<bool>();
	/// <summary>
	/// Gates ImageClick and the pressed highlight, so a block without an info button ignores taps
	/// on its image.
	/// </summary>
	private readonly EZData.Property<bool> _privateInfoBtnEnabledProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

	public EZData.Property<string> CountProperty {get {return _privateCountProperty;}}
	public string Count {get {return CountProperty.GetValue();} set {CountProperty.SetValue(value);}}

	public EZData.Property<string> TownNameLabelProperty {get {return _privateTownNameLabelProperty;}}
	public string TownNameLabel {get {return TownNameLabelProperty.GetValue();} set {TownNameLabelProperty.SetValue(value);}}

	public EZData.Property<string> TownNameMaxCharsLabelProperty {get {return _privateTownNameMaxCharsLabelProperty;}}
	public string TownNameMaxCharsLabel {get {return TownNameMaxCharsLabelProperty.GetValue();} set {TownNameMaxCharsLabelProperty.SetValue(value);}}

	public EZData.Property<string> TownNameInputProperty {get {return _privateTownNameInputProperty;}}
	public string TownNameInput {get {return TownNameInputProperty.GetValue();} set {TownNameInputProperty.SetValue(value);}}

	public EZData.Property<string> BuyAndUseButtonTextProperty {get {return _privateBuyAndUseButtonTextProperty;}}
	public string BuyAndUseButtonText {get {return BuyAndUseButtonTextProperty.GetValue();} set {BuyAndUseButtonTextProperty.SetValue(value);}}

	public EZData.Property<string> UseButtonTextProperty {get {return _privateUseButtonTextProperty;}}
	public string UseButtonText {get {return UseButtonTextProperty.GetValue();} set {UseButtonTextProperty.SetValue(value);}}

	public EZData.Property<string> PriceProperty {get {return _privatePriceProperty;}}
	public string Price {get {return PriceProperty.GetValue();} set {PriceProperty.SetValue(value);}}

	public EZData.Property<string> RenameTownItemDescriptionProperty {get {return _privateRenameTownItemDescriptionProperty;}}
	public string RenameTownItemDescription {get {return RenameTownItemDescriptionProperty.GetValue();} set {RenameTownItemDescriptionProperty.SetValue(value);}}

	public EZData.Property<bool> hasItemProperty {get {return _privatehasItemProperty;}}
	public bool hasItem {get {return hasItemProperty.GetValue();} set {hasItemProperty.SetValue(value);}}

	public EZData.Property<bool> InfoBtnEnabledProperty {get {return _privateInfoBtnEnabledProperty;}}
	public bool InfoBtnEnabled {get {return InfoBtnEnabledProperty.GetValue();} set {InfoBtnEnabledProperty.SetValue(value);}}

	public EZData.Property<bool> ClickEffectEnableProperty {get {return _privateClickEffectEnableProperty;}}
	public bool ClickEffectEnable {get {return ClickEffectEnableProperty.GetValue();} set {ClickEffectEnableProperty.SetValue(value);}}

	public void ImageClick()
	{
		// Plain Teleport blocks land here, because CreateControls leaves InfoBtnEnabled false for
		// them.
		if (!InfoBtnEnabled)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
		PanelData panelData = new PanelData();
		// The info dialog receives the item type and the default teleport category under these
		// keys.
		panelData.Set("itemType", _itemType);
		panelData.Set("teleportCategory", TeleportCategory.Default);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldItemInfoDialog>(), panelData, -1f);
	}
	public void ImageOnPressStart()
	{
		// The click highlight is toggled only while the info button is active, so a disabled icon
		// shows no pressed state.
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
		// If the current city may not move yet, the conditions dialog opens and later runs
		// BuyAndUseCallback with the same point; otherwise the callback runs at once.
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(base.Data.WorldLocationPoint, BuyAndUseCallback);
			return;
		}
		BuyAndUseCallback(base.Data.WorldLocationPoint);
	}
	public void Use()
	{
		// A newbie block without the item has its Use button labelled Close, so here it only steps
		// back one panel.
		if (_noNewbieTeleport)
		{
			PanelManager.Back();
			return;
		}
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(base.Data.WorldLocationPoint, UseCallback);
			return;
		}
		UseCallback(base.Data.WorldLocationPoint);
	}
	public override void Clean()
	{
		// Both event handlers the block can subscribe are detached here, so a discarded block no
		// longer reacts to alliance changes or request responses.
		base.Clean();
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceInfoChangedHandler;
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
	}
	public void OpenBankClick()
	{
		// Back closes the not-enough-gold alert before the bank opens.
		PanelManager.Back();
		PanelManager.OpenBank(-1, false);
	}
	/// <summary>
	/// The three color getters are virtual so a subclass can recolor the descriptions; the defaults
	/// are NGUI color tags.
	/// </summary>
	protected virtual string GetTextColor()
	{
		return TextColor;
	}
	protected virtual string GetItemMisColor()
	{
		return ItemMisColor;
	}
	protected virtual string GetItemColor()
	{
		return ItemColor;
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		// Only the kingdom, kingdom-return and newbie teleport types get an info button; plain
		// Teleport and any other type leave it off.
		InfoBtnEnabled = _itemType == Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomTeleport || _itemType == Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomReturnTeleport || _itemType == Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport;
		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfoForTeleportCategory(_itemType, TeleportCategory.Default);
		Data.ItemData userItem = DataHelper.GetUserItemForTeleportCategory(_itemType, TeleportCategory.Default);
		SetImage(ImageProperty, itemInfo.IconURL, false);
		if (_itemType == Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport)
		{
			// A newbie teleport with no stock (a null entry or a count of zero) puts the block
			// into missing-item mode: a different description, a Close button and no relocation.
			if (userItem == null || userItem.Count == 0L)
			{
				SetNoNewbieTeleportDescription(itemInfo);
				_noNewbieTeleport = true;
			}
		}
		if (!_noNewbieTeleport)
		{
			if (_itemType == Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport)
			{
				SetNewbieTeleportDescription(itemInfo);
			}
			else
			{
				SetItemKingdomsDescription(itemInfo);
			}
		}
		// A missing user item counts as zero. Example: count 0 on a NewbieTeleport still gives
		// hasItem true through _noNewbieTeleport, count 0 on a KingdomTeleport gives false, and
		// count 3 gives true for any type.
		long count = userItem != null ? userItem.Count : 0L;
		hasItem = count > 0L || _noNewbieTeleport;
		Count = FormatCountValue(count);
		// Price shows the item's RealMoney, the same value BuyAndUseCallback compares with the
		// user's Money.
		Price = Helper.FormatNumberWithSeparator(itemInfo.RealMoney, ",", false);
		TownNameLabel = Language.Stronghold_Dialog.NameOfCity;
		TownNameMaxCharsLabel = Language.Stronghold_Dialog.MaxLengthOfCityName20symbols;
		TownNameInput = CoreBase.Game.User.CurrentCity.Name;
		BuyAndUseButtonText = Language.Common.BuyAndApply;
		UseButtonText = _noNewbieTeleport ? Language.Common.Close : Language.Common.Apply;
		// Removed again in Clean. The handler does nothing unless a newbie move is waiting for the
		// alliance to be left.
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceInfoChangedHandler;
	}
	protected virtual void SetNoNewbieTeleportDescription(DictionaryInfo.Item item)
	{
		// The whole sentence is wrapped in TextColor and closed with [-], while the bold item name
		// carries its own ItemMisColor tag, so the name stands out from the text around it.
		RenameTownItemDescription = string.Format(GetTextColor() + Language.Locations_Dialog.RequiredItemsIsMissing + "[-]", GetItemMisColor() + "[b]" + (string)Language.Items.Name[item.Id] + "[/b][-]");
	}
	protected virtual void SetNewbieTeleportDescription(DictionaryInfo.Item item)
	{
		// Here only the formatted result is wrapped in TextColor; the item name inside it is bold
		// and in ItemColor.
		RenameTownItemDescription = GetTextColor() + string.Format(Language.KingdomsWar.UseItemMoveYourTownOnGlobalMapOrAnotherKingdom, GetItemColor() + "[b]" + (string)Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
	}
	protected virtual void SetItemKingdomsDescription(DictionaryInfo.Item item)
	{
		string format = Language.KingdomsWar.WithHelpOfItemNYouAtAnyMomentKindomsWarYouCanTransferTown;
		RenameTownItemDescription = GetTextColor() + string.Format(format, GetItemColor() + "[b]" + (string)Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
	}
	protected virtual string FormatCountValue(long count)
	{
		// Example: a count of 1500 gives PlayerHas, then " x", then the number formatted with ","
		// passed as the separator.
		return Language.ItemsOfResourseReplenishment_Dialog.PlayerHas + " x" + Helper.FormatNumberWithSeparator(count, ",", false);
	}
	private void ReplaceKingdomCity()
	{
		// Used for newbie moves. It sends X, Y and Z of _targetWorldPoint, which the caller must
		// already have set (the confirm alert or the alliance-leave path).
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
			return;
		}
		CoreBase.Server.City.ReplaceKingdomCity(CoreBase.Game.User.CurrentCityId, _targetWorldPoint.X, _targetWorldPoint.Y, _targetWorldPoint.Z);
		// Setting _waitingForUse right after sending makes UseCallback ignore further clicks until
		// WaitUseCommandHandler clears it.
		_waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}
	private void AllianceBattleReplaceCity()
	{
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
			return;
		}
		// The move is refused once the alliance battle is no longer active, and also when too
		// little of it remains.
		if (!AllianceBattleHelper.GetSuitable().IsActive())
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.BattleOfClans.ClansBattleOverYouCannotRelocateYourTownHere, PanelManager.Back, Language.Common.Close, null, null, false);
			return;
		}
		if (!CheckAllianceBattleRemainingTimeToCityRelocation())
		{
			return;
		}
		// Here the fog animation starts without a callback and the request goes out in the same
		// call, not after the animation delay as in ReplaceKingdomCityBattle.
		if (!_fogIsShowing)
		{
			_fogIsShowing = true;
			CoreBase.Instance.StartCoroutine(ShowLocationCoroutine(null));
		}
		Data.ItemData userItem = DataHelper.GetUserItemForTeleportCategory(Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomTeleport, TeleportCategory.Default);
		// The next-to-last argument is true when the user holds no KingdomTeleport, which is the
		// buy-and-use case. The competition id comes from the alliance battle rather than the
		// kingdom battle.
		CoreBase.Server.City.ReplaceKingdomCityBattle(CoreBase.Game.User.CurrentCityId, _targetWorldPoint.X, _targetWorldPoint.Y, _targetWorldPoint.Z, AllianceBattleHelper.GetSuitable().CompetitionId, userItem == null || userItem.Count == 0L, false);
		_waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}
	private bool CheckAllianceBattleRemainingTimeToCityRelocation()
	{
		// Example: a RemainingTime of 300 or 120 shows the alert and returns false, while 301
		// passes. An inactive battle passes this check.
		if (AllianceBattleHelper.GetSuitable().IsActive() && AllianceBattleHelper.GetSuitable().Competition.RemainingTime <= 300d)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.BattleOfClans.YouCanNotMoveYourCityHereBattleClansEndFiveMin, PanelManager.Back, Language.Common.Close, null, null, false);
			return false;
		}
		return true;
	}
	private void ReplaceKingdomCityBattle()
	{
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
			return;
		}
		if (!CheckBattleRemainingTimeToCityRelocation())
		{
			return;
		}
		// If the fog is already showing, the request goes out at once; otherwise
		// ShowLocationCoroutine sends it after the screen-change animation delay.
		if (!_fogIsShowing)
		{
			_fogIsShowing = true;
			CoreBase.Instance.StartCoroutine(ShowLocationCoroutine(SendReplaceKingdomCityBattle));
		}
		else
		{
			SendReplaceKingdomCityBattle();
		}
	}
	private void SendReplaceKingdomCityBattle()
	{
		Data.ItemData userItem = DataHelper.GetUserItemForTeleportCategory(Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomTeleport, TeleportCategory.Default);
		// Uses the active kingdom battle competition id. The flag is again true when no
		// KingdomTeleport is held.
		CoreBase.Server.City.ReplaceKingdomCityBattle(CoreBase.Game.User.CurrentCityId, _targetWorldPoint.X, _targetWorldPoint.Y, _targetWorldPoint.Z, CoreBase.Game.CompetitionsManager.ActiveKingdomBattleCompetitionId, userItem == null || userItem.Count == 0L, false);
		_waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}
	private bool CheckBattleRemainingTimeToCityRelocation()
	{
		// Uses the same 300 threshold as the alliance check, applied to the active kingdom battle
		// competition.
		if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive() && CoreBase.Game.CompetitionsManager.ActiveKingdomBattleCompetition.RemainingTime <= 300d)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.YouCannotRelocateYourTownHereBattleEndsOneMinute, PanelManager.Back, Language.Common.Close, null, null, false);
			return false;
		}
		return true;
	}
	private void ReturnKingdomCityBattle()
	{
		// Unlike the replace paths, the return home has no remaining-time check.
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(_targetWorldPoint, UseCallback);
		}
		else if (!_fogIsShowing)
		{
			_fogIsShowing = true;
			CoreBase.Instance.StartCoroutine(ShowLocationCoroutine(SendReturnKingdomCityBattle));
		}
		else
		{
			SendReturnKingdomCityBattle();
		}
	}
	private void SendReturnKingdomCityBattle()
	{
		Data.ItemData userItem = DataHelper.GetUserItemForTeleportCategory(Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomReturnTeleport, TeleportCategory.Default);
		// Only the city id and the no-item flag are sent; the target point is not part of the
		// return request.
		CoreBase.Server.City.ReturnKingdomCityBattle(CoreBase.Game.User.CurrentCityId, userItem == null || userItem.Count == 0L);
		_waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}
	private void ReplaceCity(Point worldPoint)
	{
		if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			PanelManager.OpenCityRelocationConditionsDialog(worldPoint, UseCallback);
			return;
		}
		// A point whose Z differs from the city's KingdomId is a cross-kingdom move, allowed only
		// while a kingdom competition is active. Example: a city in kingdom 2, a point with Z 4
		// and no active competition gives the alert, while Z 2 goes through regardless.
		if (CoreBase.Game.User.CurrentCity.KingdomId != worldPoint.Z && !CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.KingdomsBattleEndYouCannotRelocateYourTownHere, PanelManager.Back, Language.Common.Close, null, null, false);
			return;
		}
		Data.ItemData userItem = DataHelper.GetUserItemForTeleportCategory(Braredex.Vikings.Server.API.Dictionary.ItemType.Teleport, TeleportCategory.Default);
		// Only X and Y are sent here, unlike the kingdom requests, which also send Z.
		CoreBase.Server.City.ReplaceCity(CoreBase.Game.User.CurrentCityId, worldPoint.X, worldPoint.Y, userItem == null || userItem.Count == 0L, false);
		_waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}
	private System.Collections.IEnumerator ShowLocationCoroutine(System.Action endCallback)
	{
		// Nothing is animated while a request is pending or while the screen state is not 0, and
		// endCallback is not called in that case either.
		if (_waitingForUse || Ngui.gui.Common.ChangeScreenState != 0)
		{
			yield break;
		}
		ViewSwitcher.Instance.StartShowChangeScreenAnimation();
		// Waiting ShowAnimationDelay lets the change-screen animation play before endCallback
		// sends the request.
		yield return new UnityEngine.WaitForSeconds(ViewSwitcher.Instance.ShowAnimationDelay);
		if (endCallback != null)
		{
			endCallback();
		}
	}
	private void UseCallback(Point worldPoint)
	{
		// Drops repeated calls while a relocation request is pending. A newbie block without the
		// item only goes back.
		if (_waitingForUse)
		{
			return;
		}
		if (_noNewbieTeleport)
		{
			PanelManager.Back();
			return;
		}
		UseItem(worldPoint);
	}
	private void BuyAndUseCallback(Point worldPoint)
	{
		// Returns while a panel is opening, so a click during a transition does nothing.
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfoForTeleportCategory(_itemType, TeleportCategory.Default);
		// Money below RealMoney records a not-enough-gold billing trigger with the item id and
		// offers the bank; equal money is enough. Example: Money 50 against price 60 shows the
		// alert, and Money 60 proceeds.
		if (CoreBase.Game.User.Money < itemInfo.RealMoney)
		{
			BillingStatistics.SetTriggerType(Braredex.Vikings.Server.API.TriggerType.NotEnoughGold, new string[] {itemInfo.Id.ToString()});
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
			return;
		}
		UseItem(worldPoint);
	}
	private void UseItem(Point worldPoint)
	{
		// Each branch asks for confirmation first. Yes plays the move sound, closes all panels and
		// starts the request, and No runs CancelRelocation. Item types not listed here do nothing.
		switch (_itemType)
		{
			case Braredex.Vikings.Server.API.Dictionary.ItemType.Teleport:
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating, () =>
				{
					SoundManager.Instance.PlaySoundByName("city_moved", string.Empty, null);
					PanelManager.CloseAll(true);
					ReplaceCity(worldPoint);
				}, Language.Common.Yes, CancelRelocation, Language.Common.Noo, false);
				break;
			case Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport:
				ShowNewbieTeleportDialog(worldPoint);
				break;
			case Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomReturnTeleport:
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.AreYouSureWantReturnYourTownBackYourHomeKingdom, () =>
				{
					SoundManager.Instance.PlaySoundByName("city_moved", string.Empty, null);
					// _targetWorldPoint is stored before the request method runs because that
					// method reads the field instead of taking a parameter.
					_targetWorldPoint = worldPoint;
					PanelManager.CloseAll(true);
					ReturnKingdomCityBattle();
				}, Language.Common.Yes, CancelRelocation, Language.Common.Noo, false);
				break;
			case Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomTeleport:
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.AreYouSureWantRelocateYourTownAnEnemyKingdom, () =>
				{
					SoundManager.Instance.PlaySoundByName("city_moved", string.Empty, null);
					_targetWorldPoint = worldPoint;
					PanelManager.CloseAll(true);
					// && binds tighter than ||. The alliance path is taken when the alliance
					// battle is active, or when it has a competition and no kingdom competition is
					// active; every other case takes the kingdom battle path.
					if (AllianceBattleHelper.GetSuitable().IsActive() || AllianceBattleHelper.GetSuitable().Competition != null && !CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
					{
						AllianceBattleReplaceCity();
					}
					else
					{
						ReplaceKingdomCityBattle();
					}
				}, Language.Common.Yes, CancelRelocation, Language.Common.Noo, false);
				break;
		}
	}
	private void CancelRelocation()
	{
		// The first Back closes the confirm alert. If the relocation conditions dialog lies under
		// it, a second Back closes that too.
		PanelManager.Back();
		if (PanelManager.Instance.ActivePanel is CityRelocationConditionsDialog)
		{
			PanelManager.Back();
		}
	}
	private void ShowNewbieTeleportDialog(Point worldPoint)
	{
		Data.AllianceData alliance = CoreBase.Game.User.Alliance;
		// Moving a newbie city into another kingdom while in an alliance (Id not 0) first requires
		// leaving the alliance. The move itself then waits for AllianceInfoChangedHandler.
		if (CoreBase.Game.User.CurrentCity.KingdomId != worldPoint.Z && alliance != null && alliance.Id != 0)
		{
			PanelManager.OpenMoveCityWithAllianceDialog(() =>
			{
				_waitLeaveAlliance = true;
				_targetWorldPoint = worldPoint;
				CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
			});
			return;
		}
		CompetitionData competition = CoreBase.Game.CompetitionsManager.KingdomBattleCompetition;
		// If a kingdom battle competition exists, the dedicated confirm dialog takes over using
		// this block's Data; otherwise a plain confirm alert leads to ReplaceKingdomCity.
		if (competition != null)
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldCityNewbieTeleportConfirmDialog>(), base.Data, -1f);
		}
		else
		{
			ShowNewbieRelocatedConfirmDialog(worldPoint);
		}
	}
	private void ShowNewbieRelocatedConfirmDialog(Point worldPoint)
	{
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating, () =>
		{
			SoundManager.Instance.PlaySoundByName("city_moved", string.Empty, null);
			_targetWorldPoint = worldPoint;
			PanelManager.CloseAll(true);
			ReplaceKingdomCity();
		}, Language.Common.Yes, CancelRelocation, Language.Common.Noo, false);
	}
	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		// Start is ignored. Any other command ends the wait, closes the fog if this block opened
		// it and unsubscribes, so the handler acts at most once per request. Only End also goes
		// back one panel.
		if (command == CommandWaitingType.Start)
		{
			return;
		}
		if (_fogIsShowing)
		{
			_fogIsShowing = false;
			ViewSwitcher.Instance.StartCloseChangeScreenAnimation();
		}
		_waitingForUse = false;
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
		if (command != CommandWaitingType.End)
		{
			return;
		}
		PanelManager.Back();
	}
	private void AllianceInfoChangedHandler(UpdateTypes updateType)
	{
		// Alliance changes matter only after the player has agreed to leave. The flag stays set
		// until the user's alliance is gone (null or Id 0).
		if (!_waitLeaveAlliance)
		{
			return;
		}
		if (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id != 0)
		{
			return;
		}
		_waitLeaveAlliance = false;
		// ReplaceKingdomCity is deferred by one frame after the alliance update instead of being
		// called from inside the event.
		Helper.Wait1Frame(ReplaceKingdomCity, null, false);
	}

	protected readonly Braredex.Vikings.Server.API.Dictionary.ItemType _itemType;
	/// <summary>
	/// Decided once in CreateControls and read by Use, UseCallback and the button text.
	/// </summary>
	private bool _noNewbieTeleport;
	private bool _waitingForUse;
	/// <summary>
	/// Shared between the confirm actions and the request methods, which read it later.
	/// </summary>
	private Point _targetWorldPoint;
	private bool _waitLeaveAlliance;
	/// <summary>
	/// True from the start of the screen-change animation until WaitUseCommandHandler closes it; it
	/// keeps a second animation from being started.
	/// </summary>
	private bool _fogIsShowing;
	/// <summary>
	/// NGUI color tags; each color opened in the descriptions is closed by a matching [-].
	/// </summary>
	private const string TextColor = "[dca563]";
	private const string ItemMisColor = "[FFFAAD]";
	private const string ItemColor = "[ffe49c]";
}
