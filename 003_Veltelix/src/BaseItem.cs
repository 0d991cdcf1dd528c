/*
 * Drives one item tile in the item lists: it shows an item's name, description, icon and owned
 * count, and turns single or bulk use requests into UseClick events or server calls. SetItem
 * stores the item, subscribes to ItemManager.ItemsChanged and refreshes the bound Property values
 * through UpdateData and UpdateUserData. Use first goes through the optional ActionValidator, then
 * through a chain of special-case checks that may open a confirmation dialog and stop the use. A
 * long press fills a slider through a coroutine hosted on PanelManager.Instance, and MassiveUse
 * opens a bulk-apply panel whose callback fires UseClick or calls the server itself. Pooled and
 * Clean detach handlers so a reused tile keeps nothing from its previous item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;
using EZData;
using Debug = UnityEngine.Debug;

using Braredex.Vikings.Server.API.Dictionary;

public class BaseItem : DynamicControl
{
	#region Fields

	/// <summary>
	/// Guards against adding ItemsChangedHandler twice when SetItem is called repeatedly with
	/// non-null items.
	/// </summary>
	private bool _subscribed;
	/// <summary>
	/// Resolved lazily in RectChanged; it stays null until IoCSetup can resolve it.
	/// </summary>
	protected IBaseItemHelper _helper;

	#endregion

	#region Constructors

	/// <summary>
	/// New tiles load their icon automatically unless AutoLoadImage is switched off before
	/// UpdateData runs.
	/// </summary>
	public BaseItem(string prefabName = "GameItem")
		: base(prefabName)
	{
		AutoLoadImage = true;
	}

	#endregion

	#region Properties

	public DictionaryInfo.Item Item { get; private set; }
	public IItemActionValidator ActionValidator { get; set; }

	#endregion

	#region Properties

	public event ParameterHandler<UseItemData> UseClick;
	public event ParameterHandler<bool> ToggleFavorites;

	/// <summary>
	/// Values meant for the State property; nothing in this class reads State itself.
	/// </summary>
	public const int SHOP_STATE = 1;
	public const int INVENTORY_STATE = 2;
	public const int RESOURCE_STATE = 3;
	public const int ALLIANCE_MARKET_STATE = 4;
	public const int ALLIANCE_SPEEDUP_STATE = 5;

	public bool AutoLoadImage { get; set; }

	private readonly Property<string> _privateItemCountTitileProperty = new Property<string>();
	public Property<string> ItemCountTitileProperty { get { return _privateItemCountTitileProperty; } }
	public string ItemCountTitile { get { return ItemCountTitileProperty.GetValue(); } set { ItemCountTitileProperty.SetValue(value); } }
	private readonly Property<long> _privateCountProperty = new Property<long>();
	public Property<long> CountProperty { get { return _privateCountProperty; } }
	public long Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }
	private readonly Property<string> _privateCountValueProperty = new Property<string>();
	public Property<string> CountValueProperty { get { return _privateCountValueProperty; } }
	public string CountValue { get { return CountValueProperty.GetValue(); } set { CountValueProperty.SetValue(value); } }
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }
	private readonly Property<string> _privateUseFromStoreProperty = new Property<string>();
	public Property<string> UseFromStoreProperty { get { return _privateUseFromStoreProperty; } }
	public string UseFromStore { get { return UseFromStoreProperty.GetValue(); } set { UseFromStoreProperty.SetValue(value); } }
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }
	private readonly Property<int> _privateStateProperty = new Property<int>();
	public Property<int> StateProperty { get { return _privateStateProperty; } }
	public int State { get { return StateProperty.GetValue(); } set { StateProperty.SetValue(value); } }
	private readonly Property<bool> _privateSuitableMarkVisibleProperty = new Property<bool>();
	public Property<bool> SuitableMarkVisibleProperty { get { return _privateSuitableMarkVisibleProperty; } }
	public bool SuitableMarkVisible { get { return SuitableMarkVisibleProperty.GetValue(); } set { SuitableMarkVisibleProperty.SetValue(value); } }
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
	public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }
	private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
	public Property<bool> SelectedProperty { get { return _privateSelectedProperty; } }
	public bool Selected { get { return SelectedProperty.GetValue(); } set { SelectedProperty.SetValue(value); } }
	private readonly Property<bool> _privateCountNumberVisibleProperty = new Property<bool>();
	public Property<bool> CountNumberVisibleProperty { get { return _privateCountNumberVisibleProperty; } }
	public bool CountNumberVisible { get { return CountNumberVisibleProperty.GetValue(); } set { CountNumberVisibleProperty.SetValue(value); } }
	/// <summary>
	/// Starts with a HintTargetContext built from false and has no public setter, so callers change
	/// the context object or go through the Property.
	/// </summary>
	private readonly Property<HintTargetContext> _privateCompetitionBonusProperty = new Property<HintTargetContext>(new HintTargetContext (false));
	public Property<HintTargetContext> CompetitionBonusProperty { get { return _privateCompetitionBonusProperty; } }
	public HintTargetContext CompetitionBonus { get { return CompetitionBonusProperty.GetValue(); } }
	private readonly Property<string> _privateCompetitionBonusValueProperty = new Property<string>();
	public Property<string> CompetitionBonusValueProperty { get { return _privateCompetitionBonusValueProperty; } }
	public string CompetitionBonusValue { get { return CompetitionBonusValueProperty.GetValue(); } set { CompetitionBonusValueProperty.SetValue(value); } }

	private readonly Property<Vector3> _privateBuyButtonPositionProperty = new Property<Vector3>();
	public Property<Vector3> BuyButtonPositionProperty { get { return _privateBuyButtonPositionProperty; } }
	public Vector3 BuyButtonPosition { get { return BuyButtonPositionProperty.GetValue(); } set { BuyButtonPositionProperty.SetValue(value); } }
	private readonly Property<Vector3> _privatePricePositionProperty = new Property<Vector3>();
	public Property<Vector3> PricePositionProperty { get { return _privatePricePositionProperty; } }
	public Vector3 PricePosition { get { return PricePositionProperty.GetValue(); } set { PricePositionProperty.SetValue(value); } }

	private readonly Property<bool> _privateMassiveActionAvailableProperty = new Property<bool>();
	public Property<bool> MassiveActionAvailableProperty { get { return _privateMassiveActionAvailableProperty; } }
	public bool MassiveActionAvailable { get { return MassiveActionAvailableProperty.GetValue(); } set { MassiveActionAvailableProperty.SetValue(value); } }

	private readonly Property<bool> _privateCanAddInFavoritesProperty = new Property<bool>();

	public Property<bool> CanAddInFavoritesProperty { get { return _privateCanAddInFavoritesProperty; } }

	public bool CanAddInFavorites { get { return CanAddInFavoritesProperty.GetValue(); } set { CanAddInFavoritesProperty.SetValue(value); } }

	private readonly Property<bool> _privateInFavoritesProperty = new Property<bool>();

	public Property<bool> InFavoritesProperty { get { return _privateInFavoritesProperty; } }

	public bool InFavorites { get { return InFavoritesProperty.GetValue(); } set { InFavoritesProperty.SetValue(value); } }

	#endregion

	#region Methods

	/// <summary>
	/// Without a validator the use goes straight to UseValided(true); with one, the validator
	/// decides, and may do so later, by calling back.
	/// </summary>
	public virtual void Use()
	{
		if (ActionValidator != null)
		{
			ActionValidator.ValidateUse(Item, UseValided);
		}
		else
		{
			UseValided(true);
		}
	}

	/// <summary>
	/// Runs the checks in a fixed order. Each Use* helper returns true once it has taken over the
	/// item, usually by opening a dialog, which ends the chain. Only an item that passes every
	/// check reaches FireUseClick(false). Moving a check changes which dialog wins when an item
	/// matches more than one case.
	/// </summary>
	protected virtual void UseValided(bool result)
	{
		if (!result)
		{
			return;
		}
		if (IsPanelCleaning)
		{
			return;
		}

		if (UseRefreshAllianceTasks())
		{
			return;
		}

		if (UseCitySkin())
		{
			return;
		}

		if (UseBoostItem())
		{
			return;
		}

		if (UseReturnToKingdomItem())
		{
			return;
		}

		if (!CheckPointsForSet())
		{
			return;
		}

		FireUseClick(false);
	}

	protected bool CheckPointsForSet()
	{
		var result = true;
		// For hero-set items, use is refused once the hero's set points reach RequeredPoints of
		// the HeroSets entry looked up with the collection's Count as the key.
		if (Item.Type == ItemType.HeroSet
			&& CoreBase.Game.User.CurrentCity.Hero.SetsPoints >= CoreBase.Game.Dictionary.HeroSets[CoreBase.Game.Dictionary.HeroSets.Count].RequeredPoints)
		{
			result = false;
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouAlreadyUnlockedMaximumSlots, PanelManager.Back, Language.Common.Close);
		}

		return result;
	}

	/// <summary>
	/// Returns false only for items of other types, so for return-to-kingdom items the chain always
	/// stops here, whether an alert or a confirmation is shown.
	/// </summary>
	private bool UseReturnToKingdomItem()
	{
		if (Item.Type != ItemType.ReturnToKingdom)
			return false;
		// A null CityPhantom means the city is in its home kingdom, so there is nothing to return
		// from.
		if (CoreBase.Game.User.CurrentCity.CityPhantom == null)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.YouCannotPerformActionWhileBeingInYourHomeKingdom, PanelManager.Back, Language.Common.Close);
			return true;
		}

		if (CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
		{
			var kingdomId = CoreBase.Game.User.CurrentCity.KingdomId;
			// In the throne kingdom only item id 418 is accepted and elsewhere only 212; any other
			// id gets the message chosen by the switch below.
			bool isThrone = kingdomId == DataHelper.ThroneKingdomId;
			var itemId = isThrone ? 418 : 212;

			if (itemId != Item.Id)
			{
				var msg = string.Empty;
				switch (itemId)
				{
					case 418: msg = Language.EmperorKingdom.YouCannotApplyThisItemWhileJotunheim; break;
					case 212: msg = Language.EmperorKingdom.YouCannotApplyThisItemWhileEnemyKingdom; break;
				}

				PanelManager.OpenAlertDialog(Language.Message.Attention,
				                             msg,
				                             PanelManager.Back,
				                             Language.Common.Close);

				return true;
			}
			
			PanelManager.OpenAlertDialog(Language.Message.Attention,
				Language.KingdomsWar.AreYouSureWantReturnYourTownBackYourHomeKingdom,
				() =>
				{
					SoundManager.Instance.PlaySoundByName("city_moved");
					PanelManager.CloseAll(true);
					// The dialogs are closed before the server call so the relocation plays out
					// with no panels open.
					CoreBase.Server.City.ReturnKingdomCityBattle(CoreBase.Game.User.CurrentCityId);
				},
				Language.Common.Yes,
				PanelManager.Back,
				Language.Common.Noo);
		}
		else
		{
			// When the city cannot move yet, the conditions dialog is shown and its callback runs
			// this method again to repeat every check.
			PanelManager.OpenCityRelocationConditionsDialog(new Point(), p => UseReturnToKingdomItem());
		}

		return true;
	}

	private bool UseRefreshAllianceTasks()
	{
		var refreshTasksItem = DataHelper.GetItemInfo(ItemType.AllianceTasksRefresh);
		// Only the alliance-task refresh item used by a player without an alliance is intercepted;
		// anything else falls through.
		if (Item.Id != refreshTasksItem.Id || CoreBase.Game.User.Alliance != null)
		{
			return false;
		}

		PanelManager.OpenAlertDialog(Language.Message.Attention,
		                             string.Format(Language.Message.PlayerNotInClanButUseClanItem, Language.Items.Name[Item.Id]),
		                             () =>
										{
											// After confirming, the use still goes ahead: the
											// dialog is closed first, then the normal use event
											// fires.
											PanelManager.Back();
											FireUseClick(false);
										},
									Language.Common.Yes,
									PanelManager.Back,
									Language.Common.Noo);

		return true;

	}

	private bool UseCitySkin()
	{
		// Applies only when a skin boost is already active; with no active skin, city-skin items
		// continue down the chain.
		if (Item.Type != ItemType.CitySkin || CoreBase.Game.User.CurrentCity.BoostSkin == null)
		{
			return false;
		}
		
		// Reusing the skin that is already active needs no warning, so the chain continues.
		if (CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id == Item.Value)
		{
			return false;
		}
		
		PanelManager.ShowHasAlreadyActivatedBoostDialog(Item, ()=>
		{
			if (UseClick == null)
			{
				return;
			}

			var result = new UseItemData(Item);
			// Invokes UseClick directly with a default UseItemData (no money, count 1) instead of
			// going through FireUseClick, so the handler's Result is not read.
			UseClick.Invoke(result);
		});
		SoundManager.Instance.PlaySoundByName("click_base");
		return true;
	}

	private bool UseBoostItem()
	{
		if (!DataHelper.HasToReActiveBoost(Item))
		{
			return false;
		}

		PanelManager.ShowActivateBoostDialog(Item, DataHelper.ItemTypeToBoostType(Item), () => FireUseClick(false));
		SoundManager.Instance.PlaySoundByName("click_base");
		return true;
	}

	public GameObject InnerContent
	{
		get
		{
			// Uses Unity's object truth test, so a destroyed Background object counts as missing
			// and is looked up again; nothing is searched while Instance is unset.
			if (!_innerContent && Instance)
			{
				_innerContent = FindGameObject("Background");
			}
			return _innerContent;
		}
	}
	private GameObject _innerContent;

	/// <summary>
	/// A null item unsubscribes and clears the tile; any item subscribes once. UpdateData runs in
	/// both cases, so the icon is always reset.
	/// </summary>
	public virtual void SetItem(DictionaryInfo.Item item)
	{
		Item = item;

		if (item != null)
		{
			if (!_subscribed)
			{
				CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
			}
			_subscribed = true;
		}
		else
		{
			if (_subscribed)
			{
				CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
			}
			_subscribed = false;
		}
		UpdateData();
	}

	public virtual void LoadImage()
	{
		if (Item == null)
			return;

		SetImage(ImageProperty, Item.IconURL);
	}

	/// <summary>
	/// Removes the handler without checking _subscribed and cancels any pending image wait keyed by
	/// this tile's hash code.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
		Helper.StopWait("ShopItem.LoadImage." + GetHashCode());
		ActionValidator = null;
	}

	protected override void CreateControls()
	{
		// The optional "customActionValidator" entry in the panel data replaces ActionValidator
		// before the base controls are built.
		if(Data.Contain("customActionValidator"))
		{
			ActionValidator = Data.Get<IItemActionValidator>("customActionValidator");
		}

		base.CreateControls();
		CountNumberVisible = true;
		UpdateData();
	}

	protected virtual void UpdateData()
	{
		// Cancels a wait still pending for a previous item and clears the icon before anything
		// else, so a reused tile never shows the old image; with a null item it stays blank.
		Helper.StopWait("ShopItem.LoadImage." + GetHashCode());
		SetImage(ImageProperty, null);

		if (Item == null)
		{
			return;
		}

		Title = Language.Items.Name[Item.Id];
		// In the editor only, a missing localized name is replaced by the dictionary name with a
		// "+" prefix so it is easy to spot.
		if (Application.isEditor && string.IsNullOrEmpty(Title))
		{
			Title = "+" + Item.Name;
		}


		ItemCountTitile = Language.Items_Store_Dialog.PlayerHas2;
		Description = Language.Items.Description_tech[Item.Id];

		UpdateUserData();

		if (AutoLoadImage)
		{
			LoadImage();
		}
		UpdateButtonsPosition();

		// Favourite state is read from the saved settings only for tiles that allow favourites;
		// otherwise InFavorites keeps its last value.
		if (CanAddInFavorites)
		{
			InFavorites = CoreBase.Game.Settings.FavoritesBoostItems.Contains(Item.Id);
		}
	}

	protected virtual void UpdateUserData()
	{
		if (Item == null)
		{
			return;
		}

		var userItem = DataHelper.GetUserItem(Item.Id);
		// An item the user does not own shows a count of 0, not an empty value.
		Count = userItem != null ? userItem.Count : 0;
		CountValue = Helper.FormatNumberWithSeparator(Count);
		UpdateButtonsPosition();
	}

	protected virtual void UpdateButtonsPosition()
	{
		// Fixed layout positions; subclasses override this to move the buy button and price.
		BuyButtonPosition = new Vector3(342, -71, 0);
		PricePosition = new Vector3(121, -74, 0);
	}

	protected virtual void ItemsChangedHandler(UpdateTypes type, List<int> list)
	{
		// Ignores change batches that do not list this item's id, so unrelated inventory updates
		// cost nothing.
		if (Item == null || !list.Contains(Item.Id))
		{
			return;
		}
		UpdateUserData();
	}

	protected override void RectChanged()
	{
		base.RectChanged();

		if (_helper == null)
		{
			_helper = IoCSetup.Resolve<IBaseItemHelper>();
		}

		if (_helper != null)
		{
			_helper.RectChange(this);
		}
	}

	/// <summary>
	/// Returns false when nobody listens; otherwise returns the Result the handler set on the
	/// shared UseItemData, which tells the caller whether the use was taken care of.
	/// </summary>
	protected bool FireUseClick(bool money, int count = 1)
	{
		if (UseClick == null)
		{
			return false;
		}

		var result = new UseItemData(Item, money, count);
		UseClick.Invoke(result);

		return result.Result;
	}

	/// <summary>
	/// Drops every UseClick subscriber and clears the item, so a pooled tile neither raises old
	/// events nor reacts to ItemsChanged.
	/// </summary>
	public override void Pooled()
	{
		base.Pooled();
		UseClick = null;
		SetItem(null);
	}

	#endregion

	#region internal classes

	public class UseItemData
	{
		public UseItemData(DictionaryInfo.Item item, bool money = false, int count = 1)
		{
			Item = item;
			Money = money;
			Count = count;
		}

		public DictionaryInfo.Item Item { get; private set; }
		public bool Money { get; private set; }
		public int Count { get; private set; }
		/// <summary>
		/// The only settable member: UseClick handlers set it to report back to FireUseClick.
		/// </summary>
		public bool Result { get; set; }
	}

	#endregion

	#region LongTap

	private readonly Property<float> _privateLongTapSliderValueProperty = new Property<float>();

	public Property<float> LongTapSliderValueProperty { get { return _privateLongTapSliderValueProperty; } }

	public float LongTapSliderValue
	{
		get
		{
			return LongTapSliderValueProperty.GetValue();
		}
		set
		{
			// Visibility is set before the value, so any value at or below 0 hides the slider and
			// any positive value shows it.
			LongTapSliderVisibility = value > 0;
			LongTapSliderValueProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateLongTapSliderVisibilityProperty = new Property<bool>();

	public Property<bool> LongTapSliderVisibilityProperty { get { return _privateLongTapSliderVisibilityProperty; } }

	public bool LongTapSliderVisibility
	{
		get { return LongTapSliderVisibilityProperty.GetValue(); }
		set { LongTapSliderVisibilityProperty.SetValue(value); }
	}

	private readonly Property<Vector3> _privateLongTapSliderPositionProperty = new Property<Vector3>();

	public Property<Vector3> LongTapSliderPositionProperty { get { return _privateLongTapSliderPositionProperty; } }

	public Vector3 LongTapSliderPosition
	{
		get { return LongTapSliderPositionProperty.GetValue(); }
		set { LongTapSliderPositionProperty.SetValue(value); }
	}

	public void MassiveLongTapBegin(object sender)
	{
		// The fill starts even when the sender is not a GameObject; only the slider position
		// update is skipped.
		StartLongTapCoroutine();

		var gameObject = sender as GameObject;
		if (gameObject == null)
		{
			return;
		}
		LongTapSliderPosition = gameObject.GetComponent<UIWidget>().transform.localPosition;
	}

	public void MassiveLongTapEnd(object sender)
	{
		StartLongTapClearingCoroutine();
	}

	private Coroutine _longTapProcessCoroutine;

	private Coroutine _longTapClearingProcessCoroutine;

	private void StartLongTapCoroutine()
	{
		LongTapSliderValue = 0;

		// Stopping both coroutines first means only one animation ever changes the slider at a
		// time.
		StopLongTapCoroutine();
		StopLongTapClearingCoroutine();
		_longTapProcessCoroutine = PanelManager.Instance.StartCoroutine(ProceedLongTapAnimation());
	}

	protected void StartLongTapClearingCoroutine(bool immediately = false)
	{
		StopLongTapCoroutine();
		StopLongTapClearingCoroutine();
		// An immediate clear uses 0.01 s instead of 0.25 s, so the slider empties in about one
		// frame.
		_longTapClearingProcessCoroutine = PanelManager.Instance.StartCoroutine(ProceedLongTapAnimation(false, immediately ? 0.01f : 0.25f));
	}

	private void StopLongTapClearingCoroutine()
	{
		if (_longTapClearingProcessCoroutine != null)
		{
			PanelManager.Instance.StopCoroutine(_longTapClearingProcessCoroutine);
			_longTapClearingProcessCoroutine = null;
		}
	}

	private void StopLongTapCoroutine()
	{
		if (_longTapProcessCoroutine != null)
		{
			PanelManager.Instance.StopCoroutine(_longTapProcessCoroutine);
			_longTapProcessCoroutine = null;
		}
	}

	/// <summary>
	/// Runs until stopped from outside or by its own limit checks. timeleft is never reset, so the
	/// step branch runs every frame. fps is the running average of timeScale/deltaTime over all
	/// frames so far, and each frame moves the slider by (1/fps)/time. Example: at a steady 60 fps
	/// with timeScale 1 and time 1.0, each step is about 0.0167, so the slider passes 1 after about
	/// 60 frames; with time 0.25 it falls by about 0.067 per frame and empties from 1 in about 15
	/// frames.
	/// </summary>
	private IEnumerator ProceedLongTapAnimation(bool increment = true, float time = 1.0f)
	{
		float accum = 0.0f;
		int frames = 0;

		float timeleft = 0;

		while (true)
		{
			timeleft -= Time.deltaTime;

			accum += Time.timeScale / Time.deltaTime;
			++frames;
			if (timeleft <= 0.0)
			{
				float fps = accum / frames;
				var frameTime = 1f/fps;

				var frameTimeRelation = frameTime / time;
				if (increment)
				{
					LongTapSliderValue += frameTimeRelation;
				}
				else
				{
					LongTapSliderValue -= frameTimeRelation;
				}
			}

			// Going past 1 stops only the fill coroutine and going below 0 stops only the clearing
			// one; the other one, if running, keeps going.
			if (LongTapSliderValue > 1)
			{
				StopLongTapCoroutine();
			}

			if (LongTapSliderValue < 0)
			{
				StopLongTapClearingCoroutine();
			}
			yield return null;
		}
	}

	public virtual void MassiveUse(object sender)
	{
		// Deferred so that validation and boost dialogs can run it later as their confirm action.
		Action showMassivePanelAction = () => ShowMassivePanel(sender, Item.Id, MassiveActionConst.Mode.Use, MassiveUseHandler);
		if (ActionValidator != null)
		{
			ActionValidator.ValidateUse(Item, b =>
			                                  {
													  if (!b)
													  {
														  return;
													  }
													  if(!CheckBoostReactivate(Item, showMassivePanelAction))
													  {
														  return;
													  }

													  if(!CheckPointsForSet())
													  {
														  return;
													  }

													  showMassivePanelAction();
			                                  });
		}
		else
		{
			// Same checks as the validator branch, run right away: first boost reactivation, then
			// hero-set points.
			if (CheckBoostReactivate(Item, showMassivePanelAction) && CheckPointsForSet())
			{
				showMassivePanelAction();
			}
		}
	}

	private void MassiveUseHandler(UseItemData data)
	{
		// A count of 0 does nothing. Otherwise UseClick listeners get the first chance; only when
		// none reports Result true is the use sent to the server directly, e.g. 5 items for the
		// current city.
		if (data.Count > 0 && !FireUseClick(data.Money, data.Count))
		{
			CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, data.Item.Id, data.Count);
		}
	}

	/// <summary>
	/// Returns true when the caller may go on. It returns false after showing a dialog whose
	/// confirm runs yesAction. The skin branch checks this tile's Item type but compares the active
	/// skin with the passed item's Value.
	/// </summary>
	protected bool CheckBoostReactivate(DictionaryInfo.Item item, Action yesAction)
	{
		if (DataHelper.HasToReActiveBoost(item))
		{
			PanelManager.ShowActivateBoostDialog(item, DataHelper.ItemTypeToBoostType(item), yesAction);
			SoundManager.Instance.PlaySoundByName("click_base");
			return false;
		}
		else if (Item.Type == ItemType.CitySkin && CoreBase.Game.User.CurrentCity.BoostSkin != null)
		{
			if (CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id == item.Value)
			{
				return true;
			}
			// The confirm action is delayed by two frames before it runs.
			PanelManager.ShowHasAlreadyActivatedBoostDialog(item, () => Helper.WaitFrame(2, yesAction));
			SoundManager.Instance.PlaySoundByName("click_base");
			return false;
		}
		return true;
	}

	protected void ShowMassivePanel(object target, int itemId, MassiveActionConst.Mode mode, UnityEngine.Events.UnityAction<UseItemData> massiveAction)
	{
		// The slider is cleared at once because the panel takes over from the long press.
		StartLongTapClearingCoroutine(true);

		// Stops any scrolling of the parent list box so it does not keep moving under the newly
		// opened panel.
		var parentWith = NGUITools.FindInParents<UIListBox>(UIWidget.transform);
		if (parentWith != null)
		{
			parentWith.StopScroll();
		}

		// Speed-up items inside a SpeedupPanel get the panel's inline block instead of the
		// separate dialog.
		if ((Item.Type == ItemType.SpeedUpInstructions || Item.Type == ItemType.SpeedupHero) && ParentPanel is SpeedupPanel)
		{
			(ParentPanel as SpeedupPanel).ShowMassiveSpeedupBlock(target as GameObject, itemId, mode);
			return;
		}

		var data = new PanelData();
		data.Set("mode", mode);
		data.Set("itemId", itemId);
		// MassiveApplyDialog reads these three keys; "massive_apply_action" is the callback that
		// receives the chosen count.
		data.Set("massive_apply_action", massiveAction);
		
		data.HumanProvider = Data.HumanProvider;

		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MassiveApplyDialog>(), data);
	}

	protected virtual bool CheckUserMoney()
	{
		// When money is below the item's RealMoney, the slider is cleared, the trigger is recorded
		// with the item id and the not-enough-money dialog opens with that price.
		if (CoreBase.Game.User.Money < Item.RealMoney)
		{
			// if money < price return, stop proceed further
			StartLongTapClearingCoroutine(true);
			BillingStatistics.SetTriggerType(Braredex.Vikings.Server.API.TriggerType.OtherClick, Item.Id.ToString());

			var price = Item.RealMoney;
			PanelManager.OpenNotEnoughtMoneyDialog(null, null, price);
			return false;
		}
		return true;
	}
	#endregion

	public void ToggleFavoriteItem()
	{
		// The local flag is flipped, not reread, and only when Toggle reports a change. Settings
		// are saved and listeners get the new state.
		if (CoreBase.Game.Settings.FavoritesBoostItems.Toggle(Item.Id))
		{
			InFavorites = !InFavorites;
			CoreBase.Server.Game.SaveSettings();

			if (ToggleFavorites != null)
			{
				ToggleFavorites(InFavorites);
			}
		}
	}
}
