/*
 * Shows the conditions for founding an alliance city at a map point and lets the player start
 * construction once they hold. CreateControls builds the dialog: a caption over a world
 * background, a power row, one row per item or resource price, the location condition blocks, and
 * a footer whose button calls Build. LocationHelper.FindBuildPoint sets the location flags. The
 * power, item and resource rows refresh from the player's statistics whenever city resources,
 * items or the alliance change. CheckRestrictions folds all of these into _canBuild, which Build
 * reads to choose between a confirmation dialog and an alert.
 */
using Assets.Core.Scripts.Helpers;
using Assets.Core.Scripts.Helpers.AllianceCity;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;

public class AllianceCityBuildConditionsDialog : CompactDialog
{
	/// <summary>
	/// Background that every later row, spacing and block is added to. InitializeContainer sets it,
	/// so that method must run before anything uses _bg.
	/// </summary>
	protected DynamicControl _bg;
	/// <summary>
	/// Result of CheckRestrictions. Build opens the confirmation only when it is true.
	/// </summary>
	private bool _canBuild;
	/// <summary>
	/// Point found by LocationHelper.FindBuildPoint and sent to the server when the player
	/// confirms.
	/// </summary>
	protected Point _buildPoint;
	/// <summary>
	/// The three location flags are filled together by FindBuildPoint and read by CreateConditions
	/// and CheckRestrictions.
	/// </summary>
	protected bool _notInForest;
	protected bool _hasFreeSpace;
	protected bool _noOtherAllianceCities;
	/// <summary>
	/// Resource rows keyed through the enum comparer. If two prices share a resource type, the
	/// later control replaces the earlier one here, so only the later one is refreshed and checked.
	/// </summary>
	private readonly Dictionary<ResourceType, AllianceCityConditionControl> _resourceControls = new Dictionary<ResourceType, AllianceCityConditionControl>(EnumComparer.ResourceType);
	/// <summary>
	/// Item rows keyed by item id, with the same replace-on-duplicate rule as the resource rows.
	/// </summary>
	private readonly Dictionary<int, AllianceCityConditionControl> _itemControls = new Dictionary<int, AllianceCityConditionControl>();
	/// <summary>
	/// Alliance power row. UpdateValues refreshes its value, but the power test in
	/// CheckRestrictions compares the alliance's power with MinPower directly.
	/// </summary>
	private AllianceCityShortConditionControl _powerControl;
	public AllianceCityBuildConditionsDialog(string prefabName = "EmptyDialogWithShading")
		: base(prefabName)
	{
	}

	/// <summary>
	/// Creates the closable caption and a 570-wide spacing container holding the background, and
	/// stores that background in _bg. Overrides must also set _bg because the rest of
	/// CreateControls adds to it.
	/// </summary>
	protected virtual SpacingControl InitializeContainer()
	{
		DialogCaptionControl container = new DialogCaptionControl(null, null, 570)
		{
			Text = Language.ClanCity.BuildClanCity,
			CloseButtonVisible = true
		};
		AddCompactControl(container);
		SpacingControl spacing = new SpacingControl(570, 0);
		AddChild(spacing);
		AddCompactControl(spacing.AddChild(container));
		_bg = spacing.AddChild(new WorldBackgroundControl());
		return spacing;
	}

	/// <summary>
	/// Pushes current counts from SelfStatistics into every item and resource row and the alliance
	/// power into the power row. It then recomputes _canBuild so it matches the refreshed IsDone
	/// states. All three change handlers call it.
	/// </summary>
	private void UpdateValues()
	{
		foreach (ResourceType key in _resourceControls.Keys)
		{
			AllianceCityConditionControl allianceCityConditionControl = _resourceControls[key];
			allianceCityConditionControl.SetValue(ConditionsHelper.GetResourceCount(key, SelfStatistics.Instance));
		}
		foreach (int key2 in _itemControls.Keys)
		{
			AllianceCityConditionControl allianceCityConditionControl2 = _itemControls[key2];
			allianceCityConditionControl2.SetValue(ConditionsHelper.GetItemCount(key2, SelfStatistics.Instance));
		}
		// Guard for calls made before CreateControls has created the power row.
		if (_powerControl != null)
		{
			_powerControl.SetValue((long)CoreBase.Game.User.Alliance.Power);
		}
		CheckRestrictions();
	}

	/// <summary>
	/// Any false location flag makes _canBuild false and returns at once. Otherwise power must
	/// reach MinPower and every item and resource row must report IsDone, and each loop runs only
	/// while flag is still true. Example: power 900 against MinPower 1000 leaves flag false, skips
	/// both loops and yields false. With no price rows, the loops add nothing and power alone
	/// decides.
	/// </summary>
	private void CheckRestrictions()
	{
		_canBuild = _notInForest && _hasFreeSpace && _noOtherAllianceCities;
		if (!_canBuild)
		{
			return;
		}
		bool flag = CoreBase.Game.User.Alliance.Power >= CoreBase.Game.Dictionary.AllianceCity.MinPower;
		if (flag)
		{
			foreach (KeyValuePair<int, AllianceCityConditionControl> itemControl in _itemControls)
			{
				flag &= itemControl.Value.IsDone;
			}
		}
		if (flag)
		{
			foreach (KeyValuePair<ResourceType, AllianceCityConditionControl> resourceControl in _resourceControls)
			{
				flag &= resourceControl.Value.IsDone;
			}
		}
		_canBuild &= flag;
	}

	protected virtual void AddBottomSpacing(int height = 12)
	{
		AddCompactControl(_bg.AddChild(new VBottomBorderSpacingControl(height)));
	}

	protected virtual void AddConditionsSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBottomBorderSpacingControl(12)));
	}

	protected virtual void AddTopSpacing()
	{
		AddCompactControl(_bg.AddChild(new VBorderSpacingControl(11)));
	}

	/// <summary>
	/// Adds four condition blocks, 4 pixels apart: palace level from
	/// DataHelper.CanBuildAllianceCity, then the three location flags. The flags are read now, so
	/// this must run after FindBuildPoint has filled them.
	/// </summary>
	protected virtual void CreateConditions()
	{
		AddConditionsSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<AllianceCityAdditionalConditionBlock>(Language.ClanCity.YourPalaceMustLevelSixHigher, DataHelper.CanBuildAllianceCity())));
		AddBottomSpacing(4);
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<AllianceCityAdditionalConditionBlock>(Language.ClanCity.BuildReason_p1, _notInForest)));
		AddBottomSpacing(4);
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<AllianceCityAdditionalConditionBlock>(Language.ClanCity.BuildReason_p2, _hasFreeSpace)));
		AddBottomSpacing(4);
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<AllianceCityAdditionalConditionBlock>(Language.ClanCity.BuildReason_p3, _noOtherAllianceCities)));
	}

	/// <summary>
	/// Order matters here. The container comes first so _bg exists, then the power row, the price
	/// rows, the location search, the condition blocks, the footer, and the first
	/// CheckRestrictions. Change events are subscribed last and removed in Clean.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		InitializeContainer();
		AddTopSpacing();
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<AllianceCityBuildingHeadingBlock>()));
		AddConditionsSpacing();
		DictionaryInfo.AllianceCity allianceCity = CoreBase.Game.Dictionary.AllianceCity;
		_powerControl = IoCSetup.Resolve<AllianceCityShortConditionControl>(ResourcesHelper.GetClanPowerIcon(), Language.ClanCity.ClanPower, (long)CoreBase.Game.User.Alliance.Power, allianceCity.MinPower);
		AddCompactControl(_bg.AddChild(_powerControl));
		// The power row's background grows once here and once per price entry, so it spans the
		// rows added below it.
		_powerControl.AddBackgroundHeight();
		// Flags start true, and FindBuildPoint then overwrites all three through its out
		// parameters.
		_notInForest = (_hasFreeSpace = (_noOtherAllianceCities = true));
		List<DictionaryInfo.PriceBase> sortedAllianceCityObtainVirtualPrices = ConditionsHelper.GetSortedAllianceCityObtainVirtualPrices();
		for (int i = 0; i < sortedAllianceCityObtainVirtualPrices.Count; i++)
		{
			DictionaryInfo.PriceBase priceBase = sortedAllianceCityObtainVirtualPrices[i];
			// Only item and resource prices get a row; other price types add nothing but still
			// grow the background.
			switch (priceBase.Type)
			{
			case PriceType.Item:
			{
				DictionaryInfo.ItemPrice itemPrice = (DictionaryInfo.ItemPrice)priceBase;
				AllianceCityShortConditionControl control = ConditionsHelper.CreateItemConditonControl<AllianceCityShortConditionControl>(itemPrice, SelfStatistics.Instance);
				_itemControls[itemPrice.ItemId] = control;
				AddCompactControl(_bg.AddChild(control));
				break;
			}
			case PriceType.Resource:
			{
				DictionaryInfo.ResourcePrice resourcePrice = (DictionaryInfo.ResourcePrice)priceBase;
				AllianceCityShortConditionControl control2 = ConditionsHelper.CreateResourceConditonControl<AllianceCityShortConditionControl>(resourcePrice, SelfStatistics.Instance);
				_resourceControls[resourcePrice.ResourceType] = control2;
				AddCompactControl(_bg.AddChild(control2));
				break;
			}
			}
			_powerControl.AddBackgroundHeight();
		}
		// Looks for a buildable point around the dialog's world location and reports which
		// location conditions hold there.
		Point buildPoint = LocationHelper.FindBuildPoint(base.Data.WorldLocationPoint, out _hasFreeSpace, out _notInForest, out _noOtherAllianceCities);
		CreateConditions();
		// The footer shows the build time from the dictionary and calls Build when pressed.
		AddCompactControl(_bg.AddChild(IoCSetup.Resolve<AllianceCityBuildingFooterBlock>(allianceCity.Obtains.Virtual.Time, new Action(Build))));
		AddBottomSpacing();
		CheckRestrictions();
		_buildPoint = buildPoint;
		CoreBase.Game.CityManager.ResourcesChanged += ResourcesChangedHandler;
		CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	private void AllianceChangedHandler(UpdateTypes v)
	{
		UpdateValues();
	}

	private void ItemsChangedHandler(UpdateTypes v1, List<int> v2)
	{
		UpdateValues();
	}

	private void ResourcesChangedHandler()
	{
		UpdateValues();
	}

	/// <summary>
	/// Reads the cached _canBuild without rechecking, so it relies on UpdateValues having run after
	/// each change.
	/// </summary>
	private void Build()
	{
		if (_canBuild)
		{
			ShowCanBuildDialog();
		}
		else
		{
			PanelManager.OpenAlertWithoutYesButton(Language.Message.Attention, Language.Message.YouCantBuildClanCityNoConditions, PanelManager.Back, Language.Common.Close);
		}
	}

	/// <summary>
	/// On confirmation, sends the build request for _buildPoint and closes both the panel stored
	/// under "parentPanel" and this dialog's parent panel. It is virtual so subclasses can show a
	/// different confirmation.
	/// </summary>
	protected virtual void ShowCanBuildDialog()
	{
		string message = Language.Message.YouCanCancelOrRelocateClanCity;
		string question = Language.ClanStatute.AreYouSureWantConstructStrongholdSelectedPlace;
		EmptyHandler leftButtonHandler = delegate
		{
			CoreBase.Server.AllianceCity.BuildAllianceCity(_buildPoint);
			PanelManager.Close(this.Data.Get<DynamicPanel>("parentPanel"));
			PanelManager.Close(ParentPanel);
		};
		string buildText = Language.ClanCity.Build;
		DoubleTextedAlertDialog.Show(message, question, leftButtonHandler, "click_base", buildText, Language.Common.Cancel);
	}

	/// <summary>
	/// Detaches the Cleaned handler from a stored parent control if there is one, then unsubscribes
	/// the three change handlers so the managers stop calling into a cleaned dialog.
	/// </summary>
	public override void Clean()
	{
		DynamicControl dynamicControl = this.Data.Get<DynamicControl>("parentControl");
		if (dynamicControl != null)
		{
			dynamicControl.Cleaned -= ParentControlCleanedHandler;
		}
		base.Clean();
		CoreBase.Game.CityManager.ResourcesChanged -= ResourcesChangedHandler;
		CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
	}

	/// <summary>
	/// Steps back when the parent control is cleaned, so this dialog does not outlive it.
	/// </summary>
	private void ParentControlCleanedHandler()
	{
		PanelManager.Back();
	}
}
