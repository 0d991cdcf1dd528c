/*
 * Provides the shared logic of the hospital tab; subclasses supply only borders and spacing. It
 * stacks a capacity block, an empty-state message, a scroll of per-unit sliders, a heal block and
 * a progress view, then fills the scroll from the user's wounded units and this city's recovery
 * queue in tier order. Slider changes run through one handler that caps the summed selection at
 * the number of wounded units and pushes totals to the capacity and heal blocks. Building,
 * recovery, competition, boost and hero-armor events rebuild everything through
 * DataChangedHandler. ProgressStarted and ProgressFinished tell the tab when a recovery queue
 * begins or ends.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class HospitalContent : DynamicControl, ITabProgressContent
{
	protected Scroll _scroll;

	protected HospitalCapacityBlock _hospitalCapacityBlock;

	protected HospitalMessageBlock _hospitalMessageBlock;

	protected HospitalHealBlock _hospitalHealBlock;

	protected HospitalProgressContent _hospitalProgressContent;

	private readonly Property<bool> _privateIsHealingProperty = new Property<bool>();

	private readonly Property<bool> _privateIsOverProperty = new Property<bool>();

	/// <summary>
	/// Number of slider thumbs currently held; scrolling stays disabled while it is above 0.
	/// </summary>
	private long _rolloverCounter;

	/// <summary>
	/// Sum of the counts passed to CreateListItem in the current rebuild; it is the ceiling for the
	/// total selection.
	/// </summary>
	private long _availableUnitsNumber;

	/// <summary>
	/// Running sum of the values in _selectedUnits, adjusted incrementally by
	/// UnitsValueChangeHandler.
	/// </summary>
	private long _selectedUnitsNumber;

	private Dictionary<UnitId, HospitalUnitItem> _hospitalUnitItems;

	/// <summary>
	/// Per-unit selected amounts; each item gets a 0 entry when it is created, so
	/// UnitsValueChangeHandler can index it without a lookup check.
	/// </summary>
	private Dictionary<UnitId, long> _selectedUnits;

	/// <summary>
	/// All dictionary units sorted once in CreateControls; it fixes the order of items in the
	/// scroll.
	/// </summary>
	private List<DictionaryInfo.Unit> _unitsSortingOrder;

	public Property<bool> IsHealingProperty => this._privateIsHealingProperty;

	public bool IsHealing
	{
		get
		{
			return this.IsHealingProperty.GetValue();
		}
		set
		{
			this.IsHealingProperty.SetValue(value);
		}
	}

	public Property<bool> IsOverProperty => this._privateIsOverProperty;

	public bool IsOver
	{
		get
		{
			return this.IsOverProperty.GetValue();
		}
		set
		{
			this.IsOverProperty.SetValue(value);
		}
	}

	public bool IsProgressActive { get; private set; }

	public ProgressTabButton TabButton { get; set; }

	public event EmptyHandler ProgressStarted;

	public event EmptyHandler ProgressFinished;

	/// <summary>
	/// Subscribed here rather than in CreateControls, so the handler can fire before Data is set;
	/// that is why it checks Data for null.
	/// </summary>
	protected HospitalContent(string prefabName = null)
		: base(prefabName)
	{
		CoreBase.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangedHandler;
	}

	protected abstract void AddTopBorder();

	protected abstract void AddSpacing();

	protected abstract void AddBottomBorder();

	protected abstract void AddScrollSpacing(DynamicControl layout);

	protected virtual void MessageVisibiliyChanged(DynamicControl message, DynamicControl scroll)
	{
	}

	/// <summary>
	/// Children are added in display order, so reordering these calls reorders the panel.
	/// </summary>
	protected override void CreateControls()
	{
		base.IsFlexibleWidth = (base.IsFlexibleHeight = true);
		base.CreateControls();
		this._hospitalUnitItems = new System.Collections.Generic.Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, HospitalUnitItem>(EnumComparer.UnitId);
		this._selectedUnits = new System.Collections.Generic.Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, long>(EnumComparer.UnitId);
		this.AddTopBorder();
		this._hospitalCapacityBlock = IoCSetup.Resolve<HospitalCapacityBlock>();
		this._hospitalCapacityBlock.SelectAllUnitsChanged += SelectAllUnitsChangedHandler;
		this._hospitalCapacityBlock.RemoveAllUnitsChanged += RemoveAllUnitsChangedHandler;
		base.AddChild(this._hospitalCapacityBlock);
		this._hospitalMessageBlock = IoCSetup.Resolve<HospitalMessageBlock>(Language.Lazaret_Dialog.JarlYouDontHaveWoundedWarriors);
		this._hospitalMessageBlock.IsFlexibleHeight = true;
		base.AddChild(this._hospitalMessageBlock);
		this.AddSpacing();
		this._scroll = new Scroll();
		base.AddChild(this._scroll);
		this.AddSpacingAfterScroll();
		this._hospitalHealBlock = IoCSetup.Resolve<HospitalHealBlock>();
		base.AddChild(this._hospitalHealBlock);
		this._hospitalProgressContent = IoCSetup.Resolve<HospitalProgressContent>();
		this._hospitalProgressContent.ChangeVisibility += ChangeVisibilityHandler;
		base.AddChild(this._hospitalProgressContent);
		this.AddBottomBorder();
		// Reopening the panel while this city already has a queue restores the progress state and
		// remembers the queue key in the panel data.
		if (DataHelper.GetRecoveryQueueData(base.Data.CityId) != null)
		{
			this.StartProgress();
			base.Data.Set("queueKey", DataHelper.GetRecoveryQueueData(base.Data.CityId).QueueKey);
		}
		this._unitsSortingOrder = new System.Collections.Generic.List<DictionaryInfo.Unit>();
		foreach (System.Collections.Generic.KeyValuePair<Braredex.Vikings.Server.API.Dictionary.UnitId, DictionaryInfo.Unit> unit in CoreBase.Game.Dictionary.Units)
		{
			this._unitsSortingOrder.Add(unit.Value);
		}
		// Higher tiers come first, and within a tier the lower Id comes first. Example: tier-3
		// units precede tier-1 units, and two tier-2 units with Ids 4 and 7 appear as 4, 7.
		this._unitsSortingOrder.Sort(delegate(DictionaryInfo.Unit a, DictionaryInfo.Unit b)
		{
			if (a.Tier == b.Tier)
			{
				return (a.Id == b.Id) ? 0 : ((a.Id > b.Id) ? 1 : (-1));
			}
			return (a.Tier > b.Tier) ? (-1) : 1;
		});
		// Must come after the sort, because UpdateScroll walks _unitsSortingOrder; the manager
		// subscriptions below are added only once the first fill is done.
		this.DataChangedHandler();
		CoreBase.Game.BuildingManager.Changed += BuildingUpdateHandler;
		CoreBase.Game.UnitsManager.RecoveryChanged += RecoveryChangedHandler;
		CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
		CoreBase.Game.UserManager.BoostChanged += UserBoostChangedHandler;
		CoreBase.Game.HeroManager.HeroArmorChanged += HeroArmorChangedHandler;
	}

	public void UpdatePlusIcon()
	{
		if (this.TabButton != null)
		{
			// The green plus appears whenever the user has any wounded units, regardless of city.
			this.TabButton.IsGreenPlusIcon = (CoreBase.Game.User.RecoveryUnits != null && CoreBase.Game.User.RecoveryUnits.Count > 0);
		}
	}

	public void CheckRecoveryProgress()
	{
		// Checks the user-wide queue list, not the city-specific queue data used elsewhere.
		if (CoreBase.Game.User.RecoveryQueue != null && CoreBase.Game.User.RecoveryQueue.Count > 0)
		{
			this.StartProgress();
		}
	}

	/// <summary>
	/// Detaches from the child blocks before base.Clean and from each game manager, including the
	/// queue event subscribed in the constructor.
	/// </summary>
	public override void Clean()
	{
		if (this._hospitalCapacityBlock != null)
		{
			this._hospitalCapacityBlock.SelectAllUnitsChanged -= SelectAllUnitsChangedHandler;
			this._hospitalCapacityBlock.RemoveAllUnitsChanged -= RemoveAllUnitsChangedHandler;
		}
		if (this._hospitalProgressContent != null)
		{
			this._hospitalProgressContent.ChangeVisibility -= ChangeVisibilityHandler;
		}
		base.Clean();
		CoreBase.Game.BuildingManager.Changed -= BuildingUpdateHandler;
		CoreBase.Game.UnitsManager.RecoveryChanged -= RecoveryChangedHandler;
		CoreBase.Game.UnitsManager.RecoveryQueueChanged -= RecoveryQueueChangedHandler;
		CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;
		CoreBase.Game.UserManager.BoostChanged -= UserBoostChangedHandler;
		CoreBase.Game.HeroManager.HeroArmorChanged -= HeroArmorChangedHandler;
	}

	protected virtual void AddSpacingAfterScroll()
	{
		base.AddChild(new SpacingControl(0, 7));
	}

	protected virtual void DataChangedHandler()
	{
		this.UpdateControlsHandler();
	}

	protected virtual void UpdateControlsHandler()
	{
		this.UpdateData();
	}

	/// <summary>
	/// Quietly does nothing until both Data and its building data are present. UpdateCapacity runs
	/// first so the capacity block works with fresh numbers, and UpdateScroll must precede the
	/// block updates because it recomputes the available total. Panel-supplied selections are
	/// applied last because the rebuild discards every earlier selection.
	/// </summary>
	protected void UpdateData()
	{
		if (this.Data == null)
		{
			return;
		}
		BuildingData buildingData = this.Data.Get<BuildingData>("buildingData");
		if (buildingData == null)
		{
			return;
		}
		this._hospitalCapacityBlock.UpdateCapacity();
		bool isQueueListEmpty = DataHelper.GetRecoveryQueueData(this.Data.CityId) == null;
		this._availableUnitsNumber = 0L;
		this._selectedUnitsNumber = 0L;
		this._hospitalUnitItems.Clear();
		this.UpdateScroll(isQueueListEmpty);
		bool isRecoveryListEmpty = CoreBase.Game.User.RecoveryUnits.Count == 0;
		this.UpdateCapacityBlock(isQueueListEmpty, isRecoveryListEmpty);
		this.UpdateHealBlock(isQueueListEmpty, isRecoveryListEmpty);
		this.UpdateProgressBlock(isQueueListEmpty, isRecoveryListEmpty);
		// The "no wounded warriors" message shows only when there is neither a queue nor any
		// wounded unit.
		this._hospitalMessageBlock.Visible = (isQueueListEmpty && isRecoveryListEmpty);
		this.MessageVisibiliyChanged(this._hospitalMessageBlock, this._scroll);
		if (this.Data.Contain("selectedUnits"))
		{
			this.SelectUnitsFromPanelData(this.Data.Get<System.Collections.Generic.Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, long>>("selectedUnits"));
		}
		this.ChangeVisibilityHandler();
		this.UpdatePlusIcon();
	}

	/// <summary>
	/// With a queue, a unit that is both wounded and queued keeps its wounded count as its base,
	/// its maximum grows by the queued amount, and its slider shows the queued amount. Example: 50
	/// wounded and 20 queued gives an item of 50 with maximum 70 and slider 20, while only 50
	/// counts toward the available total. A unit that is only queued gets an item of its queued
	/// count with its slider set to that count.
	/// </summary>
	protected virtual void UpdateScroll(bool isQueueListEmpty)
	{
		this._scroll.CleanChilds();
		this._scroll.ResetPosition();
		this._selectedUnits.Clear();
		this._hospitalUnitItems.Clear();
		this._availableUnitsNumber = 0L;
		this._selectedUnitsNumber = 0L;
		this.AddScrollSpacing(this._scroll);
		if (!isQueueListEmpty)
		{
			System.Collections.Generic.Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, long> units = DataHelper.GetRecoveryQueueData(base.Data.CityId).Units;
			foreach (DictionaryInfo.Unit unit in this._unitsSortingOrder)
			{
				if (CoreBase.Game.User.RecoveryUnits.ContainsKey(unit.Id))
				{
					this.CreateListItem(unit.Id, CoreBase.Game.User.RecoveryUnits[unit.Id]);
					if (units.ContainsKey(unit.Id) && this._hospitalUnitItems[unit.Id] != null)
					{
						this._hospitalUnitItems[unit.Id].MaxRecoverUnitsNumber += units[unit.Id];
						this._hospitalUnitItems[unit.Id].Slider.SetSelectedCount(units[unit.Id]);
					}
				}
				else if (units.ContainsKey(unit.Id))
				{
					this.CreateListItem(unit.Id, units[unit.Id]);
					this._hospitalUnitItems[unit.Id].Slider.SetSelectedCount(units[unit.Id]);
				}
			}
		}
		else
		{
			foreach (DictionaryInfo.Unit unit in this._unitsSortingOrder)
			{
				if (CoreBase.Game.User.RecoveryUnits.ContainsKey(unit.Id))
				{
					this.CreateListItem(unit.Id, CoreBase.Game.User.RecoveryUnits[unit.Id]);
				}
			}
		}
		this._scroll.Update();
	}

	/// <summary>
	/// The progress view shows only while a queue exists and is hidden in the fully empty case.
	/// </summary>
	protected virtual void UpdateProgressBlock(bool isQueueListEmpty, bool isRecoveryListEmpty)
	{
		if (isQueueListEmpty && isRecoveryListEmpty)
		{
			this._hospitalProgressContent.Visible = false;
			return;
		}
		this._hospitalProgressContent.Visible = !isQueueListEmpty;
		this._hospitalProgressContent.Update();
	}

	/// <summary>
	/// The heal block shows only when nothing is queued, so a new heal can't be started during
	/// recovery; the scroll stays visible whenever either list has content.
	/// </summary>
	private void UpdateHealBlock(bool isQueueListEmpty, bool isRecoveryListEmpty)
	{
		if (isQueueListEmpty && isRecoveryListEmpty)
		{
			this._scroll.Visible = false;
			this._hospitalHealBlock.Visible = false;
			return;
		}
		this._scroll.Visible = true;
		this._hospitalHealBlock.Visible = isQueueListEmpty;
		if (isQueueListEmpty)
		{
			this._hospitalHealBlock.UpdateBlock(this._selectedUnits);
		}
	}

	/// <summary>
	/// When a queue exists but no units are wounded, neither branch runs and the block keeps its
	/// previous values. With wounded units present, it can be used only while no queue exists.
	/// </summary>
	protected virtual void UpdateCapacityBlock(bool isQueueListEmpty, bool isRecoveryListEmpty)
	{
		if (isQueueListEmpty && isRecoveryListEmpty)
		{
			this._hospitalCapacityBlock.UpdateBlock(0L, 0L);
			this._hospitalCapacityBlock.IsAvailable = false;
		}
		else if (!isRecoveryListEmpty)
		{
			this._hospitalCapacityBlock.UpdateBlock(this._selectedUnitsNumber, this._availableUnitsNumber);
			this._hospitalCapacityBlock.IsAvailable = isQueueListEmpty;
		}
	}

	/// <summary>
	/// Removes the unit's old amount from the total, then caps the new amount so the total stays
	/// within the available units and flags the item when capped. Example: 100 available, 70
	/// selected elsewhere and 50 requested leaves room for 30, so the slider is held at 30 and
	/// IsLimit is set.
	/// </summary>
	private void UnitsValueChangeHandler(UnitId unitId, long value)
	{
		this._selectedUnitsNumber -= this._selectedUnits[unitId];
		long availableUnitsNumber = this._availableUnitsNumber;
		if (this._selectedUnitsNumber + value > availableUnitsNumber)
		{
			value = availableUnitsNumber - this._selectedUnitsNumber;
			this._hospitalUnitItems[unitId].IsLimit = true;
		}
		else
		{
			this._hospitalUnitItems[unitId].IsLimit = false;
		}
		this._selectedUnits[unitId] = value;
		this._selectedUnitsNumber += this._selectedUnits[unitId];
		bool isQueueListEmpty = DataHelper.GetRecoveryQueueData(this.Data.CityId) == null;
		// Emptiness here comes from the scroll's child count rather than from the user's wounded
		// list.
		bool isRecoveryListEmpty = this._scroll.ChildCount == 0;
		this.UpdateCapacityBlock(isQueueListEmpty, isRecoveryListEmpty);
		this.UpdateHealBlock(isQueueListEmpty, isRecoveryListEmpty);
	}

	/// <summary>
	/// Ignored while a queue exists. It fills items greedily in the dictionary's enumeration order,
	/// not the tier order. Example: 100 available across maxima 60, 30 and 40 gives 60, 30 and then
	/// 10, and items after the budget runs out are set to 0.
	/// </summary>
	private void SelectAllUnitsChangedHandler()
	{
		if (DataHelper.GetRecoveryQueueData(this.Data.CityId) != null)
		{
			return;
		}
		long remainingUnits = this._availableUnitsNumber;
		foreach (System.Collections.Generic.KeyValuePair<Braredex.Vikings.Server.API.Dictionary.UnitId, HospitalUnitItem> hospitalUnitItem in this._hospitalUnitItems)
		{
			HospitalUnitItem value = hospitalUnitItem.Value;
			if (value.MaxRecoverUnitsNumber <= remainingUnits)
			{
				value.Slider.SetMaxSliderValue();
				remainingUnits -= value.MaxRecoverUnitsNumber;
			}
			else
			{
				value.Slider.SetSelectedCount(remainingUnits);
				remainingUnits = 0L;
			}
		}
	}

	private void RemoveAllUnitsChangedHandler()
	{
		if (DataHelper.GetRecoveryQueueData(this.Data.CityId) != null)
		{
			return;
		}
		foreach (System.Collections.Generic.KeyValuePair<Braredex.Vikings.Server.API.Dictionary.UnitId, HospitalUnitItem> hospitalUnitItem in this._hospitalUnitItems)
		{
			hospitalUnitItem.Value.Slider.ClearSelected();
		}
	}

	/// <summary>
	/// Restores selections from the panel data, skipping units that have no item and capping each
	/// amount at that item's maximum.
	/// </summary>
	private void SelectUnitsFromPanelData(Dictionary<UnitId, long> selectedUnits)
	{
		foreach (System.Collections.Generic.KeyValuePair<Braredex.Vikings.Server.API.Dictionary.UnitId, long> selectedUnit in selectedUnits)
		{
			if (this._hospitalUnitItems.ContainsKey(selectedUnit.Key))
			{
				if (selectedUnit.Value <= this._hospitalUnitItems[selectedUnit.Key].MaxRecoverUnitsNumber)
				{
					this._hospitalUnitItems[selectedUnit.Key].Slider.SetSelectedCount(selectedUnit.Value);
				}
				else
				{
					this._hospitalUnitItems[selectedUnit.Key].Slider.SetSelectedCount(this._hospitalUnitItems[selectedUnit.Key].MaxRecoverUnitsNumber);
				}
			}
		}
	}

	private void ChangeVisibilityHandler()
	{
		bool hasRecoveryQueue = DataHelper.GetRecoveryQueueData(this.Data.CityId) != null;
		// The progress view counts as over the panel only when no speedup panel or alert dialog is
		// open.
		bool noBlockingPanels = PanelManager.Instance.GetPanel<HospitalSpeedupPanel>() == null && PanelManager.Instance.GetPanel<AlertDialog>() == null;
		this.IsHealing = hasRecoveryQueue;
		this.IsOver = (noBlockingPanels && hasRecoveryQueue);
		this._hospitalProgressContent.SetVisibility(this.IsOver);
	}

	/// <summary>
	/// Not filtered by city, so any building change rebuilds this panel; it also calls Update,
	/// unlike the other handlers.
	/// </summary>
	private void BuildingUpdateHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<string> list)
	{
		this.DataChangedHandler();
		this.Update();
	}

	private void RecoveryChangedHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<Braredex.Vikings.Server.API.Dictionary.UnitId> unitsList)
	{
		if (cityId != base.Data.CityId)
		{
			return;
		}
		this.DataChangedHandler();
	}

	/// <summary>
	/// The queue state and progress start react only to this city, but the rebuild at the end runs
	/// for every city's queue event.
	/// </summary>
	private void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<string> queueList)
	{
		if (base.Data != null && cityId == base.Data.CityId)
		{
			this.IsOver = (DataHelper.GetRecoveryQueueData(base.Data.CityId) != null);
			if (type == UpdateTypes.Add)
			{
				this.StartProgress();
				base.Data.Set("queueKey", DataHelper.GetRecoveryQueueData(base.Data.CityId).QueueKey);
			}
		}
		// Only removing this city's queue ends the progress state.
		if (type == UpdateTypes.Remove && base.Data != null && cityId == base.Data.CityId)
		{
			this.StopProgress();
		}
		this.DataChangedHandler();
	}

	private void CompetitionsChangedHandler()
	{
		this.DataChangedHandler();
	}

	/// <summary>
	/// Rebuilds only when the hospital-capacity boost is among the changed boosts, because only
	/// that boost affects UpdateCapacity.
	/// </summary>
	private void UserBoostChangedHandler(UpdateTypes type, List<Braredex.Vikings.Server.API.Dictionary.BoostType> data)
	{
		bool hasCapacityBoost = false;
		for (int i = 0; i < data.Count; i++)
		{
			if (data[i] == Braredex.Vikings.Server.API.Dictionary.BoostType.TacticalHospital_Capacity)
			{
				hasCapacityBoost = true;
				break;
			}
		}
		if (hasCapacityBoost)
		{
			this.DataChangedHandler();
		}
	}

	private void HeroArmorChangedHandler(int cityId, List<ArmorData> data)
	{
		this.DataChangedHandler();
	}

	/// <summary>
	/// Each thumb press increments the counter and each release decrements it, never below 0.
	/// Example: two thumbs pressed gives 2 and releasing one gives 1, so scrolling stays off until
	/// both are released.
	/// </summary>
	private void ScrollAllowHandler(bool value)
	{
		if (!(this._scroll == null))
		{
			if (!value)
			{
				this._rolloverCounter++;
			}
			else if (this._rolloverCounter > 0)
			{
				this._rolloverCounter--;
			}
			else
			{
				this._rolloverCounter = 0L;
			}
			this._scroll.AllowScroll = (this._rolloverCounter == 0);
		}
	}

	/// <summary>
	/// A unit that already has an item is ignored, so its count is not added twice. Each new item
	/// is wired for thumb-press scroll locking and value changes, and its count is added to the
	/// available total.
	/// </summary>
	private void CreateListItem(UnitId unitId, long count)
	{
		if (!this._hospitalUnitItems.ContainsKey(unitId))
		{
			HospitalUnitItem hospitalUnitItem = IoCSetup.Resolve<HospitalUnitItem>(unitId, count);
			hospitalUnitItem.ThumbPressChanged += ScrollAllowHandler;
			this._scroll.AddChild(hospitalUnitItem);
			if (!this._selectedUnits.ContainsKey(unitId))
			{
				this._selectedUnits.Add(unitId, 0L);
			}
			if (!this._hospitalUnitItems.ContainsKey(unitId))
			{
				this._hospitalUnitItems.Add(unitId, hospitalUnitItem);
			}
			this._availableUnitsNumber += count;
			hospitalUnitItem.UnitsValueChanged += UnitsValueChangeHandler;
		}
	}

	/// <summary>
	/// The flag is set before the event fires so listeners read the new state.
	/// </summary>
	private void StartProgress()
	{
		this.IsProgressActive = true;
		if (this.ProgressStarted != null)
		{
			this.ProgressStarted();
		}
	}

	private void StopProgress()
	{
		this.IsProgressActive = false;
		if (this.ProgressFinished != null)
		{
			this.ProgressFinished();
		}
	}
}
