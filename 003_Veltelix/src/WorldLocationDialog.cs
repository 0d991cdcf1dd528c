/*
 * Builds the body of a world-map location dialog and rebuilds it when game state changes.
 * CreateControls makes the outer container, caption and background _bg, then Initialize picks one
 * layout by the location's kind and appends controls top to bottom through AddCompactControl;
 * spacing and block helpers are virtual so subclasses can retune the layout. After building,
 * Initialize subscribes to march, location-changed and sector events, and the throne, resource,
 * newbie-city and monster paths attach extra listeners. Each rebuild handler locks updates, clears
 * the children, detaches the listeners Initialize attached, calls CreateControls again and
 * unlocks, and Clean detaches them all when the dialog closes.
 */
using System;
using System.Collections.Generic;
using Data;

public class WorldLocationDialog : CompactDialog
{
	public WorldLocationDialog() : base("EmptyDialogWithShading")
	{
		_useFullRect = true;
	}

	/// <summary>
	/// Detaches the two throne handlers that AddThroneEmptyLocationListeners attaches. Clean calls
	/// it, and so does the start of each throne handler; if the rebuilt layout again takes the
	/// throne path, InitializeThroneEmptyLocation attaches them once more.
	/// </summary>
	public void RemoveThroneEmptyLocationListeners()
	{
		CoreBase.Game.CompetitionsManager.Changed -= CompetitionChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged -= ThroneAllianceChangedHandler;
	}

	/// <summary>
	/// Called only from InitializeThroneEmptyLocation, so these listeners are live only while the
	/// dialog shows an empty cell in the throne kingdom.
	/// </summary>
	protected void AddThroneEmptyLocationListeners()
	{
		CoreBase.Game.CompetitionsManager.Changed += CompetitionChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += ThroneAllianceChangedHandler;
	}

	/// <summary>
	/// Detaches both throne listeners before anything else, so a rebuild that re-enters
	/// InitializeThroneEmptyLocation attaches them exactly once. When ThroneActivatorCompetition is
	/// null, the listeners stay detached and the current layout is kept unchanged.
	/// </summary>
	private void CompetitionChangedHandler()
	{
		RemoveThroneEmptyLocationListeners();
		CompetitionData competition = CoreBase.Game.CompetitionsManager.ThroneActivatorCompetition;
		if (competition != null)
		{
			// The lock brackets the teardown and the rebuild, so the partly cleared dialog is not
			// updated in between.
			LockUpdate(true);
			CleanChilds();
			// These are the subscriptions Initialize made. CreateControls runs Initialize again,
			// which re-adds them; without removing them first, each rebuild would leave one more
			// copy attached and the handlers would fire repeatedly.
			CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
			bool flag = Data != null;
			if (flag)
			{
				Data.WorldLocationChanged -= WorldLocationChangedHandler;
			}
			CoreBase.Server.Kingdom.WorldLocationsUpdateEvent -= WorldLocationUpdateHandler;
			CreateControls();
			LockUpdate(false);
		}
	}

	/// <summary>
	/// Only alliance creation or removal can change which throne blocks apply (KingdomTeleport
	/// versus the alliance-required block), so every other update type leaves the layout untouched.
	/// </summary>
	private void ThroneAllianceChangedHandler(UpdateTypes updateType)
	{
		if (updateType != UpdateTypes.Create && updateType != UpdateTypes.Remove)
		{
			return;
		}
		// Same teardown and rebuild sequence as CompetitionChangedHandler, without the competition
		// check.
		RemoveThroneEmptyLocationListeners();
		LockUpdate(true);
		CleanChilds();
		CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
		bool flag = Data != null;
		if (flag)
		{
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}
		CoreBase.Server.Kingdom.WorldLocationsUpdateEvent -= WorldLocationUpdateHandler;
		CreateControls();
		LockUpdate(false);
	}

	/// <summary>
	/// Reached from InitEmptyLocationBlock when the cell lies in the throne kingdom. It attaches
	/// the throne listeners before building any control, then draws the coordinates and ends in one
	/// of three layouts: competition inactive, wrong kingdom, or the normal text plus battle
	/// blocks.
	/// </summary>
	private void InitializeThroneEmptyLocation()
	{
		AddThroneEmptyLocationListeners();
		AddBeforeCoordsSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationCoordsBlock>(new object[0])));
		AddAfterCoordsSpacing();
		// In this branch, the timer that AddNotActiveCompetitionBlock appends last adds nothing,
		// because AddThroneBattleTimerInEmptyLocation checks this same flag.
		if (!CoreBase.Game.CompetitionsManager.IsThroneKingdomAccesible)
		{
			AddNotActiveCompetitionBlock();
			return;
		}
		CityData currentCity = CoreBase.Game.User.CurrentCity;
		// With a phantom, the cell's kingdom (Z) must match either the phantom's kingdom or the
		// city's own. Example: city in Z=3 and phantom in Z=7; a cell in Z=12 gets the warning,
		// while a cell in Z=7 or Z=3 goes on to the text and battle blocks.
		if (currentCity.CityPhantom != null)
		{
			if (Data.WorldLocation.Point.Z != currentCity.CityPhantom.Point.Z && Data.WorldLocation.Point.Z != currentCity.Point.Z)
			{
				AddEnemyKindgomWarningBlock(Language.EmperorKingdom.ActionImpossibleMoveJotunheimMustBeHomeKingdom);
				AddThroneBattleTimerInEmptyLocation();
				return;
			}
		}
		AddTextBlock();
		InitializeThroneBattleBlocks();
		AddThroneEmptyLocationBottomSpacing();
	}
	/// <summary>
	/// Layout: warning text framed by 40 and 60 spacing, then a close button, 30 spacing and the
	/// throne timer.
	/// </summary>
	private void AddNotActiveCompetitionBlock()
	{
		AddBeforeWarningBlockSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneLocationTextBlock>(new object[] { Language.EmperorKingdom.LegendaryCompetitionNotActiveYouCantRelocate })));
		AddafterWarningBlockSpacing();
		AddCloseButton();
		AddTextBlockSpacing();
		AddThroneBattleTimerInEmptyLocation();
	}

	/// <summary>
	/// Shows the given message between warning spacings and follows it with a close button. The
	/// caller adds any timer.
	/// </summary>
	private void AddEnemyKindgomWarningBlock(string message)
	{
		AddBeforeWarningBlockSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneLocationTextBlock>(new object[] { message })));
		AddafterWarningBlockSpacing();
		AddCloseButton();
		AddTextBlockSpacing();
	}

	private void AddCloseButton()
	{
		// The click handler goes back one panel through PanelManager instead of closing a specific
		// panel.
		CommonButton button = AddCompactControl(_bg.AddChild(new CommonButton("Common/GreyBigButton", Language.Common.Close, true))) as CommonButton;
		button.Clicked += delegate
		{
			PanelManager.Back();
		};
	}

	/// <summary>
	/// A wonder cell gets a description plus an alert block, each followed by 30 spacing. Any other
	/// cell gets the single not-captured text.
	/// </summary>
	private void AddTextBlock()
	{
		if (DataHelper.IsWonderLocation(Data.WorldLocation.Point))
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneLocationTextBlock>(new object[] { Language.EmperorKingdom.YouCanPlaceCityJotunheimIronForest })));
			AddTextBlockSpacing();
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneLocationAlertBlock>(new object[] { Language.EmperorKingdom.AttentionInIronForestShielFall })));
			AddTextBlockSpacing();
		}
		else
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneLocationTextBlock>(new object[] { Language.Locations_Dialog.LocationIsNotCapturedTransferringCityPossible })));
			AddTextBlockSpacing();
		}
	}
	/// <summary>
	/// Decision table for throne battle blocks. With a phantom: a cell in the phantom's kingdom
	/// shows the go-home blocks, unless it is the phantom's own cell, which shows the
	/// PhantomCityMap block; a cell in the home kingdom shows TeleportPrize; any other kingdom
	/// shows nothing. Without a phantom: a foreign kingdom shows KingdomTeleport (with a title) for
	/// alliance members or the alliance-required block otherwise, and the home kingdom shows the
	/// moves block. Spacing and the timer always follow.
	/// </summary>
	private void InitializeThroneBattleBlocks()
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		CityData currentCity = CoreBase.Game.User.CurrentCity;
		if (currentCity.CityPhantom != null)
		{
			if (worldLocation.Point.Z == currentCity.CityPhantom.Point.Z)
			{
				// Same kingdom as the phantom but different X or Y means the player is looking at
				// another cell there, so the return conditions are shown instead of a move.
				if (worldLocation.Point.X != currentCity.CityPhantom.Point.X || worldLocation.Point.Y != currentCity.CityPhantom.Point.Y)
				{
					AddThroneBattleGoHomeBlocks();
				}
				else
				{
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneEmptyLocationBattleBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.PhantomCityMap })));
				}
			}
			else
			{
				// The phantom is elsewhere, and the cell is back in the city's home kingdom, so a
				// TeleportPrize block is offered.
				if (worldLocation.Point.Z == currentCity.KingdomId)
				{
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneEmptyLocationBattleBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.TeleportPrize })));
				}
			}
		}
		else
		{
			if (currentCity.KingdomId != worldLocation.Point.Z)
			{
				if (CoreBase.Game.User.Alliance != null)
				{
					AddWorldThroneBattleBlockTitle(Language.KingdomsWar.RelocateForDurationOfCompetition);
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneEmptyLocationBattleBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomTeleport })));
				}
				else
				{
					// Without an alliance, this block carries the refusal text and the Throne
					// teleport category instead of an item block.
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleAllianceBlock>(new object[] { Language.EmperorKingdom.YouCannotRelocateTownToJotunheim, TeleportCategory.Throne })));
				}
			}
			else
			{
				AddThroneLocationMovesBlock();
			}
		}
		AddBetweenComboSpacing();
		AddThroneBattleTimerInEmptyLocation();
	}

	protected virtual void AddThroneBattleGoHomeBlocks()
	{
		AddCompactControl(_bg.AddChild(new WorldKingdomsBattleLocationTextBlock(Language.KingdomsWar.ConditionsOfReturnFromAnotherKingdom)));
		AddComboSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsGoHomeBlock>(new object[0])));
	}

	/// <summary>
	/// When called from InitializeThroneBattleBlocks, the check always holds, because that branch
	/// is only taken when the cell's Z equals the home kingdom id.
	/// </summary>
	protected virtual void AddThroneLocationMovesBlock()
	{
		if (Data.WorldLocation.Point.Z == CoreBase.Game.User.CurrentCity.KingdomId)
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityEmptyDescriptionBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.TeleportPrize })));
		}
	}

	protected virtual void AddWorldThroneBattleBlockTitle(string titleText)
	{
		AddCompactControl(_bg.AddChild(new WorldKingdomsBattleBlockTitle(titleText)));
	}

	/// <summary>
	/// Adds the elapsed-time control only while the throne kingdom is accessible; otherwise it
	/// appends nothing, not even spacing.
	/// </summary>
	protected virtual void AddThroneBattleTimerInEmptyLocation()
	{
		bool isThroneKingdomAccesible = CoreBase.Game.CompetitionsManager.IsThroneKingdomAccesible;
		if (isThroneKingdomAccesible)
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneCompetitionTimeEllapsedControl>(new object[0])));
		}
	}

	/// <summary>
	/// Each spacing helper below appends one fixed-height VBorderSpacingControl to _bg. Overriding
	/// one changes a single gap in every layout that uses it, without touching the branch logic.
	/// </summary>
	protected virtual void AddBeforeWarningBlockSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(40)));
	}

	protected virtual void AddafterWarningBlockSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(60)));
	}

	protected virtual void AddTextBlockSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(30)));
	}

	protected virtual void AddBeforeCoordsSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(20)));
	}

	protected virtual void AddAfterCoordsSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(20)));
	}

	protected virtual void AddThroneEmptyLocationBottomSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(30)));
	}

	protected virtual void AddBetweenComboSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(8)));
	}

	/// <summary>
	/// Height of the outer SpacingControl that InitializeContainer creates; subclasses can override
	/// it to resize the whole dialog.
	/// </summary>
	protected virtual int ContainerHeight
	{
		get
		{
			return 570;
		}
	}

	/// <summary>
	/// Checked in this order, and the first match wins. A cell in the home kingdom can always be
	/// moved to. A phantom restricts moves to the phantom's kingdom. Next come the enemy kingdom of
	/// an active kingdom competition, then the enemy kingdom of an active alliance battle for
	/// members, then any cell when the castle is below level 6. Otherwise the elder-teleport
	/// cooldown for that kingdom must have run out. Example: castle 8, no phantom, no competitions,
	/// cell in Z=9 with 120 seconds left gives false.
	/// </summary>
	private bool CanMove
	{
		get
		{
			Data.WorldLocationData worldLocation = Data.WorldLocation;
			if (worldLocation.Point.Z == CoreBase.Game.User.CurrentCity.KingdomId)
			{
				return true;
			}
			// Once a phantom exists, none of the later competition or level rules apply; the
			// answer depends only on the phantom's kingdom.
			if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
			{
				return worldLocation.Point.Z == CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z;
			}
			if (worldLocation.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId && CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
			{
				return true;
			}
			if (AllianceBattleHelper.GetSuitable().IsActive() && AllianceBattleHelper.GetSuitable().IsAllianceBattleMember() && worldLocation.Point.Z == AllianceBattleHelper.GetSuitable().EnemyKingdomId)
			{
				return true;
			}
			if (CoreBase.Game.User.CurrentCity.Castle.Level < 6)
			{
				return true;
			}
			return DataHelper.GetKingdomRemainingSecondsToElderTeleport(worldLocation.Point.Z) <= 0.0;
		}
	}

	/// <summary>
	/// Decides whether InitEmptyLocationBlock shows the top text and whether AddNewbieTeleportBlock
	/// needs its own title. It is false for a phantom owner viewing another cell in the phantom's
	/// kingdom. It is also false for a city without a phantom and alliance, viewing a foreign
	/// kingdom that is the enemy in either competition while a kingdom battle competition id is
	/// set, if the item or elder cooldown does not allow the move. Every other case gives true.
	/// </summary>
	private bool ShowTextBlock
	{
		get
		{
			CityData currentCity = CoreBase.Game.User.CurrentCity;
			Data.WorldLocationData worldLocation = Data.WorldLocation;
			if (currentCity.CityPhantom != null && worldLocation.Point.Z == currentCity.CityPhantom.Point.Z && (worldLocation.Point.X != currentCity.CityPhantom.Point.X || worldLocation.Point.Y != currentCity.CityPhantom.Point.Y))
			{
				return false;
			}
			if (currentCity.CityPhantom == null && currentCity.KingdomId != worldLocation.Point.Z && (worldLocation.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId || worldLocation.Point.Z == AllianceBattleHelper.GetSuitable().EnemyKingdomId) && CoreBase.Game.CompetitionsManager.ActiveKingdomBattleCompetitionId != 0 && CoreBase.Game.User.Alliance == null)
			{
				// Below castle level 6, the newbie teleport item decides; from level 6, the elder
				// cooldown for the target kingdom decides.
				if (CoreBase.Game.User.CurrentCity.Castle.Level < 6)
				{
					return HasNewbieTeleport;
				}
				return DataHelper.GetKingdomRemainingSecondsToElderTeleport(worldLocation.Point.Z) <= 0.0;
			}
			return true;
		}
	}

	/// <summary>
	/// Looks up the research the provider requires for the monster's level. A default ResearchType
	/// means none is defined and yields false. Otherwise the user must hold that research at a
	/// level above 0; the key is checked before indexing, so a missing entry counts as not
	/// researched.
	/// </summary>
	private bool IsHasMonsterResearch(HumanDataProvider provider)
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		Braredex.Vikings.Server.API.Dictionary.ResearchType monsterResearch = provider.GetMonsterResearch(worldLocation.Data.Level);
		bool flag = monsterResearch == default(Braredex.Vikings.Server.API.Dictionary.ResearchType);
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			result = (CoreBase.Game.User.Research.ContainsKey(monsterResearch) && CoreBase.Game.User.Research[monsterResearch] > 0L);
		}
		return result;
	}

	/// <summary>
	/// True when the cell has no location data, for example an empty cell; otherwise false only for
	/// the user's own location. InitializeContainer combines this with IsMyKingdom to build the
	/// caption's flag.
	/// </summary>
	protected bool BookmarksIsEnable
	{
		get
		{
			Data.WorldLocationData worldLocation = Data.WorldLocation;
			bool flag = worldLocation == null || worldLocation.Data == null;
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				result = !worldLocation.IsMyLocation;
			}
			return result;
		}
	}

	/// <summary>
	/// True only when the user has a NewbieTeleport item with a count above 0; a missing item gives
	/// false.
	/// </summary>
	protected bool HasNewbieTeleport
	{
		get
		{
			Data.ItemData newbieTeleport = DataHelper.GetUserItem(Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport);
			return newbieTeleport != null && newbieTeleport.Count > 0L;
		}
	}

	/// <summary>
	/// Computed once, before base.Clean, and reused after it to decide which location-specific
	/// listeners to drop.
	/// </summary>
	public override void Clean()
	{
		bool flag = Data != null && Data.WorldLocation != null && Data.WorldLocation.Data != null;
		if (flag)
		{
			// The dignity handler is tied to user-city locations, so it is detached only for that
			// type.
			if (Data.WorldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.User)
			{
				CoreBase.Server.Alliance.AddAllDignities -= DignityAddHandler;
			}
		}
		CoreBase.Server.Kingdom.WorldLocationsUpdateEvent -= WorldLocationUpdateHandler;
		CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
		// AllianceChangedHandler can be attached by the resource, newbie-city and monster paths,
		// so it is detached here whatever the layout; the later branches detach it again for their
		// own cases.
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		if (Data != null)
		{
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}
		// Drops the throne and monster subscriptions too, so no handler of this dialog stays
		// attached to game managers after it closes.
		RemoveThroneEmptyLocationListeners();
		RemoveMonsterListeners();
		base.Clean();
		// Resets the newbie state that InitCityLocationBlock set, including the info block's
		// IsNewbie flag, so a reused block does not keep it.
		bool isNewbieWarning = _isNewbieWarning;
		if (isNewbieWarning)
		{
			_isNewbieWarning = false;
			if (_worldUserInfoBlock != null)
			{
				_worldUserInfoBlock.IsNewbie = false;
			}
			CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		}
		if (flag)
		{
			if (DataHelper.IsResourceLocation(Data.WorldLocation) || DataHelper.IsMonsterResourceLocation(Data.WorldLocation))
			{
				CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
			}
		}
		// The hint was created in AddMonsterMaterialBlock on the container; it is cleaned and
		// released so the next build starts without one.
		if (_hint != null)
		{
			_hint.Clean();
			_hint = null;
		}
	}

	/// <summary>
	/// The base controls come first, then Initialize builds the content. Every rebuild handler
	/// calls this after CleanChilds to redraw the dialog from the current Data.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		Initialize();
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		// Each spacing mirrors the visibility of its block, so a hidden block does not leave an
		// empty gap. The pair is updated only when both fields are set.
		if (_worldUserInfoBlock != null && _worldUserInfoBlockSpacing != null)
		{
			_worldUserInfoBlockSpacing.Visible = _worldUserInfoBlock.Visible;
		}
		if (_worldLocationMarchBlock != null && _worldLocationMarchBlockSpacing != null)
		{
			_worldLocationMarchBlockSpacing.Visible = _worldLocationMarchBlock.Visible;
		}
		if (_worldAllianceCityInfoBlock != null && _worldAllianceCityInfoBlockSpacing != null)
		{
			_worldAllianceCityInfoBlockSpacing.Visible = _worldAllianceCityInfoBlock.Visible;
		}
		// Refreshes the user info block and the stored button block on every dialog update, for
		// example one triggered by MarchChangedHandler.
		if (_worldUserInfoBlock != null)
		{
			_worldUserInfoBlock.Update();
		}
		if (_buttons != null)
		{
			_buttons.Update();
		}
	}

	/// <summary>
	/// Must run before any Add* helper, because it assigns _bg, the background that every helper
	/// appends into. The caption goes into the outer container before the background. The container
	/// is returned so monster layouts can anchor their hint to it.
	/// </summary>
	protected virtual SpacingControl InitializeContainer()
	{
		// The caption's second argument is true only for a cell in the user's kingdom that is not
		// the user's own location.
		LocationCaptionControl titleBlock = IoCSetup.Resolve<LocationCaptionControl>(new object[] { null, Data.WorldLocation.IsMyKingdom && BookmarksIsEnable });
		SpacingControl bg = new SpacingControl(ContainerHeight, 0);
		AddChild(bg);
		AddCompactControl(bg.AddChild(titleBlock));
		_bg = bg.AddChild(new WorldBackgroundControl());
		return bg;
	}

	protected virtual void AddUpSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(11)));
	}

	protected virtual void AddBottomSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBottomBorderSpacingControl(12)));
	}

	protected virtual void AddSpacingAfterDescription()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
	}

	/// <summary>
	/// Empty hook. Several layouts call it before their inner blocks and AddLocationInnerBackground
	/// after them, so a subclass can wrap those blocks.
	/// </summary>
	protected virtual void InitLocationInnerBackground()
	{
	}

	protected virtual void AddLocationInnerBackground()
	{
	}

	/// <summary>
	/// Adds a shield block only for resource locations, then a 6-unit gap after the status block in
	/// every case.
	/// </summary>
	protected virtual void AddWorldLocationStatusBlock()
	{
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationStatusBlock>(new object[0])));
		if (DataHelper.IsResourceLocation(Data.WorldLocation))
		{
			AddCompactControl(_bg.AddChild(new WorldLocationShieldBlock()));
		}
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
	}

	/// <summary>
	/// Appends the march block stored in _worldLocationMarchBlock, so that field must be resolved
	/// first, as InitResourceLocationBlock does.
	/// </summary>
	protected virtual void AddMarchBlock()
	{
		AddCompactControl(_bg.AddChild(_worldLocationMarchBlock));
	}

	protected virtual void AddClanMemberText()
	{
		AddCompactControl(_bg.AddChild(new ClanMemberText()));
	}

	/// <summary>
	/// Appends the info block already stored in _worldUserInfoBlock; InitResourceLocationBlock
	/// resolves it just before calling this.
	/// </summary>
	protected virtual void AddWorldUserInfoBlock()
	{
		AddCompactControl(_bg.AddChild(_worldUserInfoBlock));
	}

	protected virtual void AddLocationScanShieldBock()
	{
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationScanShieldBlock>(new object[0])));
	}

	/// <summary>
	/// Only monster resource locations get a materials block. The hint is created on the
	/// container's instance and passed to the block together with whether the location is level 7.
	/// Initialize later calls _hint.UpdateEvents, and Clean releases the hint.
	/// </summary>
	protected virtual void AddMonsterMaterialBlock(SpacingControl container, Data.WorldLocationData location)
	{
		if (DataHelper.IsMonsterResourceLocation(location))
		{
			_hint = new HintControl(container.Instance, 15);
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterDenLocationMaterialsBlock>(new object[] { _hint, location.Data.Level == 7 })));
			AddSpacingAfterMonsterMaterialBlock();
		}
	}

	protected virtual void AddWorldLocationInfoBlock()
	{
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationInfoBlock>(new object[0])));
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
	}

	/// <summary>
	/// Bottom spacing appears only when DataHelper reports decor for this lair dialog; otherwise
	/// the layout ends without it.
	/// </summary>
	protected virtual void AddResourceLocationBottomSpacing()
	{
		if (DataHelper.IsShowDecorAtMonsterLairDialog(Data.WorldLocation))
		{
			AddCompactControl(_bg.AddChild(new VBottomBorderSpacingControl(5)));
		}
	}

	protected virtual void AddCommonSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
	}

	protected virtual void AddComboSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
	}

	protected virtual void AddBigComboSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(8)));
	}

	protected virtual void AddBeforeKvKCompetitionAlertSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(30)));
	}

	protected virtual void AddAfterKvKCompetitionAlertSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(20)));
	}

	protected virtual void AddBigSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(14)));
	}

	protected virtual void AddCityInnerBackground()
	{
	}

	protected virtual void AddCityBeforeDescriptionSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10)));
	}

	protected virtual void AddCityAfterDescriptionSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7)));
	}

	/// <summary>
	/// Stores the resolved block in _worldUserInfoBlock as well as adding it, so the newbie flag,
	/// UpdateControls and DignityAddHandler can reach it later.
	/// </summary>
	protected virtual void AddCityUserInfoBlock()
	{
		AddCompactControl(_bg.AddChild(_worldUserInfoBlock = IoCSetup.Resolve<WorldUserInfoBlock>(new object[0])));
	}

	protected virtual void AddAllianceCityInfoBlock()
	{
		AddCompactControl(_bg.AddChild(_worldAllianceCityInfoBlock = IoCSetup.Resolve<WorldAllianceCityInfoBlock>(new object[0])));
	}

	protected virtual void AddAllianceCityBeforeDescriptionSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10)));
	}

	protected virtual void AddAllianceCityAfterDescriptionSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(8)));
	}

	protected virtual void AddCityDefenceInfoBlock()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7)));
		AddCompactControl(_bg.AddChild(new WorldDefenceInfoBlock()));
	}

	/// <summary>
	/// The data may be null when the target city has no CityDefence boost; InitCityLocationBlock
	/// passes whatever TryGetValue produced.
	/// </summary>
	protected virtual void AddNewbieWarningBlock(Data.LocationBoostData data)
	{
		AddSmallSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldAttackNewbieWarningBlock>(new object[]{data})));
		AddBigSpacing();
	}

	protected virtual void AddCityBottomSpacing()
	{
	}

	protected virtual void AddAllianceCityBottomSpacing()
	{
		AddBigSpacing();
	}

	protected virtual void AddAllianceCityBeforeButtonsSpacing()
	{
		AddBigSpacing();
	}

	protected virtual void AddSpacingAfterMonsterMaterialBlock()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
	}

	/// <summary>
	/// Same assignment as AddCityUserInfoBlock; the own-location layout keeps the block in
	/// _worldUserInfoBlock so it is refreshed on update.
	/// </summary>
	protected virtual void AddMyLocationWorldUserInfoBlock()
	{
		AddCompactControl(_bg.AddChild(_worldUserInfoBlock = IoCSetup.Resolve<WorldUserInfoBlock>(new object[0])));
	}

	protected virtual void AddSmallSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(5)));
	}

	protected virtual void AddCityPhantomLocationSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
	}

	protected virtual void AddEmptyLocationTextBlockSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7)));
	}

	protected virtual void AddElderTeleportBeforeBlockSpacing()
	{
	}

	protected virtual void AddElderTeleportBeforeKingdomBlockSpacing()
	{
	}

	protected virtual void AddEmptyLocationTextTopBlockSpacing()
	{
	}

	/// <summary>
	/// Appends the kingdom-competition timer with a 7-unit gap above it only while that competition
	/// is active; otherwise it adds nothing.
	/// </summary>
	protected virtual void AddKingdomBattleTimerInEmptyLocation()
	{
		if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
		{
			AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7)));
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleCompetitionTimeEllapsedControl>(new object[0])));
		}
	}

	protected virtual void AddMonsterBeforeDescriptionSpacing()
	{
	}

	/// <summary>
	/// Pass false where the caller has already placed a gap; the timer itself is added only while
	/// the suitable alliance battle is active.
	/// </summary>
	protected virtual void AddAllianceBattleTimerInEmptyLocation(bool withSpacing = true)
	{
		if (AllianceBattleHelper.GetSuitable().IsActive())
		{
			if (withSpacing)
			{
				AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7)));
			}
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldAllianceBattleCompetitionTimeEllapsedControl>(new object[0])));
		}
	}

	/// <summary>
	/// Builds the alliance-battle blocks, then adds the timer without extra spacing only when the
	/// cell is in the battle's enemy kingdom, in the phantom's kingdom, or, when there is no
	/// phantom, in the city's own kingdom.
	/// </summary>
	private void InitializeAllianceBattleBlocks()
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		CityData currentCity = CoreBase.Game.User.CurrentCity;
		AddAllianceBattleBlocks(worldLocation, currentCity);
		if (worldLocation.Point.Z == AllianceBattleHelper.GetSuitable().EnemyKingdomId || (currentCity.CityPhantom != null && worldLocation.Point.Z == currentCity.CityPhantom.Point.Z) || (currentCity.CityPhantom == null && worldLocation.Point.Z == currentCity.Point.Z))
		{
			AddAllianceBattleTimerInEmptyLocation(false);
		}
	}

	/// <summary>
	/// Mirrors the throne and kingdom decision tables for an alliance battle. With a phantom, the
	/// same three phantom cases apply. Without one, a foreign cell in the battle's enemy kingdom
	/// offers KingdomTeleport or the alliance-only block to battle members, plus the newbie
	/// teleport below castle level 6. Any other foreign cell offers only the NewbieTeleport block
	/// below level 6. A home-kingdom cell gets the moves and alliance-city build blocks.
	/// </summary>
	private void AddAllianceBattleBlocks(Data.WorldLocationData location, CityData currentCity)
	{
		if (currentCity.CityPhantom != null)
		{
			if (location.Point.Z == currentCity.CityPhantom.Point.Z)
			{
				if (location.Point.X != currentCity.CityPhantom.Point.X || location.Point.Y != currentCity.CityPhantom.Point.Y)
				{
					AddCompactControl(_bg.AddChild(new WorldKingdomsBattleLocationTextBlock(Language.KingdomsWar.ConditionsOfReturnFromAnotherKingdom)));
					AddComboSpacing();
					AddCompactControl(_bg.AddChild(new WorldKingdomsGoHomeBlock()));
				}
				else
				{
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.PhantomCityMap })));
				}
			}
			else
			{
				if (location.Point.Z == currentCity.KingdomId)
				{
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.TeleportPrize })));
				}
			}
		}
		else
		{
			if (currentCity.KingdomId != location.Point.Z)
			{
				if (location.Point.Z == AllianceBattleHelper.GetSuitable().EnemyKingdomId && AllianceBattleHelper.GetSuitable().IsAllianceBattleMember())
				{
					if (CoreBase.Game.User.Alliance != null)
					{
						AddCompactControl(_bg.AddChild(new WorldKingdomsBattleBlockTitle(Language.KingdomsWar.RelocateForDurationOfCompetition)));
						AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomTeleport })));
					}
					else
					{
						AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleAllianceBlock>(new object[] { Language.KingdomsWar.RelocateCannotWithHelpOfItemAvailableForClanMembers, TeleportCategory.Default })));
					}
					if (currentCity.Castle.Level < 6)
					{
						AddNewbieTeleportBlock();
					}
				}
				else 
				{
					if (currentCity.Castle.Level < 6)
					{
						AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport })));
					}
				}
				// For a foreign cell, castle level 6 or higher and an elapsed cooldown also add
				// the elder teleport block under its own title. Example: castle 7, cell in the
				// enemy kingdom with 0 seconds left shows both the battle block and the elder
				// block.
				if (currentCity.Castle.Level >= 6 && DataHelper.GetKingdomRemainingSecondsToElderTeleport(location.Point.Z) <= 0.0)
				{
					AddElderTeleportBeforeKingdomBlockSpacing();
					AddWorldKingdomsBattleBlockTitle(Language.TeleportToOldKingdoms_Dialog.MoveCitiesAndChangeKingdom);
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityElderTeleportBlock>(new object[0])));
				}
			}
			else
			{
				AddMovesBlock();
				AddAllianceCityBuildBlock();
			}
		}
		AddBigComboSpacing();
	}

	protected virtual void AddBattleCompetitionTimeEllapsedControl()
	{
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleCompetitionTimeEllapsedControl>(new object[0])));
	}
	/// <summary>
	/// The inner-background hook always runs. The phantom kingdom block, framed by combo spacing,
	/// appears only when the target city's owner has a phantom.
	/// </summary>
	protected virtual void AddKingdomsUserBlock(Data.WorldLocationData location)
	{
		InitLocationInnerBackground();
		if (location.Data.User.CityPhantom != null)
		{
			AddBigComboSpacing();
			AddCompactControl(_bg.AddChild(new WorldKingdomsUserKingdomBlock(location.Data.User.CityPhantom)));
			AddBigComboSpacing();
		}
	}

	protected virtual string GetKingdomsYourLocationText()
	{
		return Language.KingdomsWar.TheLocationYourTownBeforeItWasRelocatedAnotherKingdom;
	}

	/// <summary>
	/// Entry point of every build. A null location or a user throne closes the panel before any
	/// control or listener is added. The dispatch order matters: empty cells first, then the user's
	/// own location, then by type, with the resource check placed before Free and Monster so
	/// monster resource cells get the resource layout.
	/// </summary>
	private void Initialize()
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		if (worldLocation == null || (worldLocation.Data != null && worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.UserThrone))
		{
			PanelManager.Close(ParentPanel);
			return;
		}
		SpacingControl container = InitializeContainer();
		AddUpSpacing();
		CompetitionMonsterData monsterData = null;
		// Competition monster information is looked up only for non-empty monster cells.
		if (!DataHelper.IsEmptyLocation(worldLocation) && worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Monster)
		{
			monsterData = CoreBase.Game.CompetitionsManager.GetMonsterInformation(worldLocation.Data.MonsterId, worldLocation.Data.MonsterTimeId);
		}
		_isEmptyLocation = false;
		// A monster with no competition information is treated like an empty cell. Example: a
		// Monster-typed cell for which GetMonsterInformation returns null gets the empty-location
		// layout.
		if (DataHelper.IsEmptyLocation(worldLocation) || (worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Monster && monsterData == null))
		{
			_isEmptyLocation = true;
			InitEmptyLocationBlock();
		}
		else
		{
			bool isMyLocation = worldLocation.IsMyLocation;
			if (isMyLocation)
			{
				InitMyLocationBlock();
			}
			else
			{
				if (worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.User)
				{
					InitCityLocationBlock();
				}
				else
				{
					if (worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.AllianceCity)
					{
						InitAllianceCityLocationBlock();
					}
					else
					{
						if (worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Phantom)
						{
							InitCityPhantomLocationBlock();
						}
						else
						{
							if (DataHelper.IsResourceLocation(worldLocation) || DataHelper.IsMonsterResourceLocation(worldLocation))
							{
								InitResourceLocationBlock(container);
							}
							else
							{
								if (worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Free)
								{
									InitEmptyLocationBlock();
								}
								else
								{
									if (worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Monster)
									{
										InitMonsterLocationBlock();
									}
									else
									{
										InitDefaultLocationBlock();
									}
								}
							}
						}
					}
				}
			}
		}
		// Listeners are attached only after the layout is built. Every rebuild handler detaches
		// these three before calling CreateControls, which attaches them again here.
		AddBottomSpacing();
		CoreBase.Game.MarchManager.QueueChanged += MarchChangedHandler;
		Data.WorldLocationChanged += WorldLocationChangedHandler;
		CoreBase.Server.Kingdom.WorldLocationsUpdateEvent += WorldLocationUpdateHandler;
		// Monster listeners are attached for every non-empty monster-typed cell, including those
		// routed to the empty layout above.
		if (!DataHelper.IsEmptyLocation(worldLocation) && worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Monster)
		{
			AddMonsterListeners();
		}
		if (_hint != null)
		{
			_hint.UpdateEvents();
		}
	}

	/// <summary>
	/// One-shot: it detaches itself first, then scans the sector's locations for this dialog's
	/// point. On a match, it replaces Data.WorldLocation with fresh data built from that entry and
	/// returns. A sector update that does not contain the point closes the panel.
	/// </summary>
	private void WorldLocationUpdateHandler(Data.WorldSectorData v)
	{
		CoreBase.Server.Kingdom.WorldLocationsUpdateEvent -= WorldLocationUpdateHandler;
		List<Data.LocationData> locations = v.Locations;
		for (int num = 0; num < locations.Count; num++)
		{
			if (locations[num].Point.Equals(Data.WorldLocation.Point))
			{
				Data.WorldLocation = new Data.WorldLocationData(locations[num].Point, locations[num], 0f);
				return;
			}
		}
		PanelManager.Close(ParentPanel);
	}

	/// <summary>
	/// The info and march blocks are resolved into fields first, because AddWorldUserInfoBlock and
	/// AddMarchBlock append those fields. Gold and special revenge locations also get a time
	/// control at the top.
	/// </summary>
	private void InitResourceLocationBlock(SpacingControl container)
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		AddMonsterBeforeDescriptionSpacing();
		_worldUserInfoBlock = IoCSetup.Resolve<WorldUserInfoResourceBlock>(new object[0]);
		_worldLocationMarchBlock = IoCSetup.Resolve<WorldLocationMarchBlock>(new object[0]);
		if (worldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Gold || DataHelper.IsSpecialRevengeLocation(worldLocation.Data))
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldGoldMineTimeEllapsedControl>(new object[]
			{
				worldLocation.Data
			})));
			AddCommonSpacing();
		}
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldResourceLocationDescriptionBlock>(new object[0])));
		AddSpacingAfterDescription();
		InitLocationInnerBackground();
		AddWorldLocationStatusBlock();
		AddWorldUserInfoBlock();
		AddLocationScanShieldBock();
		AddMonsterMaterialBlock(container, worldLocation);
		AddWorldLocationInfoBlock();
		AddMarchBlock();
		AddLocationInnerBackground();
		AddCompactControl(_bg.AddChild(new WorldGrabButtonBlock()));
		// Looks for a one-way march from this city to the point. With no such march and an
		// alliance member holding the cell, only the clan text is shown; otherwise, enemy buttons
		// appear unless the resource is the user's own.
		Data.MarchData marchData = DataHelper.GetMarchByPoint(worldLocation.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.OneWay);
		if (marchData == null && DataHelper.IsAllianceMember(Data.WorldLocation))
		{
			AddClanMemberText();
		}
		else
		{
			if (!DataHelper.IsMyResourceLocation(worldLocation))
			{
				_worldUserButtonBlock = IoCSetup.Resolve<WorldEnemyUserButtonBlock>(new object[0]);
				AddCompactControl(_bg.AddChild(_worldUserButtonBlock));
			}
		}
		AddResourceLocationBottomSpacing();
		// Attached so that an alliance change rebuilds the dialog through AllianceChangedHandler;
		// Clean detaches it for resource locations.
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	/// <summary>
	/// Ownership is decided by user id. The owner sees a note when the cell is their own phantom's
	/// position, then battle blocks by priority: an active alliance battle first, then the throne
	/// kingdom (judged by the current city's point), then the kingdom battle. Others see the
	/// not-my-phantom block and the timer matching the same priority.
	/// </summary>
	private void InitCityPhantomLocationBlock()
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		CityData currentCity = CoreBase.Game.User.CurrentCity;
		bool flag = worldLocation.Data.User.Id == CoreBase.Game.User.Id;
		AddBeforeCoordsSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationCoordsBlock>(new object[0])));
		AddCityPhantomLocationSpacing();
		if (flag)
		{
			if (currentCity.CityPhantom != null && worldLocation.Point.Z == currentCity.CityPhantom.Point.Z && worldLocation.Point.X == currentCity.CityPhantom.Point.X && worldLocation.Point.Y == currentCity.CityPhantom.Point.Y)
			{
				AddCompactControl(_bg.AddChild(new WorldKingdomsBattleLocationTextBlock(GetKingdomsYourLocationText())));
				AddCityPhantomLocationSpacing();
			}
			if (AllianceBattleHelper.GetSuitable().IsActive())
			{
				InitializeAllianceBattleBlocks();
			}
			else
			{
				if (DataHelper.IsThroneKingdom(currentCity.Point))
				{
					InitializeThroneBattleBlocks();
				}
				else
				{
					InitializeKingdomsBattleBlocks();
				}
			}
		}
		else
		{
			AddCompactControl(_bg.AddChild(new WorldKingdomsNotMyPhantomBlock()));
			if (AllianceBattleHelper.GetSuitable().IsActive())
			{
				AddAllianceBattleTimerInEmptyLocation(false);
			}
			else
			{
				if (DataHelper.IsThroneKingdom(currentCity.Point))
				{
					AddThroneBattleTimerInEmptyLocation();
				}
				else
				{
					AddBattleCompetitionTimeEllapsedControl();
				}
			}
		}
		AddCityPhantomLocationSpacing();
	}

	/// <summary>
	/// Layout for another player's city. The defence boost stays null when the target has none, and
	/// then the defence block is skipped. flag2 controls whether buttons and the newbie warning are
	/// shown; flag3 records that the late-teleport reasons text has already been shown for a level
	/// 5 or lower city.
	/// </summary>
	private void InitCityLocationBlock()
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		Data.LocationBoostData boostDataDefence = null;
		worldLocation.Data.Boosts.TryGetValue(Braredex.Vikings.Server.API.Dictionary.BoostType.CityDefence, out boostDataDefence);
		AddCityBeforeDescriptionSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityLocationDescriptionBlock>(new object[0])));
		AddCityAfterDescriptionSpacing();
		AddKingdomsUserBlock(worldLocation);
		AddCityUserInfoBlock();
		if (boostDataDefence != null)
		{
			AddCityDefenceInfoBlock();
		}
		AddLocationInnerBackground();
		bool flag2 = true;
		bool flag3 = false;
		Data.AllianceData attackAllianceData = worldLocation.Data.User.Alliance;
		Data.AllianceData userAllianceData = CoreBase.Game.User.Alliance;
		if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive() || AllianceBattleHelper.GetSuitable().IsActive())
		{
			// The cap comes from the common constants dictionary. A target without a phantom,
			// below the cap and without an alliance (null or Id 0) follows the first branch; any
			// other target may get the late-teleport alert.
			float maxKingdomBattleCityLevel = CoreBase.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaxKingdomBattleCityLevel].Value;
			bool flag5 = worldLocation.Data.User.CityPhantom == null;
			if (flag5 && worldLocation.Data.User.CityLevel < maxKingdomBattleCityLevel && (attackAllianceData == null || attackAllianceData.Id == 0L))
			{
				// While the viewer's own city has a phantom and the target sits in the viewer's
				// home kingdom, only the cannot-attack block and a close button are shown, and
				// buttons are suppressed.
				if (CoreBase.Game.User.CurrentCity.CityPhantom != null && worldLocation.Data.Point.Z == CoreBase.Game.User.CurrentCity.Point.Z)
				{
					flag2 = false;
					AddBigComboSpacing();
					AddCompactControl(_bg.AddChild(new WorldKingdomsBattleCantUserAttackBlock()));
					AddBigComboSpacing();
					AddCompactControl(_bg.AddChild(new WorldCloseButtonBlock()));
					AddBigSpacing();
				}
			}
			else
			{
				if (DataHelper.IsKingdomCompetitionLateTeleportUser(worldLocation.Data, false, null))
				{
					AddBeforeKvKCompetitionAlertSpacing();
					// The reasons text is used for a city of level 5 or lower that is not in the
					// viewer's alliance; otherwise, the no-points text is used.
					if (worldLocation.Data.User.CityLevel <= 5 && (attackAllianceData == null || userAllianceData == null || userAllianceData.Id != attackAllianceData.Id))
					{
						AddCompactControl(_bg.AddChild(new WorldKingdomsBattleUserNotParticipateInCompetitionBlock(Language.TeleportToOldKingdoms_Dialog.AttackFailReasonsInfoDialogCity)));
						flag3 = true;
					}
					else
					{
						AddCompactControl(_bg.AddChild(new WorldKingdomsBattleUserNotParticipateInCompetitionBlock(Language.TeleportToOldKingdoms_Dialog.DoesNotBattleMovedAfterAnnouncCompetitionAttackNotGivePoints)));
					}
					AddAfterKvKCompetitionAlertSpacing();
				}
			}
		}
		if (flag2)
		{
			// For a city of level 5 or lower, it marks the newbie state, flags the info block and
			// listens for alliance changes so a rebuild can re-evaluate the shared-alliance check.
			// The warning is skipped when the reasons text was already shown or both players share
			// an alliance. Example: target level 4 in alliance 12 and viewer in alliance 12 give
			// no warning, but the flag is still set.
			if (worldLocation.Data.User.CityLevel <= 5)
			{
				_isNewbieWarning = true;
				if (_worldUserInfoBlock != null)
				{
					_worldUserInfoBlock.IsNewbie = true;
				}
				CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
				if (!flag3)
				{
					if (attackAllianceData == null || userAllianceData == null || userAllianceData.Id != attackAllianceData.Id)
					{
						AddNewbieWarningBlock(boostDataDefence);
					}
				}
			}
			// Kept in _buttons so UpdateControls and DignityAddHandler can refresh the button
			// block.
			_buttons = _bg.AddChild(IoCSetup.Resolve<WorldEnemyUserButtonBlock>(new object[0]));
			AddCompactControl(_buttons);
		}
		AddCityBottomSpacing();
	}

	/// <summary>
	/// Fixed order: description, info block inside the inner-background hooks, progress block, then
	/// the button block stored in _buttons.
	/// </summary>
	private void InitAllianceCityLocationBlock()
	{
		AddAllianceCityBeforeDescriptionSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldAllianceCityLocationDescriptionBlock>(new object[0])));
		AddAllianceCityAfterDescriptionSpacing();
		InitLocationInnerBackground();
		AddAllianceCityInfoBlock();
		AddLocationInnerBackground();
		AddAllianceCityBeforeButtonsSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldAllianceCityLocationProgressBlock>(new object[0])));
		_buttons = _bg.AddChild(IoCSetup.Resolve<WorldAllianceCityButtonsBlock>(new object[0]));
		AddCompactControl(_buttons);
		AddAllianceCityBottomSpacing();
	}

	/// <summary>
	/// The user's own location: description, status and info blocks, then the enter-city buttons
	/// stored in _buttons.
	/// </summary>
	private void InitMyLocationBlock()
	{
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityLocationDescriptionBlock>(new object[0])));
		AddSpacingAfterDescription();
		InitLocationInnerBackground();
		AddWorldLocationStatusBlock();
		AddMyLocationWorldUserInfoBlock();
		AddLocationInnerBackground();
		_buttons = _bg.AddChild(IoCSetup.Resolve<EnterCityButtonBlock>(new object[0]));
		AddCompactControl(_buttons);
		AddSmallSpacing();
	}

	/// <summary>
	/// Throne-kingdom cells take their own path and return. Otherwise, the coordinates come first,
	/// and CanMove splits the layout into move-blocked and move-allowed branches, each finished by
	/// the same bottom spacing.
	/// </summary>
	private void InitEmptyLocationBlock()
	{
		if (DataHelper.IsThroneKingdom(Data.WorldLocation.Point))
		{
			InitializeThroneEmptyLocation();
			return;
		}
		AddBeforeCoordsSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationCoordsBlock>(new object[0])));
		AddEmptyLocationTopSpacing();
		if (!CanMove)
		{
			// Castle above level 5: with a phantom and a cell outside both its kingdom and the
			// home kingdom, the throne home shows a warning and any other home shows the
			// TeleportAreaArmy move block. Every other blocked case shows the cooldown timer for
			// the cell's kingdom.
			if (CoreBase.Game.User.CurrentCity.Castle.Level > 5)
			{
				CityData currentCity = CoreBase.Game.User.CurrentCity;
				if (currentCity.CityPhantom != null && Data.WorldLocation.Point.Z != currentCity.CityPhantom.Point.Z && Data.WorldLocation.Point.Z != currentCity.Point.Z)
				{
					if (DataHelper.IsThroneKingdom(currentCity.Point))
					{
						AddEnemyKindgomWarningBlock(Language.EmperorKingdom.YouCantRelocateTownJotunheimNeedReturnHome);
					}
					else
					{
						AddCompactControl(_bg.AddChild(IoCSetup.Resolve<EmptyLocationMoveKingdom>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.TeleportAreaArmy })));
					}
				}
				else
				{
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<EmptyLocationMoveKingdomWithTimer>(new object[] { Data.WorldLocation.Point.Z })));
				}
				AddAllianceCityBuildBlock();
				AddKingdomBattleTimerInEmptyLocation();
				AddAllianceBattleTimerInEmptyLocation();
			}
			else
			{
				// CanMove is true for any castle below level 6 without a phantom, so this branch
				// is reached only when a phantom exists and the cell lies outside both the
				// phantom's and the home kingdom.
				if (!HasNewbieTeleport)
				{
					AddCompactControl(_bg.AddChild(CreateLocationTextBlock(false)));
					AddEmptyLocationTextBlockSpacing();
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityEmptyDescriptionBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport })));
					AddAllianceCityBuildBlock();
				}
				else
				{
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<EmptyLocationMoveKingdom>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport })));
					AddKingdomBattleTimerInEmptyLocation();
					AddAllianceBattleTimerInEmptyLocation();
				}
			}
		}
		else
		{
			// The move-allowed branch: an optional text, then battle blocks by priority: an active
			// kingdom competition, a throne-kingdom home, an active alliance battle, or plain
			// moves plus the alliance-city build offer.
			bool showTextBlock = ShowTextBlock;
			if (showTextBlock)
			{
				AddEmptyLocationTextTopBlockSpacing();
				AddCompactControl(_bg.AddChild(CreateLocationTextBlock(true)));
				AddEmptyLocationTextBlockSpacing();
			}
			if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
			{
				InitializeKingdomsBattleBlocks();
			}
			else
			{
				if (DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.Point))
				{
					InitializeThroneBattleBlocks();
				}
				else
				{
					if (AllianceBattleHelper.GetSuitable().IsActive())
					{
						InitializeAllianceBattleBlocks();
					}
					else
					{
						AddMovesBlock();
						AddAllianceCityBuildBlock();
					}
				}
			}
		}
		AddEmptyLocationBottomSpacing();
	}

	private void AddAllianceCityBuildBlock()
	{
		if (CanBuildAllianceCity())
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<AllianceCityLocationBuildBlock>(new object[0])));
		}
	}

	/// <summary>
	/// All five conditions must hold: the cell is not a wonder, the user leads an alliance, the
	/// alliance has no city yet, the cell is in the user's kingdom, and DataHelper allows building.
	/// </summary>
	protected bool CanBuildAllianceCity()
	{
		return !IsWonderLocation(Data.WorldLocationPoint) && DataHelper.IsUserAllianceLeader() && !DataHelper.HasAllianceCity() && Data.WorldLocation.IsMyKingdom && DataHelper.CanBuildAllianceCity();
	}

	/// <summary>
	/// Calls without arguments bind to the parameterless AddBeforeCoordsSpacing (20 units), because
	/// C# prefers the candidate that needs no default argument; this 10-unit version runs only when
	/// a bool is passed.
	/// </summary>
	protected virtual void AddBeforeCoordsSpacing(bool isPhantom = false)
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10)));
	}

	protected virtual void AddEmptyLocationTopSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
	}

	protected virtual void AddEmptyLocationBottomSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7)));
	}

	protected virtual void AddKingdomsBattleGoHomeBlocks()
	{
		AddCompactControl(_bg.AddChild(new WorldKingdomsBattleLocationTextBlock(Language.KingdomsWar.ConditionsOfReturnFromAnotherKingdom)));
		AddComboSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsGoHomeBlock>(new object[0])));
	}

	protected virtual void AddWorldKingdomsBattleBlock(bool isBottomBlock, Braredex.Vikings.Server.API.Dictionary.ItemType itemType)
	{
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(new object[] { itemType })));
	}

	/// <summary>
	/// Same body as AddWorldThroneBattleBlockTitle; keeping two virtuals lets a subclass style
	/// kingdom-battle titles apart from throne ones.
	/// </summary>
	protected virtual void AddWorldKingdomsBattleBlockTitle(string titleText)
	{
		AddCompactControl(_bg.AddChild(new WorldKingdomsBattleBlockTitle(titleText)));
	}

	/// <summary>
	/// The provider is built from the location kind, kept in humanProvider for the monster
	/// listeners and also stored on Data. Without hero data, only an error block and a close button
	/// follow.
	/// </summary>
	private void InitMonsterLocationBlock()
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		humanProvider = HumanDataProvider.Create(worldLocation.Data.LocationKind);
		Data.HumanProvider = humanProvider;
		AddMonsterBeforeDescriptionSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationDescriptionBlock>(new object[0])));
		AddCommonSpacing();
		if (humanProvider.HumanData == null)
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationErrorBlock>(new object[0])));
			AddCommonSpacing();
			AddCompactControl(_bg.AddChild(new WorldMonsterLocationCloseButtonBlock()));
			AddCommonSpacing();
		}
		else
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationHeroBlock>(new object[0])));
			AddCommonSpacing();
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationComboBlock>(new object[0])));
			AddComboSpacing();
			// flag2 is provider state 1, flag3 is a hero monster with the fantom activated and not
			// busy, flag4 is owning the required research, and flag5 requests a trailing close
			// button.
			bool flag2 = humanProvider.State == 1;
			bool flag3 = false;
			bool isHeroMonster = worldLocation.Data.IsHeroMonster;
			if (isHeroMonster)
			{
				flag3 = (CoreBase.Game.User.CurrentCity.Hero.FantomActivated() && !CoreBase.Game.User.CurrentCity.Hero.FantomBusy());
			}
			bool flag4 = IsHasMonsterResearch(humanProvider);
			bool flag5 = false;
			bool flag6 = DataHelper.IsCurrentAttackLocation(worldLocation);
			// Branch order: ready without research leads to the research-missing block. Research
			// but not ready in the user's kingdom leads to the busy block, with the march checkbox
			// when this cell is the current attack target. Ready with research in the user's
			// kingdom leads to the attack buttons. Any other case in the user's kingdom leads to
			// the conditions block. A foreign kingdom gets a close button only. Example: state 1,
			// research owned and a foreign kingdom reach the last branch.
			if ((flag2 || flag3) && !flag4)
			{
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationNotHasResearchOrClanBlock>(new object[]
				{
					WorldMonsterLocationNotHasResearchOrClanBlock.BlockType.Research
				})));
				AddCommonSpacing();
				flag5 = true;
			}
			else if (!flag2 && !flag3 && flag4 && worldLocation.IsMyKingdom)
			{
				AddCompactControl(_bg.AddChild(new WorldMonsterLocationHeroIsBusyBlock(worldLocation.Data.Level == 7)));
				AddCommonSpacing();
				if (flag6)
				{
					AddMonsterTimeAndCloseCheckbox();
				}
				else
				{
					flag5 = true;
				}
			}
			else if (((flag2 || flag3) && flag4 && worldLocation.IsMyKingdom))
			{
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldMonsterLocationAttackButtonsBlock>(new object[0])));
				AddCommonSpacing();
				bool isMyKingdom = worldLocation.IsMyKingdom;
				if (isMyKingdom)
				{
					AddMonsterTimeAndCloseCheckbox();
				}
			}
			else if (worldLocation.IsMyKingdom)
			{
				// Receives both readiness and research so the block can show which condition
				// fails.
				AddCompactControl(_bg.AddChild(new WorldMonsterLocationConditionsNotExecuteBlock(flag2 || flag3, flag4)));
				AddCommonSpacing();
				flag5 = true;
			}
			else
			{
				flag5 = true;
				AddCommonSpacing();
			}
			if (flag5)
			{
				AddCompactControl(_bg.AddChild(new WorldMonsterLocationCloseButtonBlock()));
				AddCommonSpacing();
			}
		}
	}
	protected virtual void AddMonsterTimeAndCloseCheckbox()
	{
		AddCompactControl(_bg.AddChild(new WorldMonsterLocationMarchTimeAndCloseCheckbox()));
	}

	/// <summary>
	/// Fallback for unmatched location types: description, status and a move button, with no
	/// listeners beyond those Initialize adds.
	/// </summary>
	private void InitDefaultLocationBlock()
	{
		AddCompactControl(_bg.AddChild(new WorldResourceLocationDescriptionBlock()));
		AddCommonSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldLocationStatusBlock>(new object[0])));
		AddCommonSpacing();
		AddCompactControl(_bg.AddChild(new WorldMoveButtonBlock()));
	}

	/// <summary>
	/// Kingdom-battle version of the decision table. For the competition's enemy kingdom, castle
	/// level 6 or higher gets KingdomTeleport or the alliance-only block, plus the elder block once
	/// the cooldown is 0 or less. Lower castles get the newbie teleport alongside. Any other
	/// foreign kingdom gets the elder block at level 6 or higher (no cooldown check here) or
	/// NewbieTeleport below. The home kingdom gets the moves and build blocks.
	/// </summary>
	private void InitializeKingdomsBattleBlocks()
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		CityData currentCity = CoreBase.Game.User.CurrentCity;
		if (currentCity.CityPhantom != null)
		{
			if (worldLocation.Point.Z == currentCity.CityPhantom.Point.Z)
			{
				if (worldLocation.Point.X != currentCity.CityPhantom.Point.X || worldLocation.Point.Y != currentCity.CityPhantom.Point.Y)
				{
					AddKingdomsBattleGoHomeBlocks();
				}
				else
				{
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(new object[]
					{
						Braredex.Vikings.Server.API.Dictionary.ItemType.PhantomCityMap
					})));
				}
			}
			else
			{
				if (worldLocation.Point.Z == currentCity.KingdomId)
				{
					AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(new object[]
					{
						Braredex.Vikings.Server.API.Dictionary.ItemType.TeleportPrize
					})));
				}
			}
		}
		else
		{
			if (currentCity.KingdomId != worldLocation.Point.Z)
			{
				if (worldLocation.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId)
				{
					if (currentCity.Castle.Level > 5)
					{
						if (CoreBase.Game.User.Alliance != null)
						{
							AddWorldKingdomsBattleBlockTitle(Language.KingdomsWar.RelocateForDurationOfCompetition);
							AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(new object[]
							{
								Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomTeleport
							})));
						}
						else
						{
							AddWorldKingdomsBattleBlockTitle(Language.KingdomsWar.RelocateForDurationOfCompetition);
							AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleAllianceBlock>(new object[]
							{
								Language.KingdomsWar.RelocateCannotWithHelpOfItemAvailableForClanMembers,
								TeleportCategory.Default
							})));
						}
						if (DataHelper.GetKingdomRemainingSecondsToElderTeleport(worldLocation.Point.Z) <= 0.0)
						{
							AddElderTeleportBeforeKingdomBlockSpacing();
							AddWorldKingdomsBattleBlockTitle(Language.TeleportToOldKingdoms_Dialog.MoveCitiesAndChangeKingdom);
							AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityElderTeleportBlock>(new object[0])));
						}
					}
					else
					{
						if (CoreBase.Game.User.Alliance != null)
						{
							AddWorldKingdomsBattleBlockTitle(Language.KingdomsWar.RelocateForDurationOfCompetition);
							AddWorldKingdomsBattleBlock(!HasNewbieTeleport, Braredex.Vikings.Server.API.Dictionary.ItemType.KingdomTeleport);
							AddNewbieTeleportBlock();
						}
						else
						{
							// Without an alliance, the newbie teleport comes first, passed as a
							// non-bottom block, and the alliance-only notice follows it.
							AddNewbieTeleportBlock(false);
							AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleAllianceBlock>(new object[]
							{
								Language.KingdomsWar.RelocateCannotWithHelpOfItemAvailableForClanMembers,
								TeleportCategory.Default
							})));
						}
					}
				}
				else
				{
					if (currentCity.Castle.Level > 5)
					{
						AddElderTeleportBeforeBlockSpacing();
						AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityElderTeleportBlock>(new object[0])));
					}
					else
					{
						AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldKingdomsBattleBlock>(new object[]
						{
							Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport
						})));
					}
				}
			}
			else
			{
				AddMovesBlock();
				AddAllianceCityBuildBlock();
			}
		}
		AddBigComboSpacing();
		AddBattleCompetitionTimerIfEnemyKingdom(worldLocation, currentCity);
	}
	/// <summary>
	/// The kingdom-battle timer appears for cells in the enemy kingdom, in the phantom's kingdom,
	/// or, without a phantom, in the city's own kingdom.
	/// </summary>
	private void AddBattleCompetitionTimerIfEnemyKingdom(Data.WorldLocationData location, CityData currentCity)
	{
		if (location.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId || (currentCity.CityPhantom != null && location.Point.Z == currentCity.CityPhantom.Point.Z) || (currentCity.CityPhantom == null && location.Point.Z == currentCity.Point.Z))
		{
			AddBattleCompetitionTimeEllapsedControl();
		}
	}

	/// <summary>
	/// flag is a cell in the home kingdom, and flag2 is a castle below level 6. Home cells get the
	/// TeleportPrize block. Low castles add the NewbieTeleport block for foreign cells, or for home
	/// cells when the item is owned, with combo spacing between. Castle 6 and above gets the elder
	/// block only for foreign cells. Example: castle 4, home cell, no item shows only the prize
	/// block.
	/// </summary>
	protected virtual void AddMovesBlock()
	{
		bool flag = Data.WorldLocation.Point.Z == CoreBase.Game.User.CurrentCity.KingdomId;
		bool flag2 = CoreBase.Game.User.CurrentCity.Castle.Level < 6;
		if (flag)
		{
			AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityEmptyDescriptionBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.TeleportPrize })));
		}
		if (flag2)
		{
			if (!flag || HasNewbieTeleport)
			{
				if (flag)
				{
					AddComboSpacing();
				}
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityEmptyDescriptionBlock>(new object[] { Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport })));
			}
		}
		else
		{
			if (!flag2 && !flag)
			{
				AddElderTeleportBeforeBlockSpacing();
				AddCompactControl(_bg.AddChild(IoCSetup.Resolve<WorldCityElderTeleportBlock>(new object[0])));
			}
		}
	}

	/// <summary>
	/// Adds nothing without a newbie teleport item. The title is shown when ShowTextBlock is false,
	/// or when a castle below level 6 in an alliance views a foreign enemy kingdom of either
	/// competition.
	/// </summary>
	private void AddNewbieTeleportBlock(bool isBottomBlock = true)
	{
		bool hasNewbieTeleport = HasNewbieTeleport;
		if (hasNewbieTeleport)
		{
			AddBigComboSpacing();
			bool flag = false;
			if (CoreBase.Game.User.CurrentCity.KingdomId != Data.WorldLocation.Point.Z)
			{
				if (Data.WorldLocation.Point.Z == CoreBase.Game.CompetitionsManager.EnemyKingdomId || Data.WorldLocation.Point.Z == AllianceBattleHelper.GetSuitable().EnemyKingdomId)
				{
					if (CoreBase.Game.User.CurrentCity.Castle.Level < 6 && CoreBase.Game.User.Alliance != null)
					{
						flag = true;
					}
				}
			}
			if (!ShowTextBlock || flag)
			{
				AddWorldKingdomsBattleBlockTitle(Language.KingdomsWar.RelocateToChangeKingdom);
			}
			AddWorldKingdomsBattleBlock(isBottomBlock, Braredex.Vikings.Server.API.Dictionary.ItemType.NewbieTeleport);
		}
	}

	/// <summary>
	/// The competition source is chosen first: the kingdom competition when active or in preview,
	/// otherwise the alliance battle. With either running, the competition text is tried; without
	/// one, a low castle without the item looking at a foreign kingdom gets the refusal. When
	/// nothing is chosen, the wonder and low-castle rules below apply, ending in the generic
	/// not-captured text. canMove is false from the blocked branch and true from the allowed one.
	/// </summary>
	private DynamicControl CreateLocationTextBlock(bool canMove)
	{
		Point point = Data.WorldLocationPoint;
		bool hasNewbieTeleport = HasNewbieTeleport;
		bool flag = false;
		bool flag2 = false;
		int enemyKingdomId = 0;
		DynamicControl control = null;
		flag = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive();
		flag2 = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsPreview();
		bool flag3;
		if (flag || flag2)
		{
			enemyKingdomId = CoreBase.Game.CompetitionsManager.EnemyKingdomId;
		}
		else
		{
			flag = AllianceBattleHelper.GetSuitable().IsActive();
			flag2 = AllianceBattleHelper.GetSuitable().IsPreview();
			flag3 = (flag || flag2);
			if (flag3)
			{
				enemyKingdomId = AllianceBattleHelper.GetSuitable().EnemyKingdomId;
			}
		}
		flag3 = (flag || flag2);
		if (flag3)
		{
			control = TryCreateCompetitionLocationTextBlock(hasNewbieTeleport, point, enemyKingdomId, flag2);
		}
		else
		{
			// Outside competitions: castle below 6, no newbie item and a foreign cell mean the
			// city cannot be relocated there.
			if (!hasNewbieTeleport && CoreBase.Game.User.CurrentCity.Castle.Level < 6 && point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
			{
				control = IoCSetup.Resolve<WorldLocationTextBlock>(new object[]
				{
					Language.Message.YouCannotRelocateTown
				});
			}
		}
		bool flag5 = control != null;
		DynamicControl result;
		if (flag5)
		{
			result = control;
		}
		else
		{
			if (IsWonderLocation(point))
			{
				result = new WonderLocationTextBlock();
			}
			else
			{
				if (CoreBase.Game.User.CurrentCity.Castle.Level < 6)
				{
					if (!(CoreBase.Game.User.CurrentCity.CityPhantom != null))
					{
						// Without a phantom, a low castle with the item on a movable home cell is
						// told to pick the item, and one without the item on a foreign cell gets
						// the refusal.
						if (hasNewbieTeleport && Data.WorldLocation.Point.Z == CoreBase.Game.User.CurrentCity.KingdomId && canMove)
						{
							result = IoCSetup.Resolve<WorldLocationTextBlock>(new object[]
							{
								Language.KingdomsWar.NotOccupiedCanMoveTownSelectItem
							});
							return result;
						}
						if (!hasNewbieTeleport && Data.WorldLocation.Point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
						{
							result = IoCSetup.Resolve<WorldLocationTextBlock>(new object[]
							{
								Language.Message.YouCannotRelocateTown
							});
							return result;
						}
					}
				}
				result = IoCSetup.Resolve<WorldLocationTextBlock>(new object[]
				{
					Language.Locations_Dialog.LocationIsNotCapturedTransferringCityPossible
				});
			}
		}
		return result;
	}

	/// <summary>
	/// Returns null when no text applies, and the caller then falls back to its own rules. Example:
	/// castle 3, no item, cell in the enemy kingdom, not a wonder, competition active gives the
	/// select-option text; the same case during preview gives the refusal.
	/// </summary>
	private DynamicControl TryCreateCompetitionLocationTextBlock(bool hasNewbieTeleport, Point point, int enemyKingdomId, bool isPreview)
	{
		string text = null;
		if (hasNewbieTeleport)
		{
			bool flag = point.Z != CoreBase.Game.User.CurrentCity.KingdomId && point.Z == enemyKingdomId;
			flag = (flag && CoreBase.Game.User.CurrentCity.Castle.Level < 6 && CoreBase.Game.User.Alliance != null && !IsWonderLocation(point));
			if (flag)
			{
				// This appends spacing to _bg directly, before the caller adds the text block that
				// this method returns.
				AddBigComboSpacing();
				if (!isPreview)
				{
					text = Language.KingdomsWar.NotOccupiedCanMoveTownSelectItem;
				}
				else
				{
					text = Language.KingdomsWar.LocationNotOccupiedSelectOneOptions;
				}
			}
		}
		else
		{
			if (CoreBase.Game.User.CurrentCity.Castle.Level < 6 && point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
			{
				if (point.Z != enemyKingdomId || isPreview)
				{
					text = Language.Message.YouCannotRelocateTown;
				}
				else
				{
					if (!IsWonderLocation(point))
					{
						text = Language.KingdomsWar.LocationNotOccupiedSelectOneOptions;
					}
				}
			}
		}
		bool flag7 = string.IsNullOrEmpty(text);
		DynamicControl result;
		if (flag7)
		{
			result = null;
		}
		else
		{
			result = IoCSetup.Resolve<WorldLocationTextBlock>(new object[]
			{
				text
			});
		}
		return result;
	}

	/// <summary>
	/// True once the dialog is closing: its hide animation and cleanup run, so it is not rebuilt.
	/// </summary>
	private bool IsClearingAnimation
	{
		get { return IsCleaning; }
	}

	/// <summary>
	/// Reads the skin of the cell's kingdom and checks the cell type at X,Y. It is true only when a
	/// skin exists and the value is 2; a missing skin gives false.
	/// </summary>
	private bool IsWonderLocation(Point point)
	{
		KingdomHelper.KingdomInfo kingdomInfo = CoreBase.Game.KingdomManager.KingdomsById[point.Z].GetSkin();
		return kingdomInfo != null && kingdomInfo.cellType[point.X, point.Y] == 2;
	}

	/// <summary>
	/// Shared rebuild for monster, alliance, research and march triggers. It also removes the
	/// monster listeners, since Initialize re-adds them for monster cells; the throne listeners are
	/// left as they are.
	/// </summary>
	private void UpdateMonstrLocation()
	{
		bool isClearingAnimation = IsClearingAnimation;
		if (!isClearingAnimation)
		{
			LockUpdate(true);
			CleanChilds();
			CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
			if (Data != null)
			{
				Data.WorldLocationChanged -= WorldLocationChangedHandler;
			}
			CoreBase.Server.Kingdom.WorldLocationsUpdateEvent -= WorldLocationUpdateHandler;
			RemoveMonsterListeners();
			CreateControls();
			LockUpdate(false);
		}
	}

	/// <summary>
	/// Provider events are hooked only when a provider exists; fantom, research and alliance
	/// changes are hooked in every case and all lead to UpdateMonstrLocation.
	/// </summary>
	private void AddMonsterListeners()
	{
		if (humanProvider != null)
		{
			humanProvider.XpChanged += UpdateMonstrLocation;
			humanProvider.StateChanged += UpdateMonstrLocation;
		}
		CoreBase.Game.HeroManager.FantomChanged += UpdateMonstrLocation;
		CoreBase.Game.ResearchManager.Changed += ResearchChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	private void RemoveMonsterListeners()
	{
		if (humanProvider != null)
		{
			humanProvider.XpChanged -= UpdateMonstrLocation;
			humanProvider.StateChanged -= UpdateMonstrLocation;
		}
		CoreBase.Game.HeroManager.FantomChanged -= UpdateMonstrLocation;
		CoreBase.Game.ResearchManager.Changed -= ResearchChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
	}

	/// <summary>
	/// One-shot: it detaches itself before rebuilding, and the new layout attaches it again if its
	/// path needs it.
	/// </summary>
	private void AllianceChangedHandler(UpdateTypes v)
	{
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		UpdateMonstrLocation();
	}

	/// <summary>
	/// The previous and next values are not read; the rebuild uses whatever Data holds now. The
	/// dignity handler is dropped for user locations, as Clean does.
	/// </summary>
	private void WorldLocationChangedHandler(Data.WorldLocationData prev, Data.WorldLocationData next)
	{
		LockUpdate(true);
		if (Data != null && Data.WorldLocation != null && Data.WorldLocation.Data != null && Data.WorldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.User)
		{
			CoreBase.Server.Alliance.AddAllDignities -= DignityAddHandler;
		}
		CleanChilds();
		CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
		CoreBase.Server.Kingdom.WorldLocationsUpdateEvent -= WorldLocationUpdateHandler;
		if (Data != null)
		{
			Data.WorldLocationChanged -= WorldLocationChangedHandler;
		}
		RemoveMonsterListeners();
		CreateControls();
		LockUpdate(false);
	}

	private void ResearchChangedHandler(UpdateTypes v1, List<Braredex.Vikings.Server.API.Dictionary.ResearchType> v2)
	{
		UpdateMonstrLocation();
	}

	/// <summary>
	/// Update refreshes the existing controls first. Monster cells also rebuild, because their
	/// layout depends on IsCurrentAttackLocation, which a march change can alter.
	/// </summary>
	private void MarchChangedHandler(UpdateTypes v1, int v2, List<string> v3)
	{
		Update();
		if (!DataHelper.IsEmptyLocation(Data.WorldLocation) && Data.WorldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Monster)
		{
			UpdateMonstrLocation();
		}
	}

	/// <summary>
	/// One-shot: it detaches itself, then takes the first entry for this location's user with time
	/// remaining. It stores that entry's id under "dignityId" in Data and refreshes the info and
	/// button blocks. With no match, nothing is stored.
	/// </summary>
	private void DignityAddHandler(Data.DignityInfoEventData v)
	{
		CoreBase.Server.Alliance.AddAllDignities -= DignityAddHandler;
		foreach (Data.DignityInfoData dignity in v.List)
		{
			if (!(dignity.User == null || Data.WorldLocation.Data.User.Id != dignity.User.Id || dignity.DignityLeftSeconds <= 0))
			{
				Data.Set("dignityId", dignity.DignityId);
				if (_worldUserInfoBlock != null)
				{
					_worldUserInfoBlock.Update();
				}
				if (_buttons != null)
				{
					_buttons.Update();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Set by InitMonsterLocationBlock; the monster listeners subscribe to its XP and state events.
	/// </summary>
	protected HumanDataProvider humanProvider;

	/// <summary>
	/// Assigned only for resource locations not owned by the user.
	/// </summary>
	protected WorldEnemyUserButtonBlock _worldUserButtonBlock;

	/// <summary>
	/// Assigned by the resource, city and own-location builders; read by UpdateControls, the newbie
	/// logic, Clean and DignityAddHandler.
	/// </summary>
	protected WorldUserInfoBlock _worldUserInfoBlock;

	protected VBorderSpacingControl _worldUserInfoBlockSpacing;

	protected WorldAllianceCityInfoBlock _worldAllianceCityInfoBlock;

	protected DynamicControl _worldAllianceCityInfoBlockSpacing;

	protected WorldLocationMarchBlock _worldLocationMarchBlock;

	protected VBorderSpacingControl _worldLocationMarchBlockSpacing;

	/// <summary>
	/// The button block of the city, alliance-city and own-location layouts, refreshed on update
	/// and when a dignity arrives.
	/// </summary>
	private DynamicControl _buttons;

	/// <summary>
	/// Background that every Add* helper appends into; InitializeContainer assigns it, so it must
	/// run before any of them.
	/// </summary>
	protected DynamicControl _bg;

	private bool _isEmptyLocation;

	/// <summary>
	/// Set for low-level target cities in InitCityLocationBlock; Clean reads it to reset the info
	/// block.
	/// </summary>
	private bool _isNewbieWarning;

	/// <summary>
	/// Created only for monster resource locations; Initialize updates its events and Clean
	/// releases it.
	/// </summary>
	protected HintControl _hint;
}
