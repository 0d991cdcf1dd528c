/*
 * Builds and refreshes a hospital tab that lists units waiting for resurrection, lets the player
 * choose counts with per-unit sliders, and shows a progress block while a resurrection queue
 * exists for the city. CreateControls lays out the child blocks, sorts the unit dictionary once
 * and subscribes to game-manager events, then runs DataChangedHandler, which leads to UpdateData.
 * UpdateData rebuilds the scroll list from the user's resurrection units and any queued counts,
 * then sets which blocks are visible. Slider changes go to UnitsValueChangeHandler, which keeps
 * the total selection within the summed available count. Clean removes the game-manager
 * subscriptions added in CreateControls.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public abstract class HospitalContentResurrection: DynamicControl
{
    #region private fields

    private Scroll _scroll;
    private HospitalResurrectionTitleBlock _hospitalResurrectionTitleBlock;
    private HospitalMessageBlock _hospitalMessageBlock;
    private HospitalResurrectBlock _hospitalResurrectBlock;
    private HospitalProgressContent _hospitalProgressContent;
    private HintControl _hint;

    /// <summary>
    /// Net count of ThumbPressChanged(false) events not yet matched by a true event;
    /// ScrollAllowHandler allows scrolling only while it is zero.
    /// </summary>
    private long _rolloverCounter = 0;

    /// <summary>
    /// Sum of the counts passed to CreateListItem for the current list, used as the cap on the
    /// total selection.
    /// </summary>
    private long _availableUnitsNumber = 0;
    /// <summary>
    /// Running total of the values in _selectedUnits, kept in step by UnitsValueChangeHandler.
    /// </summary>
    private long _selectedUnitsNumber = 0;
    /// <summary>
    /// Every dictionary unit, sorted once in CreateControls; both list-building branches walk it,
    /// so items appear in this order.
    /// </summary>
    private List<DictionaryInfo.Unit> _unitsSortingOrder;
    private Dictionary<UnitId, HospitalUnitResurrectionItem> _hospitalUnitItems;
    /// <summary>
    /// Chosen count per listed unit; CreateListItem adds each entry at 0.
    /// </summary>
    private Dictionary<UnitId, long> _selectedUnits;

    #endregion

    #region Abstract Methods
    /// <summary>
    /// Subclasses supply borders and separators; CreateControls calls them at fixed points in the
    /// layout, and UpdateScroll calls AddScrollSeparator with the scroll each time the list is
    /// rebuilt.
    /// </summary>
    protected abstract void AddTopBorder();
    protected abstract void AddSeparator();
    protected abstract void AddBottomBorder();
    protected abstract void AddScrollSeparator(DynamicControl layout);
    #endregion

    #region properties

    /// <summary>
    /// ChangeVisibilityHandler sets IsHealing when the city has a resurrection queue, and IsOver
    /// when there is a queue and neither a HospitalSpeedupPanel nor an AlertDialog is open.
    /// </summary>
    readonly private EZData.Property<bool> _privateIsHealingProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsHealingProperty { get { return _privateIsHealingProperty; } }
    public bool IsHealing { get { return IsHealingProperty.GetValue(); } set { IsHealingProperty.SetValue(value); } }

    readonly private EZData.Property<bool> _privateIsOverProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsOverProperty { get { return _privateIsOverProperty; } }
    public bool IsOver { get { return IsOverProperty.GetValue(); } set { IsOverProperty.SetValue(value); } }

    public TabButton TabButton { get; set; }

    #endregion

    #region  constructor

    protected HospitalContentResurrection(string prefabName) : base(prefabName)
    {
    }

    #endregion

    #region  virtual methods

    /// <summary>
    /// Hook run by UpdateData right after the message block's visibility is set, receiving the
    /// message block and the scroll; empty here.
    /// </summary>
    protected virtual void MessageVisibiliyChanged(DynamicControl message, DynamicControl scroll)
    {
    }
    #endregion

    #region  control methods

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        base.CreateControls();
        
        // Created before any list items, since UpdateScroll calls _hint.UpdateEvents after every
        // rebuild.
        _hint = new HintControl(Instance.gameObject, 50);
        Data.Set("hint", _hint);

        // Both dictionaries must exist before DataChangedHandler at the end of this method reaches
        // UpdateScroll.
        _hospitalUnitItems = new Dictionary<UnitId, HospitalUnitResurrectionItem>(EnumComparer.UnitId);
        _selectedUnits = new Dictionary<UnitId, long>(EnumComparer.UnitId);

        AddTopBorder();
        _hospitalResurrectionTitleBlock = new HospitalResurrectionTitleBlock();
        AddChild(_hospitalResurrectionTitleBlock);

        _hospitalMessageBlock = IoCSetup.Resolve<HospitalMessageBlock>(Language.Lazaret_Dialog.EmptyResurrectionTabText);
        _hospitalMessageBlock.IsFlexibleHeight = true;
        AddChild(_hospitalMessageBlock);

        AddChild(new SpacingControl(0, 7));

        _scroll = new Scroll();
        AddChild(_scroll);

        AddSeparator();

        _hospitalResurrectBlock = IoCSetup.Resolve<HospitalResurrectBlock>();
        // Both handlers do nothing while a resurrection queue exists.
        _hospitalResurrectBlock.SelectAllUnitsChanged += SelectAllUnitsChangedHandler;
        _hospitalResurrectBlock.RemoveAllUnitsChanged += RemoveAllUnitsChangedHandler;
        AddChild(_hospitalResurrectBlock);

        _hospitalProgressContent = IoCSetup.Resolve<HospitalProgressContent>();
        _hospitalProgressContent.ChangeVisibility += ChangeVisibilityHandler;
        AddChild(_hospitalProgressContent);

        AddBottomBorder();

        // The queue key is stored only if a queue exists when the controls are created.
        if(DataHelper.GetResurrectionQueueData(Data.CityId) != null)
        {
            Data.Set("queueKey", DataHelper.GetResurrectionQueueData(Data.CityId).QueueKey);
        }

        _unitsSortingOrder = new List<DictionaryInfo.Unit>();
        foreach(KeyValuePair<UnitId, DictionaryInfo.Unit> kvp in CoreBase.Game.Dictionary.Units)
        {
            _unitsSortingOrder.Add(kvp.Value);
        }
        // Higher Tier first, then ascending Id within a tier; for example (tier 3, id 5), (tier 1,
        // id 1), (tier 3, id 2) sort to (3,2), (3,5), (1,1).
        _unitsSortingOrder.Sort((a, b) => (a.Tier != b.Tier) ? (a.Tier > b.Tier ? -1 : 1) : ((a.Id == b.Id) ? 0 : (a.Id > b.Id ? 1 : -1)));

        // Builds the list once before subscribing, so the handlers below only react to later
        // changes.
        DataChangedHandler();

        CoreBase.Game.BuildingManager.Changed += BuildingUpdateHandler;
        CoreBase.Game.UnitsManager.ResurrectionChanged += ResurrectionChangedHandler;
        CoreBase.Game.UnitsManager.ResurrectionQueueChanged += ResurrectionQueueChangedHandler;
    }

    public void UpdatePlusIcon()
    {
        if (TabButton == null)
        {
            return;
        }

        // The red plus shows when the user has at least one resurrection unit; a null collection
        // counts as none.
        TabButton.IsRedPlusIcon = CoreBase.Game.User.ResurrectionUnits != null && CoreBase.Game.User.ResurrectionUnits.Count > 0;
    }

    public override void Clean()
    {
        base.Clean();
        if(_hint != null)
        {
            _hint.Clean();
        }

        CoreBase.Game.BuildingManager.Changed -= BuildingUpdateHandler;
        CoreBase.Game.UnitsManager.ResurrectionChanged -= ResurrectionChangedHandler;
        CoreBase.Game.UnitsManager.ResurrectionQueueChanged -= ResurrectionQueueChangedHandler;
    }
    #endregion

    #region  virtual event handlers

    protected virtual void DataChangedHandler()
    {
        UpdateControlsHandler();
    }

    protected virtual void UpdateControlsHandler()
    {
        UpdateData();
    }

    #endregion

    #region  private methods

    /// <summary>
    /// Returns without changes if Data or its "buildingData" entry is missing. UpdateScroll must
    /// run before UpdateHealBlock, because CreateListItem rebuilds _selectedUnits and
    /// _availableUnitsNumber that UpdateHealBlock passes on.
    /// </summary>
    protected void UpdateData()
    {
        if (Data == null)
        {
            return;
        }

        var buildingData = Data.Get<Data.BuildingData>("buildingData");
        if (buildingData == null)
        {
            return;
        }

        bool isQueueListEmpty = DataHelper.GetResurrectionQueueData(Data.CityId) == null;

        // UpdateScroll clears the selection but not _availableUnitsNumber, so this reset keeps
        // CreateListItem from adding to the previous total.
        _availableUnitsNumber = 0;
        _selectedUnitsNumber = 0;
        _hospitalUnitItems.Clear();

        UpdateScroll(isQueueListEmpty);

        bool isResurrectionListEmpty = CoreBase.Game.User.ResurrectionUnits.Count == 0;
        UpdateHealBlock(isQueueListEmpty, isResurrectionListEmpty);
        UpdateProgressBlock(isQueueListEmpty, isResurrectionListEmpty);

        // The empty-state message shows only when there is neither a queue nor any resurrection
        // unit.
        _hospitalMessageBlock.Visible = (isQueueListEmpty && isResurrectionListEmpty);
        MessageVisibiliyChanged(_hospitalMessageBlock, _scroll);
        ChangeVisibilityHandler();

        UpdatePlusIcon();
    }

    private void UpdateScroll(bool isQueueListEmpty)
    {
        _scroll.CleanChilds();
        _scroll.ResetPosition();

        _selectedUnits.Clear();
        _hospitalUnitItems.Clear();
        _selectedUnitsNumber = 0;

        AddScrollSeparator(_scroll);

        // With a queue, a unit the user still has waiting gets an item with that count, then its
        // max is raised and its slider set to the queued count: 10 waiting and 4 queued gives an
        // item created with 10, max 14, 4 selected, while _availableUnitsNumber grows by 10 only.
        // A unit only in the queue gets an item sized to the queued count, fully selected.
        if (!isQueueListEmpty)
        {
            Dictionary<UnitId, long> queueUnits = DataHelper.GetResurrectionQueueData(Data.CityId).Units;
            foreach (DictionaryInfo.Unit unit in _unitsSortingOrder)
            {
                if (CoreBase.Game.User.ResurrectionUnits.ContainsKey(unit.Id))
                {
                    CreateListItem(unit.Id, CoreBase.Game.User.ResurrectionUnits[unit.Id]);

                    if (queueUnits.ContainsKey(unit.Id) && _hospitalUnitItems[unit.Id] != null)
                    {
                        _hospitalUnitItems[unit.Id].MaxRecoverUnitsNumber += queueUnits[unit.Id];
                        _hospitalUnitItems[unit.Id].Slider.SetSelectedCount(queueUnits[unit.Id]);
                    }
                }
                else if (queueUnits.ContainsKey(unit.Id))
                {
                    CreateListItem(unit.Id, queueUnits[unit.Id]);
                    _hospitalUnitItems[unit.Id].Slider.SetSelectedCount(queueUnits[unit.Id]);
                }
            }
        }
        else
        {
            // Without a queue, only units the user has waiting are listed.
            foreach (DictionaryInfo.Unit unit in _unitsSortingOrder)
            {
                if (!CoreBase.Game.User.ResurrectionUnits.ContainsKey(unit.Id))
                {
                    continue;
                }

                CreateListItem(unit.Id, CoreBase.Game.User.ResurrectionUnits[unit.Id]);
            }
        }

        _scroll.Update();
        _hint.UpdateEvents();
    }

    private void UpdateProgressBlock(bool isQueueListEmpty, bool isResurrectionListEmpty)
    {
        // The progress block is visible only while a queue exists.
        if (isQueueListEmpty && isResurrectionListEmpty)
        {
            _hospitalProgressContent.Visible = false;
            return;
        }
        
        _hospitalProgressContent.Visible = !isQueueListEmpty;
    }

    private void UpdateHealBlock(bool isQueueListEmpty, bool isResurrectionListEmpty)
    {
        // The scroll hides only when both lists are empty; the resurrect block shows only with no
        // queue, and then gets the current selection and available total.
        if (isQueueListEmpty && isResurrectionListEmpty)
        {
            _scroll.Visible = false;
            _hospitalResurrectBlock.Visible = false;
            return;
        }
        else
        {
            _scroll.Visible = true;
            _hospitalResurrectBlock.Visible = isQueueListEmpty;
            if (isQueueListEmpty)
            {
                _hospitalResurrectBlock.UpdateBlock(_selectedUnits, _availableUnitsNumber);
            }
        }
    }

    /// <summary>
    /// Takes the unit's old count out of the total, then clamps the new value so the total never
    /// exceeds the available sum. Example: 20 available, other units holding 15, request 8: 15+8
    /// &gt; 20, so the stored value becomes 5, IsLimit is set and the total is 20.
    /// </summary>
    private void UnitsValueChangeHandler(UnitId unitId, long value)
    {
        _selectedUnitsNumber -= _selectedUnits[unitId];
        long availableUnitsNumber = _availableUnitsNumber;

        if (_selectedUnitsNumber + value > availableUnitsNumber)
        {
            value = availableUnitsNumber - _selectedUnitsNumber;
            _hospitalUnitItems[unitId].IsLimit = true;
        }
        else
        {
            _hospitalUnitItems[unitId].IsLimit = false;
        }
        _selectedUnits[unitId] = value;
        _selectedUnitsNumber += _selectedUnits[unitId];

        bool isQueueListEmpty = DataHelper.GetResurrectionQueueData(Data.CityId) == null;
        // Recomputed from the scroll's child count rather than the user's resurrection list.
        bool isResurrectionListEmpty = _scroll.ChildCount == 0;
        
        UpdateHealBlock(isQueueListEmpty, isResurrectionListEmpty);
    }

    /// <summary>
    /// Fills sliders greedily in the dictionary's enumeration order. Example: 30 available and
    /// items with max 20 and 15: the first is set to its max, leaving 10; the second gets 10,
    /// leaving 0; any later item is set to 0.
    /// </summary>
    public void SelectAllUnitsChangedHandler()
    {
        if(DataHelper.GetResurrectionQueueData(Data.CityId) != null)
        {
            return;
        }

        long availableUnitsNumber = _availableUnitsNumber;

        foreach (KeyValuePair<UnitId, HospitalUnitResurrectionItem> kvp in _hospitalUnitItems)
        {
            if(kvp.Value.MaxRecoverUnitsNumber <= availableUnitsNumber)
            {
                kvp.Value.Slider.SetMaxSliderValue();
                availableUnitsNumber -= kvp.Value.MaxRecoverUnitsNumber;
            }
            else
            {
                kvp.Value.Slider.SetSelectedCount(availableUnitsNumber);
                availableUnitsNumber = 0;
            }
        }
    }

    private void RemoveAllUnitsChangedHandler()
    {
        if (DataHelper.GetResurrectionQueueData(Data.CityId) != null)
        {
            return;
        }

        foreach(KeyValuePair<UnitId, HospitalUnitResurrectionItem> kvp in _hospitalUnitItems)
        {
            kvp.Value.Slider.ClearSelected();
        }
    }

    /// <summary>
    /// Applies requested counts to units already listed, ignoring unknown ids and setting the
    /// slider to its maximum when a request exceeds the item's MaxRecoverUnitsNumber.
    /// </summary>
    private void SelectUnitsFromPanelData(Dictionary<UnitId, int> selectedUnits)
    {
        foreach(KeyValuePair<UnitId, int> kvp in selectedUnits)
        {
            if(_hospitalUnitItems.ContainsKey(kvp.Key))
            {
                if(kvp.Value <= _hospitalUnitItems[kvp.Key].MaxRecoverUnitsNumber)
                {
                    _hospitalUnitItems[kvp.Key].Slider.SetSelectedCount(kvp.Value);
                }
                else
                {
                    _hospitalUnitItems[kvp.Key].Slider.SetMaxSliderValue();
                }
            }
        }
    }

    private void ChangeVisibilityHandler()
    {
        bool isHealing = DataHelper.GetResurrectionQueueData(Data.CityId) != null;
        // An open speedup panel or alert dialog keeps IsOver false, which hides the progress
        // content through SetVisibility.
        bool isOver = (PanelManager.Instance.GetPanel<HospitalSpeedupPanel>() == null) && (PanelManager.Instance.GetPanel<AlertDialog>() == null);
        IsHealing = isHealing;
        IsOver = isOver && isHealing;
        _hospitalProgressContent.SetVisibility(IsOver);
    }

    /// <summary>
    /// Unlike the resurrection handlers, this one has no city filter and also calls Update after
    /// refreshing the data.
    /// </summary>
    private void BuildingUpdateHandler (UpdateTypes type, int cityId, List<string> list)
    {
        DataChangedHandler();
        Update();
    }

    /// <summary>
    /// Events for other cities are ignored.
    /// </summary>
    private void ResurrectionChangedHandler(UpdateTypes type, int cityId, List<UnitId> unitsList)
    {
        if (cityId != Data.CityId)
        {
            return;
        }
        DataChangedHandler();
    }

    private void ResurrectionQueueChangedHandler(UpdateTypes type, int cityId, List<string> queueList)
    {
        if (cityId != Data.CityId)
        {
            return;
        }
        // Set from queue presence alone; DataChangedHandler then leads to ChangeVisibilityHandler,
        // which recomputes it when Data and its building data are present.
        IsOver = DataHelper.GetResurrectionQueueData(Data.CityId) != null;
        DataChangedHandler();
    }

    private void ScrollAllowHandler(bool value)
    {
        if (_scroll == null)
        {
            return;
        }

        // A false value adds one to the counter; a true value takes one away but never below zero,
        // so an unmatched true leaves scrolling allowed.
        if (!value)
        {
            _rolloverCounter++;
        }
        else
        {
            if (_rolloverCounter > 0)
            {
                _rolloverCounter--;
            }
            else
            {
                _rolloverCounter = 0;
            }
        }
        _scroll.AllowScroll = _rolloverCounter == 0;
    }
    #endregion

    #region creator
    /// <summary>
    /// An id already listed is skipped, so its count is not added to _availableUnitsNumber a second
    /// time. The item is added to the scroll, then registered in both dictionaries with a selection
    /// of 0, and its count goes into the available total.
    /// </summary>
    private void CreateListItem(UnitId unitId, long count)
    {
        if (_hospitalUnitItems.ContainsKey(unitId))
        {
            return;
        }

        HospitalUnitResurrectionItem hospitalUnitResurrectionItem = IoCSetup.Resolve<HospitalUnitResurrectionItem>(unitId, count);
        hospitalUnitResurrectionItem.ThumbPressChanged += ScrollAllowHandler;
        _scroll.AddChild(hospitalUnitResurrectionItem);

        _selectedUnits.Add(unitId, 0);
        _hospitalUnitItems.Add(unitId, hospitalUnitResurrectionItem);
        _availableUnitsNumber += count;
        hospitalUnitResurrectionItem.UnitsValueChanged += UnitsValueChangeHandler;
    }

    #endregion
}
