/*
 * Builds and runs the panel where the player picks units and a hero or counselor to send on a
 * march from a city to a world location, then sends the march. CreateControls puts the background,
 * scroll, hero block, a unit row per eligible unit type and the info block with the counters and
 * the send button in place. Each slider change reaches UnitChangedHandler, which refreshes the
 * counters and march time and trims the other rows when the total passes the hero's march limit.
 * TryToSendMarch runs a chain of checks and confirmation dialogs before SendMarsh calls the
 * server, and the panel closes once the server or the march queue reports success.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldSendUnitsPanel : CaptionPanel
{
    protected WorldSendBlock _info;
    protected Scroll _scroll;
    protected DynamicControl _bg;
    protected IWorldSendHeroBlock _hero;
    protected MarchType _marchType;
    protected Data.WorldLocationData _location;
    /// <summary>
    /// Re-entry guard for the two Adjust methods: they call SelectUnits on rows, and if that raises
    /// the row's Changed event back into UnitChangedHandler, the flag stops a nested adjustment
    /// while one is running.
    /// </summary>
    protected bool AdjustSelectedUnitsInProgress;

    /// <summary>
    /// Number of sliders whose thumb is currently held; scrolling is allowed only while this is
    /// zero.
    /// </summary>
    private int _rolloverCounter;
    private IWorldSendUnitsPanelHelper _helper;

    protected virtual void AddSpacingBeforeUnits()
    {
        _bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
    }

    /// <summary>
    /// The order matters: the scroll must be attached and _hero must exist before AddUnits, which
    /// reads _hero.SendHero. _info is created after the rows, so UnitChangedHandler and
    /// UpdateSendButtonState return early until it exists.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        _marchType = Data.Get<MarchType>("marchType");

        SetCaption();

        _helper = IoCSetup.Resolve<IWorldSendUnitsPanelHelper>();

        DontCleanPanel = true;

        _location = Data.WorldLocation;

        _bg = _helper.AddBackground(this);

        _scroll = new Scroll();

        _helper.AddHeroBlockToBackground(this);

        _bg.AddChild(_scroll);

        _helper.AddScrollTopBorder(_scroll);

        AddSpacingBeforeUnits();

        AddUnits();
        // The assault, onslaught counter and defend marches share one block type, resolved without
        // arguments; all other march types get a block resolved by march type.
        if (_marchType == MarchType.AssaultCreator ||
            _marchType == MarchType.Onslaught_Counter ||
            _marchType == MarchType.Defend)
            _info = IoCSetup.Resolve<WorldSendAssaultBlock>();
        else
            _info = IoCSetup.Resolve<WorldSendBlock>(_marchType);
        _info.ChooseAll += ChooseAllHandler;
        _info.UnselectAll += UnselectAllHandler;
        _info.Send += SendHandler;
        _bg.AddChild(_info);

        // The counters start at zero selected units and zero capacity, against the city's total
        // for this march type and the hero's march limit.
        _info.UpdateCounters(0, 0, GetTotalUnitsCount(), 0, _hero.MaxMarchUnits);
        UpdateSendButtonState();
        _helper.AddBottomBorder(_bg);

        // Rows are rebuilt whenever the city's units change; Clean removes this subscription.
        CoreBase.Game.UnitsManager.Changed += UnitsChangedHandler;
    }

    /// <summary>
    /// Detaches every event this panel may have added, including QueueChanged, which only SendMarsh
    /// subscribes. Removing a handler that was never added is a no-op for C# events, so this runs
    /// safely whichever path was taken.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.MarchManager.QueueChanged -= QueueChangeHandler;
        CoreBase.Game.UnitsManager.Changed -= UnitsChangedHandler;

        if (_hero != null)
        {
            _hero.Changed -= SendHeroChanged;
            ((DynamicControl)_hero).Clean();
        }


        if (_info != null)
        {
            _info.Clean();
        }
        if (_scroll != null)
        {
            _scroll.Clean();
        }
		
		if (_previousSelection != null)
        {
            _previousSelection.Clear();
            _previousSelection = null;
        }
    }

    /// <summary>
    /// RemoveUnits stores each row's selected count in _previousSelection, then AddUnits rebuilds
    /// the rows from the city's current units and restores those counts. The scroll is reset to the
    /// top because the row set may have changed.
    /// </summary>
    protected void UnitsChangedHandler(UpdateTypes type, int cityId, List<UnitId> list)
    {
        RemoveUnits();
        AddUnits();
        _scroll.ResetPosition();
        _scroll.Update();
    }

    /// <summary>
    /// Marches of other types, such as Raid, fall through with no case and keep whatever caption
    /// the base panel set.
    /// </summary>
    private void SetCaption()
    {
        switch (_marchType)
        {
            case MarchType.Attack:
                Caption = Language.Attack_Dialog.Win_Name;
                break;
            case MarchType.Espionage:
                Caption = Language.Attack_Dialog.Win_Name_Espionage;
                break;
            case MarchType.Reinforcement:
                Caption = Language.Common.Reinforcement;
                break;
            case MarchType.AssaultCreator:
            case MarchType.Onslaught_Counter:
            case MarchType.Defend:
                Caption = Language.OnslaughtMoreDetailed_Dialog.Win_Name;
                break;
        }
    }

    /// <summary>
    /// Replaces any existing hero block, detaching its Changed handler and cleaning it before the
    /// new block is made. The helper decides whether the block goes into the scroll or the
    /// background.
    /// </summary>
    public void AddHeroBlock()
    {
        if (_hero != null)
        {
            _hero.Changed -= SendHeroChanged;
            ((DynamicControl)_hero).Clean();
            _hero = null;
        }

        _hero = IoCSetup.Resolve<WorldSendHeroesBlock>();
        _helper.GetParentForHeroBlock(_scroll, _bg).AddChild((DynamicControl)_hero);
        _helper.AddHeroSeparator(_scroll);

        _hero.Changed += SendHeroChanged;
    }

    /// <summary>
    /// Rows follow the order of the game's unit dictionary, and only types the city holds get a
    /// row. An attack march lists only Attack class units, espionage only Recon, and assault,
    /// onslaught counter, defend and raid only Attack class. Reinforcement and any other type lists
    /// every unit the city has.
    /// </summary>
    private void AddUnits()
    {
        _helper.AddHeroBlockToScroll(this);
        _helper.AddScrollSpacing(_scroll);

        var city = CoreBase.Game.User.GetCity(Data.CityId);

        foreach (var iUnit in CoreBase.Game.Dictionary.Units)
        {
            Data.UnitData unit;

            if (!city.Units.TryGetValue(iUnit.Key, out unit))
                continue;
            if (!((_marchType == MarchType.Attack && unit.Unit.Class != UnitClass.Attack) ||
                  (_marchType == MarchType.Espionage && unit.Unit.Class != UnitClass.Recon) ||
                  ((_marchType == MarchType.AssaultCreator || _marchType == MarchType.Onslaught_Counter || _marchType == MarchType.Defend || _marchType == MarchType.Raid)
                      && unit.Unit.Class != UnitClass.Attack)))
            {
                // Each row learns whether a hero goes on the march. Its Changed event drives the
                // counters, and its thumb events drive the scroll lock.
                var item = IoCSetup.Resolve<WorldSendUnitItem>(unit, true, _hero.SendHero);
                item.Changed += UnitChangedHandler;
                item.ThumbPressChanged += ScrollAllowHandler;
                _scroll.AddChild(item);
                _helper.AddUnitSeparator(_scroll);

                // Restores the count the player had picked before a rebuild; a unit type that is
                // new since then starts unselected.
                if (_previousSelection != null)
                {
                    if (_previousSelection.ContainsKey(iUnit.Key))
                            item.SelectUnits(_previousSelection[iUnit.Key]);
                }
            }

        }
		
		// The saved selection is used once and dropped. RemoveUnits recreates it on the next
		// rebuild, so a later AddUnits without a RemoveUnits restores nothing.
		if (_previousSelection != null)
        {
            _previousSelection.Clear();
            _previousSelection = null;
        }       

        // Pushes the hero's bonuses and limit into the fresh rows.
        UpdateBonus();
    }
    
    /// <summary>
    /// Selected count per unit type, carried from RemoveUnits to the next AddUnits. The initial
    /// empty dictionary means the first AddUnits restores nothing.
    /// </summary>
    Dictionary<UnitId, long> _previousSelection = new Dictionary<UnitId, long>(EnumComparer.UnitId);
    private void RemoveUnits()
    {
        if (_scroll == null)
        {
            return;
        }
        _previousSelection = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }

            // Ends any active thumb press and the keyboard coroutine before the rows are
            // destroyed, so no drag or input state outlives its row.
            item.Slider.ThumbPressEnd();
            item.StopKeyboardVisibleCoroutine();
            if (_previousSelection.ContainsKey(item.Unit.Id))
            {
                _previousSelection[item.Unit.Id] = item.SelectedCount;
            }
            else
            {
                _previousSelection.Add(item.Unit.Id, item.SelectedCount);
            }
        }

        // Only unit rows are saved, but CleanChilds clears every child, separators and spacing
        // included; AddUnits adds them again.
        _scroll.CleanChilds();
    }

    private void UnselectAllHandler()
    {
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }

            item.UnselectAll();
        }
    }

    /// <summary>
    /// Reads the city rather than the rows. Attack counts only Attack class units and espionage
    /// only Recon; every other march type counts all of the city's units, including those AddUnits
    /// leaves out.
    /// </summary>
    private long GetTotalUnitsCount()
    {
        long count = 0;
        var city = CoreBase.Game.User.GetCity(Data.CityId);

        foreach (var unit in city.Units)
        {
            if (!((_marchType == MarchType.Attack && unit.Value.Unit.Class != UnitClass.Attack) ||
                  (_marchType == MarchType.Espionage && unit.Value.Unit.Class != UnitClass.Recon)))
                count += unit.Value.Count;
        }

        return count;
    }

    private long GetSelectedUnitsCount()
    {
        long count = 0;

        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }

            count += item.SelectedCount;
        }

        return count;
    }

    /// <summary>
    /// Adds up selected count times base capacity per row as a double, so large totals do not
    /// overflow a long before the bonus is applied.
    /// </summary>
    private double GetSelectedUnitsCapacityWithoutBonuses()
    {
        double capacity = 0;

        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }

            capacity += item.SelectedCount * (double)item.UnitInfo.Capacity;
        }

        return capacity;
    }

    /// <summary>
    /// Applies the hero's capacity bonus as 1 + bonus / 100 and rounds to the nearest whole value.
    /// For example, 1,000 base capacity with a bonus of 25 gives 1,250.
    /// </summary>
    private long GetSelectedUnitsCapacity()
    {
        return (long)Math.Round(GetSelectedUnitsCapacityWithoutBonuses() * (1 + _hero.CapacityBonus / 100));
    }

    /// <summary>
    /// Same as above, but with the bonus figure that leaves out the competition part.
    /// </summary>
    private long GetSelectedUnitsCapacityWithoutCompetitionBonuse()
    {
        return (long)Math.Round(GetSelectedUnitsCapacityWithoutBonuses() * (1 + _hero.WithoutCompetiotinCapacityBonus / 100));
    }


    /// <summary>
    /// Hero changes that arrive while the server is waiting on a command are ignored, so the send
    /// button and the row bonuses stay as they were.
    /// </summary>
    private void SendHeroChanged()
    {
        if (Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        UpdateSendButtonState();
        UpdateBonus();        
    }

    /// <summary>
    /// The send button is enabled when a hero or a counselor goes with the march; a block that is
    /// not a WorldSendHeroesBlock never counts a counselor.
    /// </summary>
    private void UpdateSendButtonState()
    {
        if (_info == null || _hero == null)
        {
            return;
        }

        bool sendingEnabled = _hero.SendHero;
        WorldSendHeroesBlock heroesBlock = _hero as WorldSendHeroesBlock;
        bool SendCounselor = (heroesBlock != null && heroesBlock.SendCounselor);
        sendingEnabled = sendingEnabled || SendCounselor;

        _info.SendButtonDisabled = !sendingEnabled;
    }

    private void UpdateBonus()
    {
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }
            item.IsHeroSelected = _hero.SendHero;
            item.UpdateBonuses(_hero.CapacityBonus, _hero.WithoutCompetiotinCapacityBonus, _hero.MaxMarchUnits);            
            item.UpdateCount();
        }
    }

    /// <summary>
    /// Runs when the player taps the info block's select-all control: plays the click, then fills
    /// the rows up to the march limit.
    /// </summary>
    private void ChooseAllHandler()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        ChooseMaxUnits();
    }

    /// <summary>
    /// Selects every eligible unit when the total fits the hero's limit. Otherwise it spreads the
    /// limit evenly: types holding less than the current average keep all their units and leave the
    /// pool, and the average is recomputed until none is below it. The types that remain get the
    /// average, and any leftover is handed out one unit at a time. For example, with a limit of 101
    /// and types A=10, B=50, C=80: average 33 drops A (pool 91), then the average of 45 goes to B
    /// and C, and the 1 left goes to B, giving 10, 46 and 45.
    /// </summary>
    private void ChooseMaxUnits()
    {
        long maxUnits = _hero.MaxMarchUnits;

        long selectUnitsSum = 0;
        var city = CoreBase.Game.User.GetCity(Data.CityId);
        Dictionary<UnitId, long> TotalOfSubordinateUnits = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        Dictionary<UnitId, long> resultUnits = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        foreach (var unit in city.Units)
        {
            // The same filter as AddUnits, so only the listed unit types share the limit.
            if ((((_marchType == MarchType.Attack) || (_marchType == MarchType.Defend) || (_marchType == MarchType.AssaultCreator) || (_marchType == MarchType.Onslaught_Counter) || (_marchType == MarchType.Raid)) &&
                ((unit.Value.Unit.Class != UnitClass.Attack))) ||
                ((_marchType == MarchType.Espionage) && (unit.Value.Unit.Class != UnitClass.Recon)))
            {
                continue;
            }
            TotalOfSubordinateUnits[unit.Key] = unit.Value.Count;
            selectUnitsSum += unit.Value.Count;
            resultUnits[unit.Key] = unit.Value.Count;
        }
        if (selectUnitsSum > maxUnits)
        {
            selectUnitsSum = maxUnits;
            bool hasLowLimit;
            do
            {
                hasLowLimit = false;
                // Integer division, so the remainder is left in selectUnitsSum for the top-up pass
                // below.
                long average = selectUnitsSum / TotalOfSubordinateUnits.Count;
                List<UnitId> keys = new List<UnitId>(TotalOfSubordinateUnits.Keys);
                for (int i = 0; i < keys.Count; i++)
                {
                    UnitId key = keys[i];
                    if (TotalOfSubordinateUnits[key] < average)
                    {
                        TotalOfSubordinateUnits.Remove(key);
                        selectUnitsSum -= resultUnits[key];
                        hasLowLimit = true;
                    }
                }
                if (!hasLowLimit)
                {
                    for (int i = 0; i < keys.Count; i++)
                    {
                        resultUnits[keys[i]] = average;
                        selectUnitsSum -= average;
                    }
                }
            } while (hasLowLimit);
            // A single pass gives at most one extra unit to each type that still has spare units,
            // in key order. This is enough because the leftover from the integer division is
            // smaller than the number of types.
            if (selectUnitsSum > 0)
            {
                List<UnitId> keys = new List<UnitId>(TotalOfSubordinateUnits.Keys);
                for (int i = 0; i < keys.Count; i++)
                {
                    UnitId key = keys[i];
                    if (selectUnitsSum > 0 && TotalOfSubordinateUnits[key] > resultUnits[key])
                    {
                        resultUnits[key]++;
                        selectUnitsSum--;
                    }
                }
            }
        }
        // Only rows whose type is in the result are touched; rows outside the filter keep their
        // selection.
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }

            if (!resultUnits.ContainsKey(item.Unit.Id))
            {
                continue;
            }
            item.SelectUnits(resultUnits[item.Unit.Id]);
        }
    }

    /// <summary>
    /// Keeps the row the player just moved (ignoreId) at its count and shares what is left of the
    /// march limit among the other rows. It uses the same averaging as ChooseMaxUnits, but based on
    /// the current selections rather than the city's stock. If the moved row alone uses the whole
    /// limit, or the rest already fits, nothing changes. For example, limit 100, moved row 40,
    /// others A=10 and B=70: budget 60, average 30 drops A (budget 50), and B is set to 50.
    /// </summary>
    protected virtual void AdjustSelectedUnitsToMaxMarchCapacity(UnitId ignoreId)
    {
        if (AdjustSelectedUnitsInProgress)
            return;
        AdjustSelectedUnitsInProgress = true;
        var city = CoreBase.Game.User.GetCity(Data.CityId);

        long maxUnits = _hero.MaxMarchUnits;
        long sum = 0;

        Dictionary<UnitId, long> units = new Dictionary<UnitId, long>(EnumComparer.UnitId);

        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }
            if (item.Unit.Id == ignoreId)
            {
                maxUnits -= item.SelectedCount;
            }
            else
            {
                units[item.Unit.Id] = item.SelectedCount;
                sum += item.SelectedCount;
            }
        }

        // A budget under 1 or one that already covers the others' sum leaves every row as it is;
        // the flag is cleared on this early return too.
        if (maxUnits < 1 || maxUnits >= sum)
        {
            AdjustSelectedUnitsInProgress = false;
            return;
        }

        bool hasLowLimit;
        do
        {
            hasLowLimit = false;

            var averageCount = maxUnits / units.Count;

            var keys = new List<UnitId>(units.Keys);

            for (int i = 0; i < keys.Count; i++)
            {
                UnitId key = keys[i];
                if (units[key] < averageCount)
                {
                    maxUnits -= units[key];
                    units.Remove(key);
                    hasLowLimit = true;
                }
            }

            if (!hasLowLimit)
            {
                for (int i = 0; i < keys.Count; i++)
                {
                    var key = keys[i];
                    units[key] = averageCount;
                    maxUnits -= averageCount;
                }
            }

        } while (hasLowLimit);

        // The leftover from the integer averages goes one unit per type, and only to types where
        // the city holds more units than the new selection.
        if (maxUnits > 0)
        {
            var keys = new List<UnitId>(units.Keys);

            for (int i = 0; i < keys.Count; i++)
            {
                UnitId key = keys[i];
                if (maxUnits > 0 && city.Units[key].Count > units[key])
                {
                    units[key]++;
                    maxUnits--;
                }
            }
        }

        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }

            if (!units.ContainsKey(item.Unit.Id))
            {
                continue;
            }
            item.SelectUnits(units[item.Unit.Id]);
        }
        AdjustSelectedUnitsInProgress = false;
    }

    /// <summary>
    /// Cuts the excess over the march limit from the other selected rows in proportion to each
    /// row's slider maximum, rather than by averaging. Rows with nothing selected are left out. For
    /// example, limit 100, moved row 40, A selected 30 with slider max 30 and B selected 50 with
    /// slider max 90: the excess is 20 and A's share is 30/120, so A loses ceil(5)=5, B as the last
    /// key loses the rest, 15, and the result is A=25, B=35.
    /// </summary>
    protected void AdjustSelectedUnitsToMaxMarchCapacityPerPercents(UnitId ignoreId)
    {
        if (AdjustSelectedUnitsInProgress)
            return;
        AdjustSelectedUnitsInProgress = true;
        long maxUnits = _hero.MaxMarchUnits;
        long totalOfSubordinateUnits = 0;
        long sum = 0;
        long limitCount = 0;

        Dictionary<UnitId, long> units = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        Dictionary<UnitId, long> limitUnits = new Dictionary<UnitId, long>(EnumComparer.UnitId);

        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }
            if (item.Unit.Id == ignoreId)
            {
                maxUnits -= item.SelectedCount;
            }
            else if (item.SelectedCount > 0)
            {
                units[item.Unit.Id] = item.SelectedCount;
                totalOfSubordinateUnits += item.SelectedCount;
                limitCount += item.Slider.GetMaxCount();
                limitUnits[item.Unit.Id] = item.Slider.GetMaxCount();
            }
            else
            {
                limitUnits[item.Unit.Id] = 0;
            }
        }

        sum = totalOfSubordinateUnits - maxUnits;

        // Repeats while excess remains, up to five passes. A row that hits zero stops its slider
        // maximum from counting in later passes.
        int countriesToCheck = 0;
        do
        {
            var keys = new List<UnitId>(units.Keys);

            long total = 0;

            for (int i = 0; i < keys.Count; i++)
            {
                var key = keys[i];

                float rate = limitUnits[key] / (float)limitCount;
                // Each row's share is rounded up, and the last row takes exactly what remains, so
                // a pass never removes more than the excess in total before the caps below.
                long decrease = (i == keys.Count - 1) ? sum - total : Mathf.CeilToInt(sum * rate);

                // A row cannot lose more than it has selected, and the unremoved part stays in sum
                // for the next pass.
                if (units[key] < decrease)
                {
                    decrease = units[key];
                    if (decrease > 0)
                    {
                        limitCount -= limitUnits[key];
                    }
                }

                units[key] -= decrease;
                total += decrease;
            }

            sum -= total;
            countriesToCheck++;

        } while (sum > 0 && countriesToCheck < 5);

        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }

            if (!units.ContainsKey(item.Unit.Id))
            {
                continue;
            }
            item.SelectUnits(units[item.Unit.Id]);
        }

        AdjustSelectedUnitsInProgress = false;
    }

    private void SendHandler()
    {
        TryToSendMarch();
    }

    /// <summary>
    /// The checks run in a fixed order. First, the no-leader prompt appears while a leader is
    /// available and noHeroAlertFlag is false. Next, the count check runs, then the peace-treaty
    /// check unless force is true, and then the march-type checks. Each dialog's confirm action
    /// calls this method again with noHeroAlertFlag set, so the prompt is not shown twice.
    /// </summary>
    protected virtual void TryToSendMarch(bool force = false, bool noHeroAlertFlag = false)
    {
        if (_hero.HasAvailableLeader && !noHeroAlertFlag)
        {
            // The prompt mentions the counselor only when the current city has an active one.
            if (CoreBase.Game.User.CurrentCity.ActiveCounselor != null)
                NoHeroAndCounselorSelectedAlert();
            else
                NoHeroSelectedAlert();
            return;
        }
        if (!DoBasicCheck())
        {
            return;
        }
        if (!force && !CheckMyNoAgression())
        {
            return;
        }
        // Spies are units of type Spyware; any other selected type counts as a fighting unit.
        bool hasSpies = false;
        bool hasUnits = false;

        Dictionary<UnitId, long> units = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }

            if (item.SelectedCount == 0)
            {
                continue;
            }
            units[item.Unit.Id] = item.SelectedCount;

            hasUnits |= item.Unit.Unit.Type != UnitType.Spyware;
            hasSpies |= item.Unit.Unit.Type == UnitType.Spyware;
        }

        switch (_marchType)
        {
            case MarchType.Espionage:
                if (!hasSpies)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToConductEspionageYouHaveToChooseAtLeastOneSpy, PanelManager.Back, Language.Common.Close);
                    return;
                }
                break;
            case MarchType.Attack:
                if (!hasUnits)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToIncludeInTroopAtLeastOneWarrior, PanelManager.Back, Language.Common.Close);
                    return;
                }
                // Sending to a gold location with a carry capacity under 1 asks for confirmation;
                // Yes sends directly and skips the checks below.
                if (DataHelper.IsGoldLocation(_location.Data.Type) && _info.LastCapacity < 1)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention, 
                        Language.Message.SendUnitsInGoldMineWhenLessCapasity, 
				() => SendMarsh(units, force, noHeroAlertFlag),
                                 Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
                    return;
                }
                break;
            case MarchType.Reinforcement:
                if (!hasSpies && !hasUnits)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToIncludeInTroopAtLeastOneWarrior, PanelManager.Back, Language.Common.Close);
                    return;
                }
                break;
        }

        SendMarsh(units, force, noHeroAlertFlag);
    }

    /// <summary>
    /// A phantom hero id is sent only when a hero goes and the current city's hero has a phantom
    /// available; otherwise it stays 0. After the send, a reinforcement closes the panels when the
    /// march queue gets an entry, and a plain march closes them when the server reports the command
    /// ended. A forced send closes them at once.
    /// </summary>
    protected virtual void SendMarsh(Dictionary<UnitId, long> units, bool force = false, bool noHeroAlertFlag = false)
    {
        var heroId = 0;
        if (_hero.SendHero && CoreBase.Game.User.CurrentCity.Hero.FantomAvailable())
            heroId = CoreBase.Game.User.CurrentCity.Hero.FantomId;
        bool sendCounselor = false;
        sendCounselor = ((WorldSendHeroesBlock)_hero).SendCounselor;

        CoreBase.Server.March.Send(Data.CityId, _marchType, Data.WorldLocationPoint, units, _hero.SendHero, force, fantomHeroId: heroId, sendCounselor: sendCounselor);
        if (_marchType == MarchType.Reinforcement)
            CoreBase.Game.MarchManager.QueueChanged += QueueChangeHandler;
        else if (!force)
            Server.BasePlugin.Waiting += WaitSendHandler;
        SoundManager.Instance.PlaySoundByName("click_base");
        if (force)
            PanelManager.CloseAll(true);
    }

    /// <summary>
    /// Confirming sends without the hero prompt; cancelling just closes the dialog.
    /// </summary>
    protected void NoHeroSelectedAlert()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention,
            Language.Message.TroopLedByHeroGetsAdditionalBonusesToCharacteristicsYouWantToSendHeroOnThisMarch,
			() =>
            {
                PanelManager.Back();
                TryToSendMarch(false,true);
            }, Language.Common.Send, PanelManager.Back, Language.Common.Cancel);
    }

    protected void NoHeroAndCounselorSelectedAlert()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention,
            Language.Advisor.MarchLedHeroOrAdviserTakeBonuses,
	() =>
            {
                PanelManager.Back();
                TryToSendMarch(false, true);
            }, Language.Common.Send, PanelManager.Back, Language.Common.Cancel);
    }

    /// <summary>
    /// Uses the count last shown in the info block: zero selected units, or more than the hero's
    /// limit, shows an alert and stops the send.
    /// </summary>
    protected bool DoBasicCheck()
    {
        if (_info.LastCount == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.YouHaveToChooseAtLeast1Warrior), PanelManager.Back, Language.Common.Close);
            return false;
        }

        var maxUnits = _hero.MaxMarchUnits;
        if (_info.LastCount > maxUnits)
        {
            ShowNoMoreThanWarriorsAlert(maxUnits);
            return false;
        }

        return true;
    }

    protected virtual void ShowNoMoreThanWarriorsAlert(long maxUnits)
    {
        string message;
        // Attack, reinforcement and espionage marches use their own message; other types use the
        // warning text indexed by UserWarning.
        if (_marchType == MarchType.Attack || _marchType == MarchType.Reinforcement || _marchType == MarchType.Espionage)
            message = string.Format(Language.Message.YouCanSendNoMoreThanWarriors, _helper.FormatUnitsNumber(Helper.FormatNumberWithSeparator(maxUnits, ",", false)));
        else
            message = string.Format((string)Language.Message.Warnings[(int)UserWarning.CantSendMoreThanXUnits], _helper.FormatUnitsNumber(Helper.FormatNumberWithSeparator(maxUnits, ",", false)));
        PanelManager.OpenAlertDialog(Language.Message.Attention, message, PanelManager.Back, Language.Common.Close);
    }

    /// <summary>
    /// Returns true when the send may go ahead. It stops only for an attack, espionage, defend or
    /// assault march aimed at a location with a user (assault even without one), while the player's
    /// own peace treaty boost is active. In that case it shows the dialog and returns false.
    /// </summary>
    protected bool CheckMyNoAgression()
    {
        if (Data.WorldLocation.Data.User == null && _marchType != MarchType.AssaultCreator)
            return true;
        if (_marchType != MarchType.Attack && _marchType != MarchType.Espionage && _marchType != MarchType.Defend && _marchType != MarchType.AssaultCreator)
            return true;
        if (!CoreBase.Game.User.Boosts.ContainsKey(BoostType.PeaceTreaty))
            return true;
        LocationWithEnemyAlertDialog();
        return false;
    }

    /// <summary>
    /// Yes calls TryToSendMarch with force and noHeroAlertFlag set, which skips the leader prompt
    /// and this check and passes force to the server.
    /// </summary>
    protected void LocationWithEnemyAlertDialog()
    {
        var p = new PanelData();
        p.Set("caption", Language.Message.Attention);
        p.Set("text", Language.Locations_Dialog.InCityRunsPeaceTreatyAttackOrEspionageIsImpossible);
        Action yesAction = () =>
        {
            PanelManager.Back();
            TryToSendMarch(true, true);
        };
        Action noAction = PanelManager.Back;
        p.Set("yesAction", yesAction);
        p.Set("yesText", Language.Common.Yes);
        p.Set("noAction", noAction);
        p.Set("noText", Language.Common.Noo);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<DeactivateDefenceDialog>(), p, -1);
    }

    /// <summary>
    /// Keeps listening through Sending updates and detaches on the first other update. A server
    /// peace-treaty error reopens the treaty dialog; other errors, and codes that are not
    /// UserWarning values, leave the panel open.
    /// </summary>
    protected virtual void WaitSendHandler(string cmd, CommandWaitingType type, int error)
    {
        if (type == CommandWaitingType.Sending)
        {
            return;
        }
        Server.BasePlugin.Waiting -= WaitSendHandler;
        if (type == CommandWaitingType.Error)
        {
            if (!Enum.IsDefined(typeof(UserWarning), error))
            {
                return;
            }
            if ((UserWarning)error == UserWarning.CantAttackNowBecauseRunningPeaceTreaty)
            {
                LocationWithEnemyAlertDialog();
            }
            return;
        }
        if (type == CommandWaitingType.End)
        {
            PanelManager.CloseAll(true);
        }
    }

    /// <summary>
    /// Detaches after the first queue change of any type, but closes the panels only when that
    /// change is an addition.
    /// </summary>
    private void QueueChangeHandler(UpdateTypes type, int cityId, List<string> list)
    {
        CoreBase.Game.MarchManager.QueueChanged -= QueueChangeHandler;
        if (type == UpdateTypes.Add)
        {
            PanelManager.CloseAll(true);
        }
    }

    /// <summary>
    /// Refreshes the counters, then the march time, then trims other rows if the total passes the
    /// limit. Gold locations show capacity in thousands, rounded down: 12,345 shows as 12.
    /// </summary>
    protected virtual void UnitChangedHandler(UnitId unitId, long count, long capacity)
    {
        if (_info == null)
        {
            return;
        }

        long selectedUnitsCapacity = GetSelectedUnitsCapacity();
        long selectedUnitsCapacityWithoutCompetitionBonuse = GetSelectedUnitsCapacityWithoutCompetitionBonuse();
        bool isGold = DataHelper.IsGoldLocation(_location.Data.Type);
        _info.UpdateCounters(GetSelectedUnitsCount(), isGold ? Mathf.FloorToInt(selectedUnitsCapacity / 1000) : selectedUnitsCapacity, GetTotalUnitsCount(),
            isGold ? Mathf.FloorToInt(selectedUnitsCapacityWithoutCompetitionBonuse / 1000) : selectedUnitsCapacityWithoutCompetitionBonuse, _hero.MaxMarchUnits);

        float speed = GetSlowestSpeed();

        // MaxValue means no row has units selected, so the time shows 0 and the handler returns
        // before the limit check.
        if (speed == float.MaxValue)
        {
            _info.UpdateTime(0);
            return;
        }
        else
        {
            var hero = _hero.SendHero ? CoreBase.Game.User.GetCity(Data.CityId).Hero : null;
            Data.CounselorData SendCounselor = ((WorldSendHeroesBlock)_hero).SendCounselor ? CoreBase.Game.User.GetCity(Data.CityId).ActiveCounselor : null;
            // Both time calls are identical except for the flag after false. The second result
            // goes to the time without the competition bonus, beside the counters that also show a
            // figure without it.
            _info.UpdateTime(DataHelper.CalculateMarchTime(Data.CityId,
                                                           Data.WorldLocationPoint,
                                                           speed,
                                                           _marchType,
                                                           hero, false, true,
                                                           SendCounselor));
            _info.UpdateTimeWithoutCompetitionBonuse(DataHelper.CalculateMarchTime(Data.CityId,
                                                            Data.WorldLocationPoint,
                                                            speed,
                                                            _marchType,
                                                            hero, false, false, SendCounselor));
        }
        // The moved row is passed as the one to keep, so the player's latest change stands and the
        // other rows shrink.
        long maxUnits = _hero.MaxMarchUnits;
        if (GetSelectedUnitsCount() > maxUnits)
        {
            AdjustSelectedUnitsToMaxMarchCapacity(unitId);
        }
    }

    /// <summary>
    /// Each selected row's speed is raised by its tier's march speed bonus in percent, and the
    /// lowest result is kept. For example, speed 10 with a tier bonus of 20 gives 12.
    /// </summary>
    protected float GetSlowestSpeed()
    {
        float slowestSpeed = float.MaxValue;
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var item = _scroll.GetChild(i) as WorldSendUnitItem;
            if (item == null)
            {
                continue;
            }

            if (item.SelectedCount == 0)
            {
                continue;
            }

            float itemSpeed = item.UnitInfo.Speed * (1 + DataHelper.GetUnitTierMarchSpeedBonus(item.UnitInfo.Tier) * 0.01f);
            if (itemSpeed < slowestSpeed)
            {
                slowestSpeed = itemSpeed;
            }
        }

        return slowestSpeed;
    }

    /// <summary>
    /// A false value counts one more held slider thumb, and a true value releases one but never
    /// drops below zero. For example, false, false, true leaves the counter at 1, so scrolling
    /// stays off until the second release.
    /// </summary>
    private void ScrollAllowHandler(bool value)
    {
        if (_scroll == null)
        {
            return;
        }

        if (!value)
        {
            _rolloverCounter++;
        }
        else if (_rolloverCounter > 0)
        {
            _rolloverCounter--;
        }
        else
        {
            _rolloverCounter = 0;
        }

        _scroll.AllowScroll = _rolloverCounter == 0;
    }
}
