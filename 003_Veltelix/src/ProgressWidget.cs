/*
 * Keeps two lists of timed progress items, a personal one and an alliance one, in step with the
 * game's queue managers, and drives a sliding progress panel from them. Init subscribes to each
 * manager's change event. Add handlers look the key up in user or city data, wrap the entry in a
 * matching ProgressItem subclass, hook its Finished event and append it. Update handlers mostly
 * re-sort, and Remove handlers find the item by its key and drop it. Insert and remove events on
 * both collections recompute the per-tab counts, pick the active tab and expand or hide the panel,
 * while game start, stop and panel changes reset or shift the widget's position.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Progress Widget.
/// Holds information about long-time actions (build, traing, research etc) in game.
/// </summary>
public class ProgressWidget : WidgetControl
{
    /// <summary>
    /// Personal items such as buildings, demolitions, research, training, recovery, visible
    /// marches, crafts, improvements and ace upgrades. Inserts and removals here update ItemsCount
    /// through the hooks wired in Init.
    /// </summary>
    private readonly Collection<ProgressItem> _privateItems = new Collection<ProgressItem>(false);
    /// <summary>
    /// Alliance city items such as the city build, constructions, resource conversions,
    /// explorations and recipe research. This list is tab index 1 throughout the widget.
    /// </summary>
    private readonly Collection<ProgressItem> _privateAllianceItems = new Collection<ProgressItem>(false);
    /// <summary>
    /// Raised between PressStart and PressEnd, exposed as a property so the view can react to the
    /// press.
    /// </summary>
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    private readonly Property<bool> _privateClickTabMyEffectEnableProperty = new Property<bool>();
    private readonly Property<bool> _privateClickTabAllianceEffectEnableProperty = new Property<bool>();
    /// <summary>
    /// Index of the shown tab: 0 for the personal list and 1 for the alliance list, as used by
    /// ItemsOnChange, the tab click handlers and the ProgressPanel calls.
    /// </summary>
    private readonly Property<int> _privateActiveTabProperty = new Property<int>();
    /// <summary>
    /// Kept by ItemsOnChange rather than read from Items on demand, and used to choose the tab and
    /// decide whether the panel expands or hides.
    /// </summary>
    private readonly Property<int> _privateItemsCountProperty = new Property<int>();
    private readonly Property<int> _privateAllianceItemsCountProperty = new Property<int>();
    private readonly Property<bool> _privateAllianceTabVisibleProperty = new Property<bool>(); 
    
    /// <summary>
    /// Marches that exist but are not shown. They keep their Finished subscription and move into or
    /// out of Items as UpdateMarch re-checks their direction. The list is created in Init, so every
    /// method that uses it needs Init to have run.
    /// </summary>
    private List<MarchProgressItem> _hiddenMarches;

    private ProgressPanel _progressPanel;

    /// <summary>
    /// Looks up the ProgressPanel component on the child named MovablePanel under PanelMovable and
    /// caches it once it is found. It returns null while either object is missing, and tries again
    /// on the next access because nothing usable has been cached.
    /// </summary>
    private ProgressPanel ProgressPanel{
        get{
            if(_progressPanel) {
                return _progressPanel;
            }

            if(!PanelMovable) {
                return null;
            }

            var movablePanel = PanelMovable.transform.Find("MovablePanel");
            if(!movablePanel) {
                return null; 
            }

            return _progressPanel = movablePanel.GetComponent<ProgressPanel>();
        }
    }

    public Collection<ProgressItem> Items { get { return _privateItems; } }
    public Collection<ProgressItem> AllianceItems { get { return _privateAllianceItems; } }

    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public Property<bool> ClickTabMyEffectEnableProperty { get { return _privateClickTabMyEffectEnableProperty; } }
    public bool ClickTabMyEffectEnable
    {
        get { return ClickTabMyEffectEnableProperty.GetValue(); }
        set { ClickTabMyEffectEnableProperty.SetValue(value); }
    }

    public Property<bool> ClickTabAllianceEffectEnableProperty { get { return _privateClickTabAllianceEffectEnableProperty; } }
    public bool ClickTabAllianceEffectEnable
    {
        get { return ClickTabAllianceEffectEnableProperty.GetValue(); }
        set { ClickTabAllianceEffectEnableProperty.SetValue(value); }
    }

    public Property<int> ActiveTabProperty { get { return _privateActiveTabProperty; } }
    public int ActiveTab
    {
        get { return ActiveTabProperty.GetValue(); }
        set { ActiveTabProperty.SetValue(value); }
    }

    public Property<int> ItemsCountProperty { get { return _privateItemsCountProperty; } }
    public int ItemsCount
    {
        get { return ItemsCountProperty.GetValue(); }
        set { ItemsCountProperty.SetValue(value); }
    }

    public Property<int> AllianceItemsCountProperty { get { return _privateAllianceItemsCountProperty; } }
    public int AllianceItemsCount
    {
        get { return AllianceItemsCountProperty.GetValue(); }
        set { AllianceItemsCountProperty.SetValue(value); }
    }

    public Property<bool> AllianceTabVisibleProperty { get { return _privateAllianceTabVisibleProperty; } }
    public bool AllianceTabVisible
    {
        get { return AllianceTabVisibleProperty.GetValue(); }
        set { AllianceTabVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// The setter calls ToggleVisible only when the value actually changes. It still re-applies the
    /// panel position with force every time the widget ends up visible, so assigning true again
    /// refreshes the panel.
    /// </summary>
    public override bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set
        {
            bool oldValue = Visible;
            VisibleProperty.SetValue(value);
            if(oldValue != value)
            {
                ToggleVisible(value);
            }
            if(Visible)
            {
                UpdatePanelPosition(true);
            }
        }
    }

    /// <summary>
    /// Must run before any queue event arrives. It wires each manager event to its handler, creates
    /// the hidden march list and attaches the count bookkeeping to both collections.
    /// </summary>
    public override void Init()
    {
        base.Init();
        CoreBase.Game.BuildingManager.QueueChanged += BuildingManagerOnQueueChanged;
        CoreBase.Game.BuildingManager.DestroyChanged += DestroyBuildingChangedHandler;
        CoreBase.Game.ResearchManager.QueueChanged += ResearchManagerOnQueueChanged;
        CoreBase.Game.UnitsManager.QueueChanged += UnitsQueueChangedHandler;
        CoreBase.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangedHandler;
        CoreBase.Game.MarchManager.QueueChanged += MarchQueueChangedHandler;
        CoreBase.Game.CraftManager.CraftChanged += CraftChangedHandler;
        CoreBase.Game.CraftManager.JewelCraftChanged += JewelCraftChangeHandler;
        CoreBase.Game.CraftManager.RuneCraftChanged += RuneCraftChangeHandler;
        CoreBase.Game.UnitsImproveManager.QueueChanged += UnitsImproveQueueChanged;
        CoreBase.Game.AcesManager.UpgradeQueueChanged += AcesUpgradeQueueChanged;
        CoreBase.Game.GameStopped += GameStoppedHandler;
        CoreBase.Game.GameStarted += GameStartedHandler;   
        PanelManager.Instance.PanelOpened += PanelChangeHandler;
        PanelManager.Instance.PanelClosed += PanelChangeHandler;
        PanelManager.Instance.OutdoorFullscreenChanged += OutdoorFullscreenChangedHandler;
        _hiddenMarches = new List<MarchProgressItem>();

        // Set before the collection insert and remove hooks are attached. The setter already calls
        // UpdatePanelPosition, so ProgressPanel is resolved at this point.
        Visible = true;

        // The delta passed here (+1 or -1) is added to Items.Count inside ItemsOnChange, and 0
        // selects the personal tab.
        Items.OnItemInsert += (position, insertedItem) => ItemsOnChange(1, 0);
        Items.OnItemRemove += position => ItemsOnChange(-1, 0);

        AllianceItems.OnItemInsert += (position, insertedItem) => ItemsOnChange(1, 1);
        AllianceItems.OnItemRemove += position => ItemsOnChange(-1, 1);

        // The alliance tab stays hidden until AllianceCityChangedHandler receives an Add.
        AllianceTabVisible = false;

        //м.городские постройки
        CoreBase.Game.AllianceCityManager.AllianceCityChanged += AllianceCityChangedHandler;
        CoreBase.Game.AllianceCityBuildingManager.ConstructionsChanged += AllianceCityConstructionsChanged;
        CoreBase.Game.AllianceCityConversionManager.ConversionChanged += AllianceCityConversionChanged;
        CoreBase.Game.AllianceResearchManager.ExplorationChanged += AllianceExplorationChanged;
        CoreBase.Game.AllianceCityRecipeManager.RecipeResearhChanged += RecipeResearhChanged;
		
        ViewSwitcher.Instance.Changed += ViewChangedHandler;
    }

    /// <summary>
    /// Selects the tab that matches the current view: tab 1 in the alliance city view and tab 0 in
    /// the city view, but only when that tab has items and is not already active. The panel tweens
    /// to the new tab only when it is expanded; in any other state only ActiveTab changes. Other
    /// view types leave the tab as it is.
    /// </summary>
    private void UpdateActiveTabByCurrentView()
    {
        if(ViewSwitcher.Instance.CurrentViewType == GUILocationType.AllianceCity)
        {
            if(AllianceItemsCount > 0 && (ActiveTab != 1))
            {
                ActiveTab = 1;
                if(ProgressPanel.PanelState == ProgressPanel.State.Expanded){
                    ProgressPanel.TweenToTab(ActiveTab);
                }
            }
        }
        else if(ViewSwitcher.Instance.CurrentViewType == GUILocationType.City)
        {
            if(ItemsCount > 0 && (ActiveTab != 0))
            {
                ActiveTab = 0;
                if(ProgressPanel.PanelState == ProgressPanel.State.Expanded){
                    ProgressPanel.TweenToTab(ActiveTab);
                }
            }
        }
    }

    private void ViewChangedHandler()
    {
        UpdateActiveTabByCurrentView();
    }

    #region ALLIANCE_CITY_FUNCTIONS
    /// <summary>
    /// Add shows the alliance tab. When the city status is Work, it replaces any existing city
    /// build item with a fresh one built from the current city data; with any other status it only
    /// drops that item. Update only re-sorts. Remove hides the tab and empties the whole alliance
    /// list.
    /// </summary>
    private void AllianceCityChangedHandler(UpdateTypes type)
    {
        switch(type)
        {
            case UpdateTypes.Add:
                AllianceTabVisible = true;
                Debug.Log("alliance city add");
                if (CoreBase.Game.User.AllianceCity.Data.Status == AllianceCityStatus.Work) //если не переносится локация
                {
                    RemoveAllianceCityBuildProgressItem();
                    var allianceCityUpgradeItem = new AllianceCityBuildProgressItem(CoreBase.Game.User.AllianceCity.Data);
                    allianceCityUpgradeItem.Finished += ItemOnFinished;
                    AllianceItems.Add(allianceCityUpgradeItem);
                    SortAllianceItems();
                }
                else
                {
                    RemoveAllianceCityBuildProgressItem();
                }
                break;
            case UpdateTypes.Update:
                Debug.Log("alliance city update");
                SortAllianceItems();
                break;
            case UpdateTypes.Remove:
                Debug.Log("alliance city remove");
                AllianceTabVisible = false;
                RemoveAllianceCityBuildProgressItem();
                ClearAllianceItems();
                SortAllianceItems();
                break;
        }
    }

    /// <summary>
    /// Walks from the last index down, so each removal leaves the indices still to be visited
    /// unchanged. Every item is cleaned and unsubscribed through RemoveItem with the alliance flag.
    /// </summary>
    private void ClearAllianceItems()
    {
        for(int i = AllianceItems.Count - 1 ; i >= 0; i--)
        {
            RemoveItem(AllianceItems.GetItem(i), true);
        }
    }

    /// <summary>
    /// Finds AllianceCityBuildProgressItem entries by type and removes them from the alliance list.
    /// </summary>
    private void RemoveAllianceCityBuildProgressItem()
    {
        for(int i=0; i< AllianceItems.Count; i++)
        {
            var item = AllianceItems.GetItem(i) as AllianceCityBuildProgressItem;
            if(item != null)
            {
                AllianceItems.Remove(item);
            }
        }
    }
    /// <summary>
    /// Изменилась очередь конвертации ресурсов.
    /// </summary>
    /// <param name="conversionData">Параметры конвертации.</param>
    /// <param name="type">Тип обновления.</param>
    private void AllianceCityConversionChanged(AllianceCityConversionData conversionData, UpdateTypes type)
    {
        // Add wraps the data in a conversion item and hooks Finished. On Remove, conversion items
        // whose TimerKey equals the incoming one are cleaned through RemoveItem, and the list is
        // then re-sorted once.
        switch (type)
        {
            case UpdateTypes.Add:
                var item = new AllianceCityResourceConversionProgressItem(conversionData);
                item.Finished += ItemOnFinished;
                AllianceItems.Add(item);
                SortAllianceItems();
                break;

            case UpdateTypes.Update:
				SortAllianceItems();
                break;

            case UpdateTypes.Remove:
                for(int i=0; i<AllianceItems.Count; i++)
                {
                    var currentItem = AllianceItems.GetItem(i) as AllianceCityResourceConversionProgressItem;
                    if(currentItem != null && currentItem.QueueData.TimerKey.Equals(conversionData.TimerKey))
                    {
                        RemoveItem(currentItem, true);
                    }
                }
                SortAllianceItems();
                break;
        }
    }

    /// <summary>
    /// Изменилась очередь исследования региона или влияния.
    /// </summary>
    /// <param name="explorationData">Данные об очереди.</param>
    /// <param name="type">Тип обновления-</param>
    private void AllianceExplorationChanged(AllianceResearchData explorationData, UpdateTypes type)
    {
        // Add wraps the data in an AllianceResearchProgressItem. Remove finds items of that type
        // whose TimerKey equals the incoming one and cleans them through RemoveItem.
        switch (type)
        {
            case UpdateTypes.Add:
                var item = new AllianceResearchProgressItem(explorationData);
                item.Finished += ItemOnFinished;
                AllianceItems.Add(item);
                SortAllianceItems();
                break;

            case UpdateTypes.Update:
                SortAllianceItems();
                break;

            case UpdateTypes.Remove:
                for (int i = 0; i < AllianceItems.Count; i++)
                {
                    var currentItem = AllianceItems.GetItem(i) as AllianceResearchProgressItem;
                    if (currentItem != null && currentItem.QueueData.TimerKey.Equals(explorationData.TimerKey))
                    {
                        RemoveItem(currentItem, true);
                    }
                    SortAllianceItems();
                }
                break;
        }
    }

    /// <summary>
    /// Событие происходит при изменении очереди построек альянс-сити.
    /// </summary>
    /// <param name="list">Список элементов очереди.</param>
    private void AllianceCityConstructionsChanged(List<AllianceCityBuildingData> list)
    {
        // Each entry carries its own UpdateType, so one event can start, complete and cancel
        // different buildings. Start and Reconstruct add a construction item (isDestroy false),
        // Complete only re-sorts, and Cancel removes the items whose QueueKey matches.
        foreach(var building in list)
        {
            switch(building.UpdateType)
            {
                case AllianceCityUpdateType.Start:
                case AllianceCityUpdateType.Reconstruct:
                    var item = new BuildingProgressItem(building, false);
                    item.Finished += ItemOnFinished;
                    AllianceItems.Add(item);
                    SortAllianceItems();
                    break;
                case AllianceCityUpdateType.Complete:
                    SortAllianceItems();
                    break;
                case AllianceCityUpdateType.Cancel:
                    for (int i = 0; i < AllianceItems.Count; i++)
                    {
                        var currentItem = AllianceItems.GetItem(i) as BuildingProgressItem;
                        if (currentItem != null && currentItem.QueueData.QueueKey.Equals(building.QueueKey))
                        {
                            RemoveItem(currentItem, true);
                        }
                    }
                    SortAllianceItems();
                    break;
            }
        }
    }

    /// <summary>
    /// Изменилась очередь исследования рецепта
    /// </summary>
    /// <param name="data">Данные об очереди</param>
    /// <param name="type">Тип обновления</param>
    private void RecipeResearhChanged(AllianceCityRecipeResearchData data, UpdateTypes type)
    {
        // Follows the same pattern as the conversion queue for recipe research items, matched by
        // TimerKey.
        switch (type)
        {
            case UpdateTypes.Add:
                AllianceCityRecipeResearchProgressItem item = new AllianceCityRecipeResearchProgressItem(data);
                item.Finished += ItemOnFinished;
                AllianceItems.Add(item);
                SortAllianceItems();
                break;

            case UpdateTypes.Update:
                SortAllianceItems();
                break;

            case UpdateTypes.Remove:
                for (int i = 0; i < AllianceItems.Count; i++)
                {
                    var currentItem = AllianceItems.GetItem(i) as AllianceCityRecipeResearchProgressItem;
                    if (currentItem != null && currentItem.QueueData.TimerKey.Equals(data.TimerKey))
                    {
                        RemoveItem(currentItem, true);
                    }
                }
                SortAllianceItems();
                break;
        }
    }
    
    /// <summary>
    /// Orders items by remaining time, longest first. The comparer returns it2 minus it1, so for
    /// items with 30 and 90 remaining it gives 60, which is positive, and the 90 item is placed
    /// before the 30 item.
    /// </summary>
    private void SortAllianceItems()
    {
        AllianceItems.Sort((it1, it2) => (int)(it2.TimerData.RemainingTime - it1.TimerData.RemainingTime));
    }
    #endregion ALLIANCE_CITY
		
    /// <summary>
    /// Stores the collection's Count plus the delta as that tab's count, so with 2 items and an
    /// insert it stores 3. An empty alliance tab forces tab 0; otherwise an empty personal tab
    /// forces tab 1. With both tabs non-empty the current tab is kept. The panel is then expanded
    /// on the active tab or hidden.
    /// </summary>
    private void ItemsOnChange(int change, int tabIndex)
    {
        if(tabIndex == 0)
        {
            ItemsCount = Items.Count + change;
        }
        else if(tabIndex == 1)
        {
            AllianceItemsCount = AllianceItems.Count + change;
        }

        if(AllianceItemsCount == 0)
        {
            ActiveTab = 0;
        }
        else if(ItemsCount == 0)
        {
            ActiveTab = 1;
        }

        UpdatePanelPosition();
    }

    /// <summary>
    /// Expands the panel on ActiveTab while either tab has items and hides it when both counts are
    /// 0. The forse flag is passed to ProgressPanel unchanged.
    /// </summary>
    private void UpdatePanelPosition(bool forse = false)
    {
        if(ItemsCount > 0 || AllianceItemsCount > 0)
        {
            ProgressPanel.Expand(ActiveTab, forse);
        }
        else
        {
            ProgressPanel.Hide(forse);
        }
    }

    /// <summary>
    /// PressStart and PressEnd turn the general click effect on and off.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    /// <summary>
    /// The tab press effect turns on only when the tab has items, in line with ClickTabMy, which
    /// ignores clicks on an empty tab.
    /// </summary>
    public void PressStartTabMy()
    {
        if(Items.Count > 0)
        {
            ClickTabMyEffectEnable = true;
        }
    }

    public void PressEndTabMy()
    {
        ClickTabMyEffectEnable = false;
    }

    /// <summary>
    /// Mirrors PressStartTabMy for the alliance list.
    /// </summary>
    public void PressStartTabAlliance()
    {
        if(AllianceItems.Count > 0)
        {
            ClickTabAllianceEffectEnable = true;
        }
    }

    public void PressEndTabAlliance()
    {
        ClickTabAllianceEffectEnable = false;
    }
    
    public void ClickSwitch()
    {
        ProgressPanel.Switch(ActiveTab);
    }

    /// <summary>
    /// Ignored when there are no personal items. If the panel shows only its caption, or tab 0 is
    /// already active, ActiveTab is set and Switch is called. Otherwise the panel is past the
    /// caption state on the other tab and tweens across to tab 0.
    /// </summary>
    public void ClickTabMy()
    {
        if(Items.Count == 0) return;
        var switchPanel = ProgressPanel.PanelState == ProgressPanel.State.CaptionShowed || ActiveTab == 0;
        ActiveTab = 0;
        if(switchPanel){
            ProgressPanel.Switch(ActiveTab);
        }else{
            ProgressPanel.TweenToTab(ActiveTab);
        }
    }

    /// <summary>
    /// Mirrors ClickTabMy for tab 1 and the alliance list.
    /// </summary>
    public void ClickTabAlliance()
    {
        if(AllianceItems.Count == 0) return;
        var switchPanel = ProgressPanel.PanelState == ProgressPanel.State.CaptionShowed || ActiveTab == 1;
        ActiveTab = 1;
        if(switchPanel){
            ProgressPanel.Switch(ActiveTab);
        }else{
            ProgressPanel.TweenToTab(ActiveTab);
        }
    }

    #region LocalPosition
    /// <summary>
    /// Bound position of the widget. UpdatePosition moves it off screen on x, and game start and
    /// stop reset it to zero.
    /// </summary>
    private readonly Property<Vector3> _privateLocalPositionProperty = new Property<Vector3>();

    public Property<Vector3> LocalPositionProperty
    
    {
        get { return _privateLocalPositionProperty; }
    }

    public Vector3 LocalPosition
    {
        get { return LocalPositionProperty.GetValue(); }
        set { LocalPositionProperty.SetValue(value); }
    }
    #endregion

    /// <summary>
    /// When IsFast is set, nothing is reset. Otherwise the position returns to zero, the widget
    /// goes back to its show position and the tab is chosen for the current view.
    /// </summary>
    private void GameStartedHandler()
    {
        if(CoreBase.Game.IsFast) return;

        LocalPosition = Vector3.zero;
        ResetToShowPosition();
		UpdateActiveTabByCurrentView();
    }

    /// <summary>
    /// Both branches empty the personal list, the hidden marches and the alliance list. Only the
    /// branch taken when IsFast is false also cleans the tween and resets the position.
    /// </summary>
    private void GameStoppedHandler()
    {
        if(CoreBase.Game.IsFast)
        {
            ClearItems();
            ClearAllianceItems();
            return;
        }

        CleanTween();
        ClearItems();
        ClearAllianceItems();
        LocalPosition = Vector3.zero;
        ResetToShowPosition();
    }

    /// <summary>
    /// Removes index 0 until the list is empty, with each item cleaned and unsubscribed by
    /// RemoveItem. Hidden marches are not in Items, so they are unsubscribed and cleaned here
    /// separately before their list is cleared.
    /// </summary>
    private void ClearItems()
    {
        while(Items.Count > 0)
        {
            RemoveItem(Items.GetItem(0));
        }
        for(int i = 0; i < _hiddenMarches.Count; i++)
        {
            _hiddenMarches[i].Finished -= ItemOnFinished;
            _hiddenMarches[i].Clean();
        }
        _hiddenMarches.Clear();
    }

    /// <summary>
    /// Handles an item's own Finished event. The item may belong to either list, so removal is
    /// tried on both. Clean is not called here, unlike in RemoveItem.
    /// </summary>
    private void ItemOnFinished(ProgressItem item)
    {
        item.Finished -= ItemOnFinished;
        Items.Remove(item);
        AllianceItems.Remove(item);
    }

    /// <summary>
    /// Unsubscribes Finished, cleans the item, then removes it from the list the flag selects.
    /// Alliance callers pass true, because with false only Items is searched.
    /// </summary>
    private void RemoveItem(ProgressItem item, bool fromAllianceItems = false)
    {
        item.Finished -= ItemOnFinished;
        item.Clean();
        if (fromAllianceItems)
        {
            AllianceItems.Remove(item);
        }
        else
        {
            Items.Remove(item);
        }
    }

    /// <summary>
    /// Runs when any panel opens or closes, and re-evaluates whether the widget should be pushed
    /// off screen.
    /// </summary>
    private void PanelChangeHandler(DynamicControl data)
    {
        UpdatePosition();
    }

    private void OutdoorFullscreenChangedHandler(bool isFullscreen, bool forced)
    {
        
    }

    private void UpdatePosition()
    {
        // Counts as fullscreen when the top panel is fullscreen, or when a panel is visible while
        // the scene is not. In fullscreen, x is set to -10000 to move the widget out of view;
        // otherwise x returns to 0. In both cases y and z are kept.
        var isFullscreen = Ngui.gui.UpPanel.IsFullscreen || (PanelManager.Instance.IsAnyPanelVisible && !PanelManager.Instance.IsSceneVisible);

        var oldPos = LocalPosition;
        oldPos.Set(isFullscreen? -10000f : 0f, oldPos.y, oldPos.z);

        LocalPosition = oldPos;
    }

    private void UpdateVisible()
    {
        // Hides the widget whenever the top panel is fullscreen or any panel is visible, whether
        // or not the scene is visible.
        Visible = !(Ngui.gui.UpPanel.IsFullscreen || PanelManager.Instance.IsAnyPanelVisible);
    }

    /// <summary>
    /// Applies the same longest-remaining-first order as SortAllianceItems to the personal list.
    /// </summary>
    private void SortItems()
    {
        Items.Sort((it1, it2) => (int)(it2.TimerData.RemainingTime - it1.TimerData.RemainingTime));
    }

    /// <summary>
    /// Add creates items for the given research keys and re-sorts, Update only re-sorts, and Remove
    /// drops each key's item without re-sorting.
    /// </summary>
    private void ResearchManagerOnQueueChanged(UpdateTypes type, List<string> list)
    {
        switch(type)
        {
            case UpdateTypes.Add:
                AddResearchsToQueue(list);
                SortItems();
            break;
            case UpdateTypes.Update:
                SortItems();
            break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveResearchsFromQueue(list[i]);
                }
            break;
        }
    }

    /// <summary>
    /// Keys no longer present in the user's research queue are skipped, so a stale Add creates
    /// nothing for them.
    /// </summary>
    private void AddResearchsToQueue(List<string> researchKeys)
    {
        var user = CoreBase.Game.User;
        for (int i = 0, max = researchKeys.Count; i < max; i++)
        {
            var queueKey = researchKeys[i];
            if(!user.ResearchQueue.ContainsKey(queueKey)) continue;
            var researchData = user.ResearchQueue[queueKey];
            var researchProgressItem = new ResearchProgressItem(researchData);
            researchProgressItem.Finished += ItemOnFinished;
            Items.Add(researchProgressItem);
        }
    }

    /// <summary>
    /// Removes only the first research item whose QueueKey matches. A key with no match leaves the
    /// list untouched.
    /// </summary>
    private void RemoveResearchsFromQueue(string queueKey)
    {
        for(int i = 0; i < Items.Count; i++)
        {
            var research = Items.GetItem(i) as ResearchProgressItem;
            if(research == null) continue;
            if(research.QueueData.QueueKey != queueKey) continue;

            RemoveItem(research);
            break;
        }
    }

    /// <summary>
    /// Handles construction queue changes for one city. All items go through the shared building
    /// helpers with isDestroy false, while DestroyBuildingChangedHandler uses the same helpers with
    /// true.
    /// </summary>
    private void BuildingManagerOnQueueChanged(UpdateTypes type, int cityId, List<string> list)
    {
        switch(type)
        {
            case UpdateTypes.Add:
                for (int i = 0; i < list.Count; i++)
                {
                    AddBuildingsToQueue(cityId, list[i], false);
                }
            SortItems();
            break;
            case UpdateTypes.Update:
                SortItems();
            break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveBuildingFromQueue(cityId, list[i], false);
                }
            break;
        }
    }

    /// <summary>
    /// Takes the building from BuildingsQueue for a construction or from DestroyQueue for a
    /// demolition, and adds nothing if the key is in neither. The item records isDestroy so that
    /// removal can tell the two kinds apart.
    /// </summary>
    private void AddBuildingsToQueue(int cityId, string queueKey, bool isDestroy)
    {
        var user = CoreBase.Game.User;
        var city = user.GetCity(cityId);
        BuildingData buildingData = null;
        if(!isDestroy && city.BuildingsQueue.ContainsKey(queueKey))
        {
            buildingData = city.BuildingsQueue[queueKey];
        }
        if(isDestroy && city.DestroyQueue.ContainsKey(queueKey))
        {
            buildingData = city.DestroyQueue[queueKey];
        }
        if(buildingData == null) return;
        var buildingItem = new BuildingProgressItem(buildingData, isDestroy);
        buildingItem.Finished += ItemOnFinished;
        Items.Add(buildingItem);
    }

    /// <summary>
    /// A building item matches only when its IsDestroy equals the flag and the key equals its
    /// QueueKey for a construction or its DestroyKey for a demolition. A construction and a
    /// demolition of the same building are therefore removed independently. Only the first match is
    /// removed, and cityId plays no part in the search.
    /// </summary>
    private void RemoveBuildingFromQueue(int cityId, string queueKey, bool isDestroy)
    {
        for(int i = 0; i < Items.Count; i++)
        {
            var building = Items.GetItem(i) as BuildingProgressItem;
            if(building == null) continue;
            if(building.IsDestroy != isDestroy) continue;
            if(!isDestroy && building.QueueData.QueueKey != queueKey) continue;
            if(isDestroy && building.QueueData.DestroyKey != queueKey) continue;
            RemoveItem(building);
            break;
        }
    }

    /// <summary>
    /// Handles demolition queue changes. The flow is the same as for construction, but with
    /// isDestroy true, so items come from DestroyQueue and are removed by DestroyKey.
    /// </summary>
    private void DestroyBuildingChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch(type)
        {
            case UpdateTypes.Add:
            for (int i = 0; i < list.Count; i++)
            {
                AddBuildingsToQueue(cityId, list[i], true);
            }
            SortItems();
            break;
            case UpdateTypes.Update:
                SortItems();
            break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveBuildingFromQueue(cityId, list[i], true);
                }
            break;
        }
    }

    /// <summary>
    /// Add creates a training item per key and re-sorts, and Remove drops the first matching item
    /// for each key.
    /// </summary>
    private void UnitsQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch(type)
        {
            case UpdateTypes.Add:
                for (int i = 0; i < list.Count; i++)
                {
                    AddUnitToQueue(cityId, list[i]);
                }
                SortItems();
            break;
            case UpdateTypes.Update:
                SortItems();
            break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveUnitFromQueue(cityId, list[i]);
                }
            break;
        }
    }

    /// <summary>
    /// Adds a training item for the city's unit queue entry. A key missing from that queue adds
    /// nothing.
    /// </summary>
    private void AddUnitToQueue(int cityId, string queueKey)
    {
        var city = CoreBase.Game.User.GetCity(cityId);
        if (!city.UnitsQueue.ContainsKey(queueKey)) return;
        var unitData = city.UnitsQueue[queueKey];
        var trainingItem = new TrainingProgressItem(unitData);
        trainingItem.Finished += ItemOnFinished;
        Items.Add(trainingItem);
    }

    /// <summary>
    /// Training items are matched by QueueKey only; the city id plays no part in the search.
    /// </summary>
    private void RemoveUnitFromQueue(int cityId, string queueKey)
    {
        for(int i = 0; i < Items.Count; i++)
        {
            var training = Items.GetItem(i) as TrainingProgressItem;
            if(training == null) continue;
            if(training.QueueData.QueueKey != queueKey) continue;

            RemoveItem(training);
            break;
        }
    }

    /// <summary>
    /// Unlike most queues here, march Update events re-check each march's visibility through
    /// UpdateMarch before re-sorting.
    /// </summary>
    private void MarchQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch(type)
        {
            case UpdateTypes.Add:
                for (int i = 0; i < list.Count; i++)
                {
                    AddMarchToQueue(cityId, list[i]);
                }
                SortItems();
            break;
            case UpdateTypes.Update:
                for (int i = 0; i < list.Count; i++)
                {
                    UpdateMarch(cityId, list[i]);
                }
                SortItems();
            break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveMarchFromQueue(cityId, list[i]);
                }
            break;
        }
    }

    /// <summary>
    /// A march with no duration and no AssaultId is not shown. Transfer and wave marches are created
    /// but kept hidden.
    /// </summary>
    private void AddMarchToQueue(int cityId, string queueKey)
    {
        var marchData = DataHelper.GetMarchData(cityId, queueKey);
        if(marchData == null) return;

        // For example, TotalTime 0 with an empty AssaultId returns here, while TotalTime 0 with an
        // AssaultId set still creates an item.
        if(marchData.TotalTime <= 0 && string.IsNullOrEmpty(marchData.AssaultId)) return;

        var marchItem = new MarchProgressItem(marchData);
        marchItem.Finished += ItemOnFinished;
        // Only Transfer and Wave are hidden at creation. A march added with direction Return goes
        // into Items and is hidden only by a later UpdateMarch, because IsMarchVisible also
        // rejects Return.
        if(marchItem.QueueData.Direction == MarchDirection.Transfer || marchItem.QueueData.Direction == MarchDirection.Wave)
        {
            _hiddenMarches.Add(marchItem);
        }
        else
        {
            Items.Add(marchItem);
        }
    }

    /// <summary>
    /// Matches by TimerKey in both lists. A shown march that is no longer visible moves to the
    /// hidden list, and a hidden march that has become visible moves back into Items. A march moved
    /// by the first loop is still reached by the second but is skipped there, because it is not
    /// visible. Each march found is also updated.
    /// </summary>
    private void UpdateMarch(int cityId, string queueKey)
    {
        for(int i = 0; i < Items.Count; i++)
        {
            var march = Items.GetItem(i) as MarchProgressItem;
            if(march == null) continue;
            if(march.QueueData.TimerKey != queueKey) continue;
            if(!IsMarchVisible(march.QueueData))
            {
                _hiddenMarches.Add(march);
                Items.Remove(march);
            }
            march.Update();
            break;
        }
        for(int i = 0; i < _hiddenMarches.Count; i++)
        {
            var march = _hiddenMarches[i];
            if(march.QueueData.TimerKey != queueKey) continue;
            if(!IsMarchVisible(march.QueueData)) continue;
            
            _hiddenMarches.Remove(march);
            Items.Add(march);
            march.Update();
            break;
        }
    }

    /// <summary>
    /// Wave, Transfer and Return marches are hidden; every other direction is shown.
    /// </summary>
    private bool IsMarchVisible(MarchBaseData march)
    {
        switch(march.Direction)
        {
            case MarchDirection.Wave:
            case MarchDirection.Transfer:
            case MarchDirection.Return:
            return false;
        }
        return true;
    }

    /// <summary>
    /// Searches both lists by TimerKey. The shown march is cleaned through RemoveItem, while the
    /// hidden one is only taken out of _hiddenMarches.
    /// </summary>
    private void RemoveMarchFromQueue(int cityId, string queueKey)
    {
        for(int i = 0; i < Items.Count; i++)
        {
            var march = Items.GetItem(i) as MarchProgressItem;
            if(march == null) continue;
            if(march.QueueData.TimerKey != queueKey) continue;

            RemoveItem(march);
            break;
        }

        for(int i = 0; i < _hiddenMarches.Count; i++)
        {
            var march = _hiddenMarches[i];
            if(march.QueueData.TimerKey != queueKey) continue;
            _hiddenMarches.Remove(march);
            break;
        }
    }

    /// <summary>
    /// Recovery items are looked up by key alone; the city id passed with the event is not used.
    /// Update calls Update on the matching item and then re-sorts.
    /// </summary>
    private void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch(type)
        {
            case UpdateTypes.Add:
                for (int i = 0; i < list.Count; i++)
                {
                    AddRecoveryQueue(list[i]);
                }
                SortItems();
            break;
            case UpdateTypes.Update:
                for (int i = 0; i < list.Count; i++)
                {
                    UpdateRecoveryQueue(list[i]);
                }
                SortItems();
            break;
            case UpdateTypes.Remove:
                for (int i = 0; i < list.Count; i++)
                {
                    RemoveRecoveryQueue(list[i]);
                }
            break;
        }
    }

    private void AddRecoveryQueue(string queueKey)
    {
        if(!CoreBase.Game.User.RecoveryQueue.ContainsKey(queueKey)) return;
        var recoveryItem = new RecoveryProgressItem(CoreBase.Game.User.RecoveryQueue[queueKey]);
        recoveryItem.Finished += ItemOnFinished;
        Items.Add(recoveryItem);
    }

    private void UpdateRecoveryQueue(string queueKey)
    {
        for(int i = 0; i < Items.Count; i++)
        {
            var recovery = Items.GetItem(i) as RecoveryProgressItem;
            if(recovery == null) continue;
            if(recovery.QueueData.QueueKey != queueKey) continue;

            recovery.Update();
            break;
        }
    }

    private void RemoveRecoveryQueue(string queueKey)
    {
        for(int i = 0; i < Items.Count; i++)
        {
            var recovery = Items.GetItem(i) as RecoveryProgressItem;
            if(recovery == null) continue;
            if(recovery.QueueData.QueueKey != queueKey) continue;

            Items.Remove(recovery);
            break;
        }
    }

    /// <summary>
    /// Jewel and rune crafts share one handler and one item type, and are told apart by the
    /// provider passed in.
    /// </summary>
    private void JewelCraftChangeHandler(UpdateTypes type, string key)
    {
        StoneCraftChangeHandler(type, key, StoneProvider.JewelProvider);
    }

    private void RuneCraftChangeHandler(UpdateTypes type, string key)
    {
        StoneCraftChangeHandler(type, key, StoneProvider.RuneProvider);
    }

    private void StoneCraftChangeHandler(UpdateTypes type, string key, StoneProvider provider)
    {
        switch(type)
        {
            case UpdateTypes.Add:
                AddStoneCraftToQueue(key, provider);
                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                RemoveStoneCraftFromQueue(key, provider);
                break;
        }
    }

    private void AddStoneCraftToQueue(string queueKey, StoneProvider provider)
    {
        StoneCraftData data = provider.GetStoneCraftQueueData(queueKey);
        if(data == null) return;
        var item = new StoneCraftProgressItem(data, provider);
        item.Finished += ItemOnFinished;
        Items.Add(item);
    }

    /// <summary>
    /// Matching on the provider as well as the key keeps a jewel craft and a rune craft with the
    /// same key apart.
    /// </summary>
    private void RemoveStoneCraftFromQueue(string queueKey, StoneProvider provider)
    {
        for(int i = 0; i < Items.Count; i++)
        {
            var item = Items.GetItem(i) as StoneCraftProgressItem;
            if(item == null) continue;
            if(item.Data.Key == queueKey && item.Provider == provider)
            {
                Items.Remove(item);
                break;
            }
        }
    }

    /// <summary>
    /// Follows the same Add, Update and Remove pattern as the other single-key queues, and the
    /// Remove branch does not re-sort.
    /// </summary>
    private void CraftChangedHandler(UpdateTypes type, string data)
    {
        switch(type)
        {
            case UpdateTypes.Add:
                AddCraftToQueue(data);
                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                RemoveCraftFromQueue(data);
                break;
        }
    }

    /// <summary>
    /// Uses TryGetValue on the user's craft queue, so an unknown key adds nothing.
    /// </summary>
    private void AddCraftToQueue(string queueKey)
    {
        CraftData data;
        if(!CoreBase.Game.User.CraftQueue.TryGetValue(queueKey, out data)) return;
        var craftItem = new CraftProgressItem(data);
        craftItem.Finished += ItemOnFinished;
        Items.Add(craftItem);
    }

    private void RemoveCraftFromQueue(string queueKey)
    {
        for(int i = 0; i < Items.Count; i++)
        {
            CraftProgressItem data = Items.GetItem(i) as CraftProgressItem;
            if(data == null) continue;
            if(data.Data.Key != queueKey) continue;

            Items.Remove(data);
            break;
        }
    }

    /// <summary>
    /// Hides the widget by moving it down by its full height on y.
    /// </summary>
    protected override Vector3 GetHidePosition()
    {
        return new Vector3(0, -GetHeight());
    }

    /// <summary>
    /// The height is the panel caption height plus 360 plus the bottom panel height. With a caption
    /// of 40 and a bottom panel of 100 it is 500, so the hide position is (0, -500, 0). Without a
    /// panel it logs an error and returns 0, which leaves the hide position at the origin.
    /// </summary>
    private float GetHeight()
    {
        if(ProgressPanel == null){
            CoreBase.LogError("Can't find element \"MovablePanel\" in ProgressWidget");
            return 0;
        }
        return ProgressPanel.GetCaptionHeight() + 360f + PanelManager.Instance.BottomPanelHeight;
    }

    /// <summary>
    /// Add wraps each key in a UnitImproveProgressItem, Update re-sorts, and Remove cleans the
    /// first matching item for each key.
    /// </summary>
    private void UnitsImproveQueueChanged(UpdateTypes type, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                for (var i = 0; i < list.Count; i++)
                    AddUnitImprove(list[i]);
                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                for (var i = 0; i < list.Count; i++)
                    RemoveUnitImprove(list[i]);
                break;
        }
    }

    private void AddUnitImprove(string queueKey)
    {
        UnitImproveQueueData data;
        // Skips keys missing from the improve queue and keys stored with a null value.
        if (!CoreBase.Game.User.UnitsImproveQueue.TryGetValue(queueKey, out data) || data==null) return;
        var unitImproveItem = new UnitImproveProgressItem(data);
        unitImproveItem.Finished += ItemOnFinished;
        Items.Add(unitImproveItem);
    }

    private void RemoveUnitImprove(string queueKey)
    {
        for (var i = 0; i < Items.Count; ++i)
        {
            var item = Items.GetItem(i) as UnitImproveProgressItem;
            if (item == null) continue;
            if (item.QueueData.QueueKey == queueKey)
            {
                RemoveItem(item);
                break;
            }
        }
    }

    private void AcesUpgradeQueueChanged(UpdateTypes type, string key)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                AddAceUpgrade(key);
                SortItems();
                break;
            case UpdateTypes.Update:
                SortItems();
                break;
            case UpdateTypes.Remove:
                RemoveAceUpgrade(key);
                break;
        }
    }

    private void AddAceUpgrade(string queueKey)
    {
        // Ace upgrades are read from the city returned by DataHelper.GetCity(0). A missing city, a
        // missing key or a null entry adds nothing.
        CityData city = DataHelper.GetCity(0);
        if (city == null) return;
        AceData ace;
        if (!city.AcesUpgradeQueue.TryGetValue(queueKey, out ace) || ace == null) return;
        var unitImproveItem = new AceUpgradeProgressItem(ace);
        unitImproveItem.Finished += ItemOnFinished;
        Items.Add(unitImproveItem);
    }

    /// <summary>
    /// Cleans and removes the first ace upgrade item whose QueueKey matches.
    /// </summary>
    private void RemoveAceUpgrade(string queueKey)
    {
        for (var i = 0; i < Items.Count; ++i)
        {
            var item = Items.GetItem(i) as AceUpgradeProgressItem;
            if (item == null) continue;
            if (item.QueueData.QueueKey == queueKey)
            {
                RemoveItem(item);
                break;
            }
        }
    }
}
