/*
 * Builds and runs the dialog where a player picks units from one city and sends them on an attack,
 * observation, reinforcement or onslaught march. CreateControls puts together a background that
 * holds the hero block, a scroll of unit rows filtered by march type, a hidden bonus scroll and a
 * summary block; that block's choose-all, unselect-all and send events call back into this class.
 * A change to a row goes through UnitChangedHandler, which refreshes the counters and the travel
 * time and trims the selection to the hero's march limit. A change to the hero goes through
 * SendHeroChanged into every row and the bonus list. Sending runs a chain of checks and alerts
 * before the server call, then waits for the server result, popups or queue changes to close the
 * dialog or prompt again; Clean undoes the subscriptions and ignored warnings that CreateControls
 * and sending add.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using System;

public class WorldSendUnitsPanelWithBonuses : CaptionPanel
{
    /// <summary>
    /// Summary block with counters, the send button and the choose-all and unselect-all actions.
    /// For the three onslaught-style march types it is resolved as WorldSendAssaultBlock; otherwise
    /// it is resolved with the march type.
    /// </summary>
    protected WorldSendBlock _info;
    /// <summary>
    /// Scroll that holds one WorldSendUnitItem per sendable unit type, with spacers between them;
    /// many loops below skip any child that is not a WorldSendUnitItem.
    /// </summary>
    protected WorldSendScrollBlock _scroll;
    /// <summary>
    /// Scroll that holds the bonus list built by FillBonuses. It starts hidden and only changes
    /// place with _scroll through StartAnimation.
    /// </summary>
    protected WorldSendScrollBlock _bonusesScroll;
    protected DynamicControl _bg;
    /// <summary>
    /// Hero and counselor chooser. Several methods cast it to WorldSendHeroesBlock to read
    /// SendCounselor, and AddHeroBlock always resolves that concrete type.
    /// </summary>
    protected IWorldSendHeroBlock _hero;

    protected MarchType _marchType;
    protected Data.WorldLocationData _location;

    /// <summary>
    /// Blocks re-entry: both adjust methods set it before they call SelectUnits on rows and clear
    /// it at every exit, and a nested call returns at once.
    /// </summary>
    protected bool AdjustSelectedUnitsInProgress;

    /// <summary>
    /// Running height-swap coroutine, kept so a new swap can stop it first; Animation sets it back
    /// to null when it finishes.
    /// </summary>
    private IEnumerator _animation;

    /// <summary>
    /// Net count of slider thumb presses reported by the rows. Scrolling is allowed only while it
    /// is zero.
    /// </summary>
    private int _rolloverCounter = 0;

    /// <summary>
    /// Static, so it is resolved once, on the first CreateControls, and shared by every instance of
    /// this panel.
    /// </summary>
    protected static IReportBonusValueFormater ReportValueFormater;

    /// <summary>
    /// Selected count per unit type, saved by RemoveUnits before the rows are rebuilt and restored
    /// and cleared by AddUnits. Null means there is nothing to restore.
    /// </summary>
    private Dictionary<UnitId, long> _previousSelection = new Dictionary<UnitId, long>(EnumComparer.UnitId);

    /// <summary>
    /// Virtual layout hook that adds a 16-high border spacer to the background. Nothing in this
    /// class calls it.
    /// </summary>
    protected virtual void AddSpacingBeforeUnits()
    {
        _bg.AddChild(new VBorderSpacingControl(16));
    }

    /// <summary>
    /// Order matters here: the hero block is created before AddUnits because each row is built with
    /// _hero.SendHero, and _info is created after the rows, so UnitChangedHandler returns early for
    /// any row event raised during the first fill.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        // Resolved only when still null, so later panels reuse the first instance.
        if (ReportValueFormater == null)
            ReportValueFormater = IoCSetup.Resolve<IReportBonusValueFormater>();

        // The march type comes from the panel data under the key "marchType" and drives the
        // caption, the unit filters, the bonus filter and the send checks.
        _marchType = Data.Get<MarchType>("marchType");

        SetCaption();

        DontCleanPanel = true;

        _location = Data.WorldLocation;

        _bg = AddBackground();

        _scroll = new WorldSendScrollBlock(0, "World/UnitsBlock");
        _bonusesScroll = new WorldSendScrollBlock(0, "World/BonusesBlock");
        // The bonus scroll is built hidden; only the unit rows show until
        // BonusesShowedChangedHandler swaps them.
        _bonusesScroll.Visible = false;

        AddHeroBlock();

        _bg.AddChild(_scroll);
        _bg.AddChild(_bonusesScroll);

        AddScrollTopBorder();

        AddUnits();

        // Assault creator and both onslaught types share the assault summary block; every other
        // march type gets a block resolved for that march type.
        if (_marchType == MarchType.AssaultCreator || _marchType == MarchType.MonsterOnslaught || _marchType == MarchType.SalemOnslaught)
            _info = IoCSetup.Resolve<WorldSendAssaultBlock>();
        else
            _info = IoCSetup.Resolve<WorldSendBlock>(_marchType);

        _info.ChooseAll += ChooseAllHandler;
        _info.UnselectAll += UnselectAllHandler;
        _info.Send += SendHandler;
        _bg.AddChild(_info);

        // Initial counters: nothing selected, zero capacity, the city's total of units that match
        // the filter, zero capacity without competition bonus, and the hero's march limit.
        _info.UpdateCounters(0, 0, GetTotalUnitsCount(), 0, _hero.MaxMarchUnits);
        UpdateSendButtonState();

        AddBottomBorder();

        // Any change to the city's units rebuilds the rows; Clean removes this subscription.
        CoreBase.Game.UnitsManager.Changed += UnitsChangedHandler;

        // These are the same three codes noted beside the warnings that WaitSendHandler answers
        // with its own dialogs. Clean removes them again.
        CoreBase.Game.WarningsToIgnore.Add(1057);
        CoreBase.Game.WarningsToIgnore.Add(1156);
        CoreBase.Game.WarningsToIgnore.Add(1161);
    }

    /// <summary>
    /// Undoes CreateControls and sending: it stops the deferred work, detaches every handler this
    /// panel may hold, cleans child blocks that exist and removes the three ignored warning codes.
    /// Each null check allows for a panel whose creation did not reach that block.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        // Paired with the UniqueName passed to Helper.Wait1Frame in UnitsChangedHandler; that
        // callback also checks IsCleaning itself.
        Helper.StopWait(UniqueName);

        // SendMarsh only subscribes this for reinforcement marches, but it is removed here in
        // every case.
        CoreBase.Game.MarchManager.QueueChanged -= QueueChangeHandler;
        CoreBase.Game.UnitsManager.Changed -= UnitsChangedHandler;

        if (_hero != null)
        {
            _hero.Changed -= SendHeroChanged;
            ((DynamicControl) _hero).Clean();
        }

        if (_info != null)
            _info.Clean();

        if (_scroll != null)
            _scroll.Clean();

        if (_bonusesScroll != null)
            _bonusesScroll.Clean();

        // Setting it to null after clearing makes any later AddUnits skip restoring a selection.
        if (_previousSelection != null)
        {
            _previousSelection.Clear();
            _previousSelection = null;
        }

        CoreBase.Game.WarningsToIgnore.Remove(1057);
        CoreBase.Game.WarningsToIgnore.Remove(1156);
        CoreBase.Game.WarningsToIgnore.Remove(1161);
    }

    /// <summary>
    /// The rebuild is deferred one frame under UniqueName. It saves the current selection through
    /// RemoveUnits, rebuilds the rows so AddUnits can restore it, and resets the scroll to its
    /// start. The parameters are not used; any kind of change causes a full rebuild.
    /// </summary>
    protected void UnitsChangedHandler(UpdateTypes type, int cityId, List<UnitId> list)
    {
        Helper.Wait1Frame(() =>
        {
            // The panel may have started cleaning during the frame it waited, and then there is
            // nothing to rebuild.
            if (IsCleaning)
                return;

            // Updates are locked so that removing and adding many rows is laid out once, when the
            // lock is released.
            LockUpdate(true);
            RemoveUnits();
            AddUnits();
            _scroll.Scroll.ResetPosition();
            _scroll.Update();
            LockUpdate(false);
        }, UniqueName);
    }

    /// <summary>
    /// Sets the window caption from the march type. Any type not listed, such as GroupOnslaught,
    /// leaves the caption unchanged.
    /// </summary>
    private void SetCaption()
    {
        switch (_marchType)
        {
            case MarchType.Attack:
                Caption = Language.Attack_Dialog.Win_Name;
                break;
            case MarchType.Observation:
                Caption = Language.Attack_Dialog.Win_Name_Espionage;
                break;
            case MarchType.Reinforcement:
                Caption = Language.Common.Reinforcement;
                break;
            case MarchType.AssaultCreator:
			case MarchType.MonsterOnslaught:
            case MarchType.SalemOnslaught:
			    Caption = Language.OnslaughtMoreDetailed_Dialog.Win_Name;
			    break;
        }
    }

    /// <summary>
    /// Replaces any existing hero block: it detaches and cleans the old one, resolves a new
    /// WorldSendHeroesBlock, inserts it into the parent given by GetParentForHeroBlock and
    /// subscribes SendHeroChanged.
    /// </summary>
    public virtual void AddHeroBlock()
    {
        if (_hero != null)
        {
            _hero.Changed -= SendHeroChanged;
            ((DynamicControl) _hero).Clean();
            _hero = null;
        }

        _hero = IoCSetup.Resolve<WorldSendHeroesBlock>();

        // The block is requested at HeroBlockPosition rather than appended, so a block rebuilt
        // later goes back to the same place among the background's children.
        GetParentForHeroBlock().AddChild((DynamicControl) _hero, HeroBlockPosition);

        AddHeroSeparator();

        _hero.Changed += SendHeroChanged;
    }

    private static int HeroBlockPosition
    {
        get { return 1; }
    }

    /// <summary>
    /// Rebuilds the bonus list and keeps the reader's view: scroll position is saved and restored,
    /// and each bonus type that was expanded before is expanded again after the rebuild.
    /// </summary>
    public void FillBonuses()
    {
        _bonusesScroll.Scroll.LockUpdate(true);
        _bonusesScroll.Scroll.SavePosition();

        HashSet<ReportBonusType> expandedTypes = new HashSet<ReportBonusType>();
        List<ReportMailUserBonusesBlock> oldBlock = _bonusesScroll.Scroll.GetChilds<ReportMailUserBonusesBlock>();
        // Only the first user-bonuses block is checked, because AddBonuses adds exactly one such
        // block per rebuild.
        if (oldBlock.Count > 0)
            foreach (ReportMailBonus reportMailBonus in oldBlock[0].GetChilds<ReportMailBonus>())
            {
                if (reportMailBonus.IsExpanded)
                    expandedTypes.Add(reportMailBonus.Bonus.Type);
            }

        _bonusesScroll.Scroll.CleanChilds();

        List<ReportBonus> list = GetBonusesList();

        AddBonuses(list);

        // Indexing [0] holds because AddBonuses adds a ReportMailUserBonusesBlock in both of its
        // branches. The placeholder block for an empty list simply has no ReportMailBonus children
        // to loop over.
        foreach (ReportMailBonus reportMailBonus in _bonusesScroll.Scroll.GetChilds<ReportMailUserBonusesBlock>()[0].GetChilds<ReportMailBonus>())
        {
            if (expandedTypes.Contains(reportMailBonus.Bonus.Type))
                reportMailBonus.ExpandClick();
        }

        _bonusesScroll.Scroll.RestorePosition();
        _bonusesScroll.Scroll.LockUpdate(false);
    }
    
    /// <summary>
    /// With bonuses it adds one user-bonuses block holding one ReportMailBonus per entry, for the
    /// self side. With none it adds the "EmptyUserBonuses" placeholder sized to the visible
    /// scrolls. Either way a 1-high spacer ends the block.
    /// </summary>
    private void AddBonuses(List<ReportBonus> list)
    {
        DynamicControl block;
        if (list.Count > 0)
        {
            block = _bonusesScroll.Scroll.AddChild(IoCSetup.Resolve<ReportMailUserBonusesBlock>(true, false, false, false, true));
            foreach (ReportBonus reportBonus in list)
            {
                block.AddChild(IoCSetup.Resolve<ReportMailBonus>(reportBonus, ReportValueFormater, false, true, false, ReportBonus.Side.Self));
            }
        }
        else
        {
            block = _bonusesScroll.Scroll.AddChild(IoCSetup.Resolve<ReportMailUserBonusesBlock>("EmptyUserBonuses"));
            // Before the panel is created, the sizing is put off by one frame, so the heights it
            // reads are taken after that frame.
            if (IsCreated)
            {
                UpdateEmptyBonusesHeight(block);
            }
            else
            {
                Helper.Wait1Frame(() => { UpdateEmptyBonusesHeight(block); });
            }
        }

        block.AddChild(new VBorderSpacingControl(1));
    }

    /// <summary>
    /// The placeholder height is the sum of the heights of the scrolls now visible. For example,
    /// units visible at 500 and bonuses hidden gives 500 + 0 = 500.
    /// </summary>
    private void UpdateEmptyBonusesHeight(DynamicControl block)
    {
        block.UIWidget.height = (_bonusesScroll.Visible ? _bonusesScroll.UIWidget.height : 0) +
                                (_scroll.Visible ? _scroll.UIWidget.height : 0);
    }

    /// <summary>
    /// Merges every source of the player's own bonuses into a dictionary keyed by ReportBonusType,
    /// so each type appears at most once. The sources are active competitions, boosts, research,
    /// alliance research, alliance city boosts, dignities and aces, plus the hero and counselor
    /// only when they are being sent. The result is sorted by the enum's numeric value.
    /// </summary>
    private List<ReportBonus> GetBonusesList()
    {
        Dictionary<ReportBonusType, ReportBonus> bonuses =
            new Dictionary<ReportBonusType, ReportBonus>(EnumComparer.ReportBonusType);

        // All AppendBonus calls share this context: the battle location type, the filter chosen by
        // march type, and whether the hero and counselor go along.
        ReportBonusSideInfo info = new ReportBonusSideInfo
        {
            BattleLocationType = _location.Data.Type,
            Filter = GetFilterType(),
            WithCounselor = ((WorldSendHeroesBlock) _hero).SendCounselor,
            WithHero = _hero.SendHero
        };

        foreach (CompetitionData item in CoreBase.Game.User.Competitions.Values)
        {
            // Competitions that are not active add nothing.
            if (item.CompetitionStatus != CompetitionStatus.Active)
                continue;

            // Rating competitions keep their bonuses in ItemsList as type-to-value pairs; the
            // three zone-style types keep them in Bonuses.List. Any other competition type is
            // skipped.
            if (item.CompetitionsType == CompetitionsType.BattlePointsRaiting)
            {
                foreach (KeyValuePair<BonusType, int> bonus in item.ItemsList)
                {
                    ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBonus(bonus.Key), info, bonus.Value, ReportBonus.Side.Self, true);
                }
            }
            else if (item.CompetitionsType == CompetitionsType.BattlePointsZones ||
                     item.CompetitionsType == CompetitionsType.BattlePointsQueen ||
                     item.CompetitionsType == CompetitionsType.BattlePointsBySideMultibrackets)
            {
                foreach (CompetitionBonusData bonus in item.Bonuses.List)
                {
                    ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBonus(bonus.Id), info, bonus.Value, ReportBonus.Side.Self, true);
                }
            }
        }

        foreach (Data.BoostData boostData in CoreBase.Game.User.Boosts.Values)
        {
            ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBonus(boostData.Id), info, boostData.Value, ReportBonus.Side.Self, true);
        }

        foreach (ResearchType type in CoreBase.Game.User.Research.Keys)
        {
            ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBonus(type), info, DataHelper.GetUserResearchValue(type), ReportBonus.Side.Self, true);
        }

        foreach (AllianceResearchType type in CoreBase.Game.User.AllianceCity.Researches.Keys)
        {
            ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBonus(type), info, (float) DataHelper.GetAllianceCityResearchValue(type), ReportBonus.Side.Self, true);
        }

        // Alliance city boosts come through a callback, called once per boost type and value.
        DataHelper.GetAllianceCityBoostValues(true, (boostType, value) =>
        {
            ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBonus(boostType), info, value, ReportBonus.Side.Self, true);
        });

        ReportBonusHelper.AddDignitiesBonuses(bonuses, Data.User.DignityIds, info, ReportBonus.Side.Self, true);

        ReportBonusHelper.AddAceBonuses(bonuses, Data.City.Aces.Values, info, ReportBonus.Side.Self, true);

        // The hero and counselor bonuses depend on the same flags shown in the hero block, so
        // toggling either one changes the list on the next FillBonuses.
        if (info.WithHero)
        {
            ReportBonusHelper.AddHeroBonuses(bonuses, Data.City.Hero, info, ReportBonus.Side.Self, true);
        }

        if (info.WithCounselor)
        {
            ReportBonusHelper.AddCounselorBonuses(bonuses, Data.City.ActiveCounselor, info, ReportBonus.Side.Self, true);
        }
        var list = new List<ReportBonus>(bonuses.Values);
        // Subtracting the enum values gives ascending order. For example, types 3, 1, 2 become 1,
        // 2, 3.
        list.Sort(delegate(ReportBonus a, ReportBonus b)
        {
            return (int) a.Type - (int) b.Type;
        });

        return list;
    }

    /// <summary>
    /// Picks the bonus filter for the march. An attack on a resource location with no owning user
    /// uses BattleDefender, and any other attack uses BattleAttacker. SalemOnslaught,
    /// GroupOnslaught and any other type not listed fall to None.
    /// </summary>
    private ReportBonusFilterType GetFilterType()
    {
        switch (_marchType)
        {
            case MarchType.Attack:
                if (DataHelper.IsResourceLocation(_location) && _location.Data.User == null)
                    return ReportBonusFilterType.BattleDefender;
                else return ReportBonusFilterType.BattleAttacker;
            case MarchType.Observation:
                return ReportBonusFilterType.SpyAttacker;
            case MarchType.Reinforcement:
                return ReportBonusFilterType.AnyBattleDefender;
            case MarchType.AssaultCreator:
                return ReportBonusFilterType.AssaultAttacker;
			case MarchType.MonsterOnslaught:
                return ReportBonusFilterType.BattleAttacker;
			default :
				return ReportBonusFilterType.None;
        }
    }

    private void AddUnits()
    {
        // AddUnits creates the hero block only when none exists, so a rebuild keeps the player's
        // leader and counselor choice and the rows below use it.
        if (_hero == null)
            AddHeroBlock();

        // Virtual hook that is empty by default and runs before the first row, so subclasses can
        // add spacing above the rows.
        AddScrollSpacing();

        // Rows follow the order of the dictionary's unit list, not the city's. A unit type missing
        // from the city gets no row.
        CityData city = CoreBase.Game.User.GetCity(Data.CityId);

        foreach (KeyValuePair<UnitId, DictionaryInfo.Unit> kvp in CoreBase.Game.Dictionary.Units)
        {
            Data.UnitData unitData;

            if (!city.Units.TryGetValue(kvp.Key, out unitData))
                continue;

            if (_marchType == MarchType.Attack && unitData.Unit.Class != UnitClass.Military)
                continue;

            if (_marchType == MarchType.Observation && unitData.Unit.Class != UnitClass.Spy)
                continue;

            // All three onslaught types and GroupOnslaught allow only military units.
            // Reinforcement and any other type allow every class.
            if ((_marchType == MarchType.AssaultCreator || _marchType == MarchType.MonsterOnslaught || _marchType == MarchType.SalemOnslaught || _marchType == MarchType.GroupOnslaught) && unitData.Unit.Class != UnitClass.Military)
                continue;

            // Each row starts with the current hero choice; its Changed event drives counters and
            // capacity trimming, and its thumb-press event locks scrolling.
            var unitItem = IoCSetup.Resolve<WorldSendUnitItem>(unitData, true, _hero.SendHero);
            unitItem.Changed += UnitChangedHandler;
			unitItem.ThumbPressChanged += ScrollAllowHandler;
			_scroll.Scroll.AddChild(unitItem);

            AddUnitSeparator();

            // With no saved selection the rows keep the count they were created with.
            if (_previousSelection == null)
                continue;

            if (_previousSelection.ContainsKey(kvp.Key))
                unitItem.SelectUnits(_previousSelection[kvp.Key]);
        }

        // The saved selection is used once. It is set to null after the restore, so a later
        // AddUnits does not apply old counts.
        if (_previousSelection != null)
        {
            _previousSelection.Clear();
            _previousSelection = null;
        }

        // Pushes the hero bonuses into the new rows and rebuilds the bonus list.
        UpdateBonus();
    }

    /// <summary>
    /// Saves each row's selected count by unit id into a new _previousSelection, then removes every
    /// child of the scroll, spacers included. A duplicate unit id overwrites the count saved before
    /// it.
    /// </summary>
    private void RemoveUnits()
    {
        if (_scroll == null)
            return;

        _previousSelection = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block =  _scroll.Scroll.GetChild(i) as WorldSendUnitItem;
            if (block == null)
                continue;

            // Each row's slider press and keyboard coroutine are ended before the rows are
            // removed.
            block.Slider.ThumbPressEnd();
            block.StopKeyboardVisibleCoroutine();
            if (_previousSelection.ContainsKey(block.Unit.Id))
                _previousSelection[block.Unit.Id] = block.SelectedCount;
            else
                _previousSelection.Add(block.Unit.Id, block.SelectedCount);
        }

        _scroll.Scroll.CleanChilds();
    }

    /// <summary>
    /// Clears the selection on every unit row. The counters refresh only through whatever events
    /// the rows raise.
    /// </summary>
    private void UnselectAllHandler()
    {
        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            block.UnselectAll();
        }
    }

    /// <summary>
    /// Adds up the city's units that pass the attack or observation class filters. The
    /// onslaught-only military filter used in AddUnits is not applied here.
    /// </summary>
    private long GetTotalUnitsCount()
    {
        long count = 0;

        CityData city = CoreBase.Game.User.GetCity(Data.CityId);
        
        foreach (KeyValuePair<UnitId, Data.UnitData> kvp in city.Units)
        {
            if (_marchType == MarchType.Attack && kvp.Value.Unit.Class != UnitClass.Military)
                continue;

            if (_marchType == MarchType.Observation && kvp.Value.Unit.Class != UnitClass.Spy)
                continue;

            count += kvp.Value.Count;
        }

        return count;
    }

    private long GetSelectedUnitsCount()
    {
        long count = 0;

        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            // The sum includes every row, so it is the value compared with MaxMarchUnits in
            // UnitChangedHandler.
            count+=block.SelectedCount;
        }

        return count;
    }

    /// <summary>
    /// Raw carry capacity: for each row, the selected count times the unit's base Capacity, in
    /// double, so large counts do not overflow. For example, 100 units of capacity 50 plus 20 of
    /// capacity 10 gives 5,200.
    /// </summary>
    private double GetSelectedUnitsCapacityWithoutBonuses()
    {
        double capacity = 0;

        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            capacity += (block.SelectedCount * (double)block.UnitInfo.Capacity);
        }

        return capacity;
    }

    private int GetSelectedUnitsCapacity()
    {
        // Applies the hero's percent bonus and rounds. For example, a raw 5,200 with a 25 percent
        // bonus gives 5,200 × 1.25 = 6,500.
        return (int) Math.Round((double)(GetSelectedUnitsCapacityWithoutBonuses() * (1 + _hero.CapacityBonus / 100d)));
    }

    private int GetSelectedUnitsCapacityWithoutCompetitionBonuse()
    {
        // Same as GetSelectedUnitsCapacity, but with the hero bonus that leaves out competition
        // bonuses, for the comparison value in the summary block.
        return (int) Math.Round((double)(GetSelectedUnitsCapacityWithoutBonuses() * (1 + _hero.WithoutCompetiotinCapacityBonus / 100d)));
    }

    /// <summary>
    /// Runs when the hero or counselor choice changes. It refreshes the send button and rebuilds
    /// row bonuses and the bonus list, unless a server command other than the one named here is
    /// still pending.
    /// </summary>
    protected void SendHeroChanged()
    {
        if (Server.BasePlugin.IsWaitCommand && Server.BasePlugin.WaitingCommand != "act.gch")
        {
            return;
        }

        UpdateSendButtonState();

        UpdateBonus();
    }
    
    /// <summary>
    /// Passes the summary block whether a hero or a counselor goes with the march. It does nothing
    /// until both _info and _hero exist, which is why it is safe to call early in CreateControls.
    /// </summary>
    private void UpdateSendButtonState()
    {
        if (_info == null || _hero == null) return;

        bool b = _hero.SendHero;
        WorldSendHeroesBlock block = _hero as WorldSendHeroesBlock;
        var c = block != null && block.SendCounselor;
        b |= c;
        _info.UpdateSendButtonState(b);
    }

    /// <summary>
    /// Pushes the current hero choice, the capacity bonuses and the march limit into every row,
    /// makes each row recount, and then rebuilds the bonus list.
    /// </summary>
    private void UpdateBonus()
    {
        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            block.IsHeroSelected = _hero.SendHero;
            block.UpdateBonuses(_hero.CapacityBonus, _hero.WithoutCompetiotinCapacityBonus, _hero.MaxMarchUnits);
            block.UpdateCount();
        }

        FillBonuses();
    }

    private void ChooseAllHandler()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);
        
        ChooseMaxUnits();
    }

    /// <summary>
    /// Selects as many units as the march limit allows. Below the limit every matching unit is
    /// selected. Above it the limit is split into equal shares: a type with fewer units than its
    /// share keeps all of them and leaves the share, and the leftover goes one unit at a time to
    /// types that still have more.
    /// </summary>
    private void ChooseMaxUnits()
    {
        long totalHeroCapacity = _hero.MaxMarchUnits;
        long totalUnitsCount = 0;
        CityData city = CoreBase.Game.User.GetCity(Data.CityId);

        Dictionary<UnitId, long> whatSelect = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        Dictionary<UnitId, long> defaultCount = new Dictionary<UnitId, long>(EnumComparer.UnitId);

        foreach (var pair in city.Units)
        {
            if ((_marchType == MarchType.Attack || _marchType == MarchType.AssaultCreator || _marchType == MarchType.MonsterOnslaught) && pair.Value.Unit.Class != UnitClass.Military)
                continue;

			if (_marchType == MarchType.Observation && pair.Value.Unit.Class != UnitClass.Spy)
                continue;

            whatSelect[pair.Key] = pair.Value.Count;
            totalUnitsCount += pair.Value.Count;
            defaultCount[pair.Key] = pair.Value.Count;
        }

        // Worked example: limit 100 with A=10, B=50, C=80. First pass: share 100/3=33; A has fewer
        // than 33, so it keeps 10 and the budget becomes 90. Second pass: share 90/2=45; B and C
        // get 45 each; result 10+45+45=100. With a limit of 101 the budget is 91 in the second
        // pass, and the remainder step gives B 46.
        if (totalUnitsCount > totalHeroCapacity)
        {
            // Ограничивает общее кол-во отряда емкостью всего судна. Каждый отряд находится в равных долях.
            totalUnitsCount = totalHeroCapacity;

            bool areWeHereAgain;

            do
            {
                areWeHereAgain = false;

                // Кол-во юнитов от равной доли. Для разных кол-ва юнитов могут валяться остатки.
                long eachUnitCount = totalUnitsCount / whatSelect.Count;

                List<UnitId> whatSelectUnits = new List<UnitId>(whatSelect.Keys);
                for (int i = 0; i < whatSelectUnits.Count; i++)
                {
                    UnitId unitId = whatSelectUnits[i];

                    if (whatSelect[unitId] < eachUnitCount)
                    {
                        whatSelect.Remove(unitId);
                        totalUnitsCount -= defaultCount[unitId];
                        areWeHereAgain = true;
                        continue;
                    }


                }

                // Equal shares are given only on a pass that removed no type; otherwise the loop
                // runs again with the smaller budget and fewer types.
                if (!areWeHereAgain)
                {
                    for (int i = 0; i < whatSelectUnits.Count; i++)
                    {
                        UnitId unitId = whatSelectUnits[i];

                        defaultCount[unitId] = eachUnitCount;

                        totalUnitsCount -= eachUnitCount;
                    }
                }
            } while (areWeHereAgain);

            // Перераспределение остатков.
            if (totalUnitsCount > 0)
            {
                // One unit per type in dictionary order, only to types whose full count is above
                // their share, until the budget runs out, so at most one extra each.
                List<UnitId> whatSelectUnits = new List<UnitId>(whatSelect.Keys);

                for (int i = 0; i < whatSelectUnits.Count; i++)
                {
                    UnitId unitId = whatSelectUnits[i];

                    if (totalUnitsCount > 0)
                    {
                        if (whatSelect[unitId] > defaultCount[unitId])
                        {
                            defaultCount[unitId]++;
                            totalUnitsCount--;
                        }
                    }
                }
            }
        }

        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            // Rows for unit types left out by the filter above keep their current selection.
            if (!defaultCount.ContainsKey(block.Unit.Id))
                continue;

            block.SelectUnits(defaultCount[block.Unit.Id]);
        }
    }

    /// <summary>
    /// Trims the other rows after the row ignoreId changed, so the total fits MaxMarchUnits. The
    /// changed row keeps its count and uses up part of the limit; the rest is split into equal
    /// shares as in ChooseMaxUnits. A row below its share keeps its current selection.
    /// </summary>
    protected virtual void AdjustSelectedUnitsToMaxMarchCapacity(UnitId ignoreId)
    {
        if (AdjustSelectedUnitsInProgress)
            return;

        AdjustSelectedUnitsInProgress = true;

        CityData city = CoreBase.Game.User.GetCity(Data.CityId);

        long totalHeroCapacity = _hero.MaxMarchUnits;
        
        long totalUnitsCount = 0;

        Dictionary<UnitId, long> whatSelect = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            // Only the changed row is taken off the limit; its own count is not changed here.
            if (block.Unit.Id == ignoreId)
            {
                totalHeroCapacity -= block.SelectedCount;
                continue;
            }

            whatSelect[block.Unit.Id] = block.SelectedCount;

            totalUnitsCount += block.SelectedCount;
        }

        // Nothing is trimmed when the changed row alone uses up the whole limit, or when the other
        // rows already fit in what is left.
        if (totalHeroCapacity < 1 || totalHeroCapacity >= totalUnitsCount)
        {
            AdjustSelectedUnitsInProgress = false;
            return;
        }

        bool areWeHereAgain;

        // Кол-во юнитов от равной доли. Для разных кол-ва юнитов могут валяться остатки.
        do
        {
            areWeHereAgain = false;

            // Example: limit 100, row A just set to 60, B=30, C=30. Remaining 40; share 40/2=20;
            // both have at least 20, so each is set to 20, giving 60+20+20=100.
            long eachUnitCount = totalHeroCapacity / whatSelect.Count;

            List<UnitId> whatSelectUnits = new List<UnitId>(whatSelect.Keys);

            for (int i = 0; i < whatSelectUnits.Count; i++)
            {
                UnitId unitId = whatSelectUnits[i];

                if (whatSelect[unitId] < eachUnitCount)
                {
                    totalHeroCapacity -= whatSelect[unitId];
                    whatSelect.Remove(unitId);

                    areWeHereAgain = true;
                    continue;
                }
            }

            if (!areWeHereAgain)
            {
                for (int i = 0; i < whatSelectUnits.Count; i++)
                {
                    UnitId unitId = whatSelectUnits[i];
                    
                    whatSelect[unitId] = eachUnitCount;

                    totalHeroCapacity -= eachUnitCount;
                }
            }
        } while (areWeHereAgain);

        // Перераспределение остатков.
        if (totalHeroCapacity > 0)
        {
            List<UnitId> whatSelectUnits = new List<UnitId>(whatSelect.Keys);

            for (int i = 0; i < whatSelectUnits.Count; i++)
            {
                UnitId unitId = whatSelectUnits[i];

                if (totalHeroCapacity > 0)
                {
                    // One extra unit is given only where the city holds more of that type than is
                    // now selected, so no row goes above its stock.
                    if (city.Units[unitId].Count > whatSelect[unitId])
                    {
                        whatSelect[unitId]++;
                        totalHeroCapacity--;
                    }
                }
            }
        }
        
        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            if (!whatSelect.ContainsKey(block.Unit.Id))
                continue;

            block.SelectUnits(whatSelect[block.Unit.Id]);
        }

        AdjustSelectedUnitsInProgress = false;
    }

    /// <summary>
    /// Trims the other rows in proportion to their slider maximums rather than in equal shares.
    /// Each row's cut is its fraction of the total maximum times the excess; the last row takes
    /// whatever is left of the cut. It runs at most 5 passes, because rows that hit zero drop out
    /// and shift the fractions.
    /// </summary>
    protected void AdjustSelectedUnitsToMaxMarchCapacityPerPercents(UnitId ignoreId)
    {
        if (AdjustSelectedUnitsInProgress)
            return;

        AdjustSelectedUnitsInProgress = true;

        long totalHeroCapacity = _hero.MaxMarchUnits;
        long totalUnitsCount = 0;
        long totalFullCount = 0;

        Dictionary<UnitId, long> whatSelect = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        Dictionary<UnitId, long> unitsMaxCount = new Dictionary<UnitId, long>(EnumComparer.UnitId);

        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            if (block.Unit.Id == ignoreId)
            {
                totalHeroCapacity -= block.SelectedCount;
                continue;
            }

            // Rows with nothing selected get a maximum of 0 and are left out of whatSelect, so
            // they are never cut.
            if (block.SelectedCount > 0)
            {
                whatSelect[block.Unit.Id] = block.SelectedCount;

                totalUnitsCount += block.SelectedCount;
                totalFullCount += block.Slider.GetMaxCount();
                unitsMaxCount[block.Unit.Id] = block.Slider.GetMaxCount();
            }
            else
            {
                unitsMaxCount[block.Unit.Id] = 0;
            }
        }

        long needToRemove = totalUnitsCount - totalHeroCapacity;

        int nterations = 0;

        do
        {
            List<UnitId> keys = new List<UnitId>(whatSelect.Keys);

            long remove = 0;
            for (int i = 0; i < keys.Count; i++)
            {
                UnitId key = keys[i];

                // Example: B selected 60 with max 60, C selected 60 with max 120, limit 100. The
                // excess is 20 and the total max is 180. B: 60/180 × 20 = 6.67, rounded to 7. C,
                // the last row, takes 20 − 7 = 13. Result B=53, C=47, total 100.
                float persent = unitsMaxCount[key]/(float) totalFullCount;

                long willRemove = (i == keys.Count - 1) ? (needToRemove - remove) : Mathf.RoundToInt(needToRemove*persent);

                // A row cannot give up more than it holds. Once it is emptied, its maximum leaves
                // the total, so the next pass shares the rest among the remaining rows.
                if (whatSelect[key] < willRemove)
                {
                    willRemove = whatSelect[key];

                    if (willRemove > 0)
                        totalFullCount -= unitsMaxCount[key];
                }

                whatSelect[key] -= willRemove;

                remove += willRemove;

                if (remove >= needToRemove)
                    break;
            }

            needToRemove -= remove;

            nterations++;
        } while (needToRemove > 0 && nterations < 5);


        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            if (!whatSelect.ContainsKey(block.Unit.Id))
                continue;

            block.SelectUnits(whatSelect[block.Unit.Id]);
        }

        AdjustSelectedUnitsInProgress = false;
    }

    private void SendHandler()
    {
        TryToSendMarch();
    }

    /// <summary>
    /// True shows the bonus list in place of the unit rows, false the reverse, through the
    /// height-swap animation.
    /// </summary>
    private void BonusesShowedChangedHandler(bool state)
    {
        if (state)
        {
            StartAnimation(_scroll, _bonusesScroll);
        }
        else
        {
            StartAnimation(_bonusesScroll, _scroll);
        }
    }

    /// <summary>
    /// Does nothing when the scroll to hide is already hidden. A swap still running is stopped
    /// before the new one starts, so only one coroutine changes the heights.
    /// </summary>
    private void StartAnimation(WorldSendScrollBlock hiding, WorldSendScrollBlock showing)
    {
        if (!hiding.Visible)
            return;

        if (_animation != null)
            CoreBase.Instance.StopCoroutine(_animation);

        CoreBase.Instance.StartCoroutine(_animation = Animation(hiding, showing));
    }

    /// <summary>
    /// Moves height from the hiding scroll to the showing one each frame until the hiding one
    /// reaches zero, then hides it and sets the showing scroll's Height back to 0.
    /// </summary>
    private IEnumerator Animation(WorldSendScrollBlock hiding, WorldSendScrollBlock showing)
    {
        LockUpdate(true);

        showing.Visible = true;
        showing.Height = Math.Max(0, showing.Height);
        hiding.Height = hiding.UIWidget.height;
        LockUpdate(false);
        // The rate is the combined height per 0.2 seconds, so each swap takes about 0.2 s. For
        // example, 400 + 0 gives 2,000 per second, about 33 per frame at 60 fps.
        int step = (int)((hiding.Height + showing.Height) / 0.2f);

        // размер левой панели + размер правой
        while (hiding.Height > 0)
        {
            // Each step is capped at the height still left, so the hiding height lands exactly on
            // zero and the loop ends.
            int s = (int)Mathf.Min(step*Time.deltaTime, hiding.Height);
            showing.Height += s;
            hiding.Height -= s;

            if (hiding.Height == 0)
                break;

            Update();
            yield return null;
        }

        hiding.Visible = false;
        showing.Height = 0;

        _animation = null;

        Update();
    }
    
    /// <summary>
    /// Runs the checks before sending in a fixed order: the leader-choice prompt (skipped when
    /// noHeroAlertFlag is set), the count and limit check, the alliance check, the no-aggression
    /// check (skipped when force is set), and then checks by march type. Each failed check opens a
    /// dialog and returns.
    /// </summary>
    protected virtual void TryToSendMarch(bool force = false, bool noHeroAlertFlag = false)
    {
        // The confirm button in both alerts calls this method again with noHeroAlertFlag true, so
        // the prompt appears only once per attempt.
        if (_hero.HasAvailableLeader && !noHeroAlertFlag)
        {
            if (CoreBase.Game.User.CurrentCity.ActiveCounselor != null)
            {
                NoHeroAndCounselorSelectedAlert();
            }
            else
            {
                NoHeroSelectedAlert();
            }
            return;
        }

        if (!DoBasicCheck())
            return;

        if (!CheckAlliance())
            return;

        if (!force)
        {
            if (!CheckMyNoAgression())
                return;
        }

        // Only rows with a selection go into the march. Spies and military are told apart by unit
        // Type, not by the Class used in the filters.
        bool hasSpies = false;
        bool hasMilitary = false;

        Dictionary<UnitId, long> units = new Dictionary<UnitId, long>(EnumComparer.UnitId);
        
        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            if (block.SelectedCount == 0)
                continue;

            units[block.Unit.Id] = block.SelectedCount;

            hasMilitary |= (block.Unit.Unit.Type != UnitType.Spy);
            hasSpies |= (block.Unit.Unit.Type == UnitType.Spy);
        }

        switch (_marchType)
        {
            case MarchType.Observation:
                if (!hasSpies)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                        Language.Message.ToConductEspionageYouHaveToChooseAtLeastOneSpy, PanelManager.Back,
                        Language.Common.Close);
                    return;
                }
                break;
            case MarchType.Attack:
                if (!hasMilitary)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                        Language.Message.YouHaveToIncludeInTroopAtLeastOneWarrior, PanelManager.Back,
                        Language.Common.Close);
                    return;
                }
                else if (DataHelper.IsGoldLocation(_location.Data.Type) && _info.LastCapacity < 1)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                        Language.Message.SendUnitsInGoldMineWhenLessCapasity, () => {SendMarsh(units, force, noHeroAlertFlag);},
                        Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
                    return;
                }
                break;
            case MarchType.Reinforcement:
                if (!hasSpies && !hasMilitary)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                        Language.Message.YouHaveToIncludeInTroopAtLeastOneWarrior, PanelManager.Back,
                        Language.Common.Close);
                    return;
                }
                break;
        }

        SendMarsh(units, force, noHeroAlertFlag);
    }

    /// <summary>
    /// Sends the march to the server. When force is false it then listens for the server's wait
    /// result and for popups; reinforcements also listen for march queue changes. A forced send
    /// closes every panel at once instead of waiting.
    /// </summary>
    protected virtual void SendMarsh(Dictionary<UnitId, long> units, bool force = false, bool noHeroAlertFlag = false)
    {
        // A fantom hero id is sent only when the hero goes and the city's hero has a fantom
        // available; otherwise the id is 0.
        int fantomHeroId =
            _hero.SendHero && CoreBase.Game.User.CurrentCity.Hero.FantomAvailable()
                ? CoreBase.Game.User.CurrentCity.Hero.FantomId
                : 0;
        bool counselor = false;

        counselor = ((WorldSendHeroesBlock) _hero).SendCounselor;

        if (fantomHeroId != 0 && counselor && !_hero.SendHero) 
            fantomHeroId = 0; // Шлем советника без героя


        // The hero flag, force, fantom id and counselor flag are passed exactly as the hero block
        // and the callers set them.
        CoreBase.Server.March.Send(Data.CityId, _marchType, Data.WorldLocationPoint, units, _hero.SendHero, force, fantomHeroId, counselor);

        if (!force)
        {
            // These subscriptions are removed by WaitSendHandler, QueueChangeHandler or
            // PopupAddHandler, whichever fires first, and also by Clean.
            Server.BasePlugin.Waiting += WaitSendHandler;
            CoreBase.Server.Popup.NotifyReceived += PopupAddHandler;
        }

        if (_marchType == MarchType.Reinforcement)
            CoreBase.Game.MarchManager.QueueChanged += QueueChangeHandler;

        SoundManager.Instance.PlaySoundByName("click_base", false);

        if (force)
        {
            PanelManager.CloseAll();
        }
    }

    /// <summary>
    /// Offered when a leader could go but was not chosen. Send retries with the prompt suppressed;
    /// Cancel just goes back.
    /// </summary>
    protected void NoHeroSelectedAlert()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.TroopLedByHeroGetsAdditionalBonusesToCharacteristicsYouWantToSendHeroOnThisMarch, () =>
        {
            PanelManager.Back();
            TryToSendMarch(false, true);
        }, Language.Common.Send, PanelManager.Back, Language.Common.Cancel);
    }

    /// <summary>
    /// Same as NoHeroSelectedAlert, but used when the current city has an active counselor, so the
    /// text mentions both.
    /// </summary>
    protected void NoHeroAndCounselorSelectedAlert()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Advisor.MarchLedHeroOrAdviserTakeBonuses, () =>
        {
            PanelManager.Back();
            TryToSendMarch(false, true);
        }, Language.Common.Send, PanelManager.Back, Language.Common.Cancel);
    }

    /// <summary>
    /// Checks the counts the summary block last showed, not the rows. Zero selected, or more than
    /// MaxMarchUnits, opens an alert and returns false.
    /// </summary>
    protected bool DoBasicCheck()
    {
        if (_info.LastCount == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                string.Format(Language.Message.YouHaveToChooseAtLeast1Warrior), PanelManager.Back, Language.Common.Close);
            return false;
        }

        long totalHeroCapacity = _hero.MaxMarchUnits;

        if (_info.LastCount > totalHeroCapacity)
        {
            ShowNoMoreThanWarriorsAlert(totalHeroCapacity);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Attack, reinforcement and observation use the standard limit message; other march types use
    /// an indexed warning text. The limit is shown with comma separators and passed through the
    /// FormatUnitsNumber hook.
    /// </summary>
    protected virtual void ShowNoMoreThanWarriorsAlert(long maxUnits)
    {
        string text;

        if (_marchType == MarchType.Attack || _marchType == MarchType.Reinforcement || _marchType == MarchType.Observation)
        {
            text = string.Format(Language.Message.YouCanSendNoMoreThanWarriors, FormatUnitsNumber(Helper.FormatNumberWithSeparator(maxUnits, ",", false)));
        }
        else
        {
            text = string.Format((string) Language.Message.Warnings[73], FormatUnitsNumber(Helper.FormatNumberWithSeparator(maxUnits, ",", false)));
        }

        PanelManager.OpenAlertDialog(
            Language.Message.Attention,
            text,
            PanelManager.Back, Language.Common.Close
            );
    }

    /// <summary>
    /// Returns false and opens the peace-treaty dialog only if all of these hold: the target is
    /// looted or owned, or the march is a monster onslaught; the march is one of the four hostile
    /// types; and the player has the NoAggression boost.
    /// </summary>
    protected bool CheckMyNoAgression()
    {
        // Wonder fortresses count as unlooted by their wonder state; any other location counts as
        // unlooted when it has no owning user.
        bool unlootedLocation = Data.WorldLocation.Data.Type == LocationType.WonderFortress
            ? Data.WorldLocation.Data.WonderState == WonderLocationState.Unlooted
            : Data.WorldLocation.Data.User == null;

        if (unlootedLocation && _marchType != MarchType.MonsterOnslaught)
            return true;

        if (_marchType != MarchType.Attack && _marchType != MarchType.Observation && _marchType != MarchType.AssaultCreator && _marchType != MarchType.MonsterOnslaught)
            return true;

        if (!CoreBase.Game.User.Boosts.ContainsKey(BoostType.NoAggression))
            return true;

        ShowLocationWithEnemyAlert();
        return false;
    }

    /// <summary>
    /// A player outside an alliance cannot target either of these two location types. Every other
    /// case passes.
    /// </summary>
    protected bool CheckAlliance()
    {
        if (CoreBase.Game.User.Alliance == null)
            switch (Data.WorldLocation.Data.Type)
            {
                case LocationType.XStrongHold:
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                        Language.Message.OnlyJarlsConsistingClansCanAttackPlacesOfPower, PanelManager.Back,
                        Language.Common.Close);
                    return false;
                case LocationType.WonderFortress:
                    PanelManager.OpenAlertDialog(Language.Message.Attention,
                        Language.Message.YouMustBeInClanToAssaultThroneJotunheim, PanelManager.Back,
                        Language.Common.Close);
                    return false;
            }

        return true;
    }

    /// <summary>
    /// Yes retries with force and with the leader prompt suppressed, so CheckMyNoAgression is
    /// skipped and SendMarsh sends the march forced, which closes every panel.
    /// </summary>
    protected void ShowLocationWithEnemyAlert()
    {
        PanelData data = new PanelData();
        data.Set("caption", Language.Message.Attention);
        data.Set("text", Language.Locations_Dialog.InCityRunsPeaceTreatyAttackOrEspionageIsImpossible);

        System.Action yesAction = () =>
        {
            PanelManager.Back();
            TryToSendMarch(true, true);
        };

        System.Action noAction = PanelManager.Back;

        data.Set("yesAction", yesAction);
        data.Set("yesText", Language.Common.Yes);
        data.Set("noAction", noAction);
        data.Set("noText", Language.Common.Noo);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<DeactivateDefenceDialog>(), data);
    }

    /// <summary>
    /// Close goes back twice, which closes this alert and the panel under it.
    /// </summary>
    protected void ShowWonderLocationReinforceWithEnemyAlert()
    {
        PanelManager.OpenAlertWithoutYesButton(Language.Message.Attention,
            (string) Language.Message.Warnings[156], () =>
            {
                PanelManager.Back();
                PanelManager.Back();
            }, Language.Common.Close);
    }
    
    protected void ShowThroneLocationReinforceWithEnemyAlert()
    {
        PanelManager.OpenAlertWithoutYesButton(Language.Message.Attention,
            (string) Language.Message.Warnings[161], () =>
            {
                PanelManager.Back();
                PanelManager.Back();
            }, Language.Common.Close);
    }

    /// <summary>
    /// Handles the server's wait result for the send. It detaches all send listeners on the first
    /// result that is not None. An error that is a known UserWarning opens the matching dialog;
    /// other errors return without a dialog. End closes every panel.
    /// </summary>
    protected virtual void WaitSendHandler(string cmd, CommandWaitingType type, int error)
    {
        if (type == CommandWaitingType.None) return;

        if (_marchType == MarchType.Reinforcement)
            CoreBase.Game.MarchManager.QueueChanged -= QueueChangeHandler;

        Server.BasePlugin.Waiting -= WaitSendHandler;
        CoreBase.Server.Popup.NotifyReceived -= PopupAddHandler;

        if (type == CommandWaitingType.Error)
        {
            // Codes that are not defined in UserWarning are ignored, so the panel stays open with
            // no message.
            if (!Enum.IsDefined(typeof (UserWarning), error))
                return;

            var warning = (UserWarning) error;

            if (warning == UserWarning.PeaceTreatyFlagInLocation) // 1057
            {
                ShowLocationWithEnemyAlert();
            }
            else if(warning == UserWarning.ReinforcementPeaceTreatyFlagInLocation) // 1156
            {
                ShowWonderLocationReinforceWithEnemyAlert();
            }
            else if (warning == UserWarning.ThroneWallsReinforcementPeaceTreatyFlagInLocation) // 1161
            {
                ShowThroneLocationReinforceWithEnemyAlert();
            }
        }
        else if (type == CommandWaitingType.End)
        {
            PanelManager.CloseAll();
        }
    }

    /// <summary>
    /// For reinforcements, the first queue change ends the wait: all send listeners are detached,
    /// and every panel closes only when the change is a Remove.
    /// </summary>
    private void QueueChangeHandler(UpdateTypes type, int cityId, List<string> list)
    {
        CoreBase.Game.MarchManager.QueueChanged -= QueueChangeHandler;

        Server.BasePlugin.Waiting -= WaitSendHandler;
        CoreBase.Server.Popup.NotifyReceived -= PopupAddHandler;

        if (type == UpdateTypes.Remove)
        {
            PanelManager.CloseAll();
        }
    }

    /// <summary>
    /// A popup reporting the march waiting limit stops listening for the send result, so
    /// WaitSendHandler no longer closes the panels for this send.
    /// </summary>
    public void PopupAddHandler(Server.SocketEventData data)
    {
        var type = (PopupMessageType) data.GetInt("t");

        if (type == PopupMessageType.MarchesOnWaitingLimit)
        {
            CoreBase.Server.Popup.NotifyReceived -= PopupAddHandler;
            Server.BasePlugin.Waiting -= WaitSendHandler;
        }
    }

    /// <summary>
    /// Refreshes the summary after any row changes: selected count, capacity with and without
    /// competition bonus, total and limit. Then it updates travel time from the slowest selected
    /// unit and trims the other rows when the total is above the limit.
    /// </summary>
    protected virtual void UnitChangedHandler(UnitId unitId, long count, long capacity)
    {
        if (_info == null)
            return;

        int selCap = GetSelectedUnitsCapacity();
        int selCapWc = GetSelectedUnitsCapacityWithoutCompetitionBonuse();
        bool isGold = DataHelper.IsGoldLocation(_location.Data.Type);
        // For gold locations capacities are shown in thousands by integer division. For example,
        // 12,345 becomes 12.
        _info.UpdateCounters(GetSelectedUnitsCount(),
            isGold
                ? Mathf.FloorToInt(selCap / 1000)
                : selCap,
            GetTotalUnitsCount(),
            isGold
                ? Mathf.FloorToInt(selCapWc / 1000)
                : selCapWc,
            _hero.MaxMarchUnits
            );

        float speed = GetSlowestSpeed();

        // float.MaxValue means no row has a selection, so travel time is shown as 0 and the limit
        // check is skipped.
        if (speed == float.MaxValue)
        {
            _info.UpdateTime(0);
            return;
        }

        Data.HeroData heroData = _hero.SendHero ? CoreBase.Game.User.GetCity(Data.CityId).Hero : null;
        Data.CounselorData counselorData = ((WorldSendHeroesBlock) _hero).SendCounselor ? CoreBase.Game.User.GetCity(Data.CityId).ActiveCounselor : null;

        // Travel time is computed twice, with and without competition bonuses, including the hero
        // and counselor only when each is being sent.
        _info.UpdateTime(DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint, speed, _marchType, heroData, false, true, counselorData));
        _info.UpdateTimeWithoutCompetitionBonuse(DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint, speed, _marchType, heroData, false, false, counselorData));
        long heroCapacity = _hero.MaxMarchUnits;

        // The just-changed row is passed as ignoreId, so it keeps its value and the others shrink.
        if (GetSelectedUnitsCount() > heroCapacity)
        {
            AdjustSelectedUnitsToMaxMarchCapacity(unitId);
        }
    }

    /// <summary>
    /// Returns the lowest speed among rows with a selection, each raised by its tier bonus percent.
    /// For example, base 20 with a 10 percent bonus gives 20 × 1.1 = 22. With nothing selected it
    /// returns float.MaxValue.
    /// </summary>
    protected float GetSlowestSpeed()
    {
        float speed = float.MaxValue;

        for (int i = 0; i < _scroll.Scroll.ChildCount; i++)
        {
            var block = _scroll.Scroll.GetChild(i) as WorldSendUnitItem;

            if (block == null)
                continue;

            if (block.SelectedCount == 0)
                continue;

            float currentSpeed = block.UnitInfo.Speed * (1 + DataHelper.GetUnitTierMarchSpeedBonus(block.UnitInfo.Tier) * 0.01f);

            if (currentSpeed < speed)
                speed = currentSpeed;
        }

        return speed;
    }

    /// <summary>
    /// Each false adds a press and each true removes one, never below zero. For example, two false
    /// and one true leave 1, so scrolling stays off until one more true.
    /// </summary>
    private void ScrollAllowHandler(bool value)
    {
        if (_scroll == null)
            return;

        if (!value)
            _rolloverCounter++;
        else if (_rolloverCounter > 0)
            _rolloverCounter--;
        else
            _rolloverCounter = 0;

        _scroll.Scroll.AllowScroll = _rolloverCounter == 0;
    }

    /// <summary>
    /// Virtual layout hook: it adds the background with an 18-high spacer as its first child and
    /// returns it as _bg.
    /// </summary>
    protected virtual DynamicControl AddBackground()
    {
        BackgroundControl bg = AddChild(new BackgroundControl());

        bg.AddChild(new SpacingControl(0, 18));

        return bg;
    }

    protected virtual void AddBottomBorder()
    {
        _bg.AddChild(new VBorderSpacingControl(7));
    }

    /// <summary>
    /// Empty by default; subclasses may add a separator after the hero block.
    /// </summary>
    protected virtual void AddHeroSeparator()
    {
    }

    /// <summary>
    /// Adds a 6-high spacer after each unit row. RemoveUnits removes these spacers together with
    /// the rows.
    /// </summary>
    protected virtual void AddUnitSeparator()
    {
        _scroll.Scroll.AddChild(new SpacingControl(0, 6));
    }

    protected virtual void AddScrollTopBorder()
    {
        _scroll.Scroll.AddChild(new VBorderSpacingControl(10));
    }

    protected virtual DynamicControl GetParentForHeroBlock()
    {
        return _bg;
    }

    protected virtual void AddScrollSpacing()
    {
    }

    /// <summary>
    /// Hook for subclasses to decorate the formatted limit in ShowNoMoreThanWarriorsAlert; by
    /// default it returns the text unchanged.
    /// </summary>
    protected virtual string FormatUnitsNumber(string num)
    {
        return num;
    }
}
