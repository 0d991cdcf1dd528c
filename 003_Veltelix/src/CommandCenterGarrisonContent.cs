/*
 * Builds a garrison tab that shows a description, a "no garrisons" message block and a scroll with
 * one row per garrison march and per reinforcement. Rows are built from Data.City, while the
 * counts and unit totals come from the user's current city. Queue, reinforce and foreign-march
 * events from MarchManager all lead to UpdateContent. UpdateContent refreshes the tab button
 * counter and then MarchCheck, which sets the progress state and decides whether the message, the
 * plain description or the counter description shows. Subclasses fill layout gaps through the
 * abstract spacing hooks and the virtual hooks that CreateControls and MarchCheck call.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using MarchDirection = Braredex.Vikings.Server.API.MarchDirection;
using MarchType = Braredex.Vikings.Server.API.MarchType;
using Rectangle = UnityEngine.Rect;
using Vector2 = UnityEngine.Vector2;
using Data;

public abstract class CommandCenterGarrisonContent : MarchControl, ITabProgressContent
{
    /// <summary>
    /// Holds every garrison and reinforcement row, each followed by the spacing control its
    /// Add*ItemSpacing hook adds.
    /// </summary>
    private Scroll _scroll;
    private HospitalMessageBlock _messageBlock;
    private CommandCenterTabDescriptionWithCounterControl _descriptionWithCounter;
    protected CommandCenterTabDescriptionControl _description;

    protected abstract void PreSpacing();
    protected abstract void PostSpacing();

    public event EmptyHandler ProgressStarted;
    public event EmptyHandler ProgressFinished;
    public bool IsProgressActive { get; private set; }

    public TabButton TabButton { get; set; }

    /// <summary>
    /// The badge shows garrison marches plus reinforcements. The method returns before any progress
    /// start while no TabButton is assigned. With a nonzero count it raises ProgressStarted again
    /// on each call, even when progress is already active.
    /// </summary>
    public void UpdateCounter()
    {
        if (TabButton == null) return;
        TabButton.Counter = CountMarches();
        TabButton.UpdateCounter();

        TryToStartProgress();
    }

    protected virtual bool ShowDescriptionOnTop
    {
        get { return false; }
    }

    /// <summary>
    /// Constructor subscriptions are separate from the guarded Subscribe path and are removed only
    /// in Clean. ReinforceChanged reaches both MarchQueueChangeHandler and ReinforceChangedHandler,
    /// so one reinforce event runs UpdateContent twice. The base constructor has already subscribed
    /// with no march, so every queue key is forwarded to MarchChanged.
    /// </summary>
    public CommandCenterGarrisonContent()
        : base(null, "EmptyControlWithBackground")
    {
        TryToStartProgress();

        CoreBase.Game.MarchManager.QueueChanged += MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ReinforceChanged += MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ForeignMarchChanged += MarchManagerOnForeignMarchChanged;
    }
    protected virtual void MessageVisibiliyChanged(DynamicControl message, DynamicControl scroll) { }
    protected virtual void AddMarchItemSpacing()
    {
        _scroll.AddChild<SpacingControl>(new SpacingControl(1, 4));
    }

    protected virtual void AddReinforceItemSpacing()
    {
        _scroll.AddChild<SpacingControl>(new SpacingControl(1, 7));
    }

    protected virtual void UpdateDescriptionVisibility()
    {
        _description.Visible = _messageBlock.Visible;
    }

    protected virtual void AddBeforeScrollSpacing()
    {
        AddChild<SpacingControl>(new SpacingControl(0, 7), -1);
    }

    protected virtual void MessageBlockBorder()
    {

    }

    protected virtual void UpdateMessageBlockVisibility(HospitalMessageBlock messageBlock)
    {

    }

    /// <summary>
    /// Children are added in a fixed order: description pair, message block, spacing, scroll.
    /// _scroll must exist before AddMarchItems fills it. Subscribe at the end does nothing while
    /// the constructor's subscription is still active.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        PreSpacing();

        // When ShowDescriptionOnTop is true the plain description is added first; otherwise the
        // counter description comes first.
        if(ShowDescriptionOnTop)
        {
            AddDescription();
            AddDescriptionWidthCounter();
        }
        else
        {
            AddDescriptionWidthCounter();
            AddDescription();
        }

        MessageBlockBorder();        

        _messageBlock = IoCSetup.Resolve<HospitalMessageBlock>(Language.CommandCenter_Dialog.NoGarrisons);
        AddChild<HospitalMessageBlock>(_messageBlock, -1);

        AddBeforeScrollSpacing();

        _scroll = AddChild<Scroll>();
        
        PostSpacing();

        AddMarchItems();

        Subscribe();
    }

    private void AddDescription()
    {
        _description = IoCSetup.Resolve<CommandCenterTabDescriptionControl>(Language.CommandCenter_Dialog.GarrisonsIsForcesEngagedInResourceProductionInLocationsOrSentInReinforcementToOtherPlayers, CommandCenterTabDescriptionControl.Sections.Garrisons);
        AddChild<CommandCenterTabDescriptionControl>(_description, -1);
        
    }

    private void AddDescriptionWidthCounter()
    {
        _descriptionWithCounter = IoCSetup.Resolve<CommandCenterTabDescriptionWithCounterControl>(Language.CommandCenter_Dialog.GarrisonsIsForcesEngagedInResourceProductionInLocationsOrSentInReinforcementToOtherPlayers,
            Language.CommandCenter_Dialog.CommonCountUnitsInGarrison);
        AddChild<CommandCenterTabDescriptionWithCounterControl>(_descriptionWithCounter, -1);        
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.MarchManager.QueueChanged -= MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ReinforceChanged -= MarchQueueChangeHandler;
        CoreBase.Game.MarchManager.ForeignMarchChanged -= MarchManagerOnForeignMarchChanged;
    }

    protected void StartProgress()
    {
        IsProgressActive = true;

        if (ProgressStarted != null) ProgressStarted();
    }

    protected void StopProgress()
    {
        IsProgressActive = false;

        if (ProgressFinished != null) ProgressFinished();
    }

    private void TryToStartProgress()
    {
        if (CountMarches() != 0) StartProgress();
    }

    protected override void SubscribeInternal()
    {
        base.SubscribeInternal();
        CoreBase.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
    }

    protected override void UnsubscribeInternal()
    {
        base.UnsubscribeInternal();
        CoreBase.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
    }

    private void MarchManagerOnForeignMarchChanged(UpdateTypes type, List<string> list)
    {
        UpdateContent();
    }

    private void MarchQueueChangeHandler(UpdateTypes type, int cityId, List<string> list)
    {
        UpdateContent();
    }

    /// <summary>
    /// Ignores events until CreateControls has run and events for other cities. A row is added for
    /// an Add, or for an Update whose key has no row yet, such as a march that has just turned into
    /// a garrison. AddMarch still drops non-garrison marches.
    /// </summary>
    protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
        if (Data == null) return;
        if (!IsCreated || cityId != Data.CityId) return;
        if ((type == UpdateTypes.Update && !MarchItemExist(key)) || type == UpdateTypes.Add) AddMarch(Data.City.March[key]);
        UpdateContent();
    }

    /// <summary>
    /// Only additions are handled here. Each reinforce row removes itself and its following sibling
    /// on its own Remove event. LockUpdate brackets the batch, and the scroll returns to its start
    /// after the new rows.
    /// </summary>
    private void ReinforceChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (Data == null) return;
        if (!IsCreated || Data.CityId != cityId) return;
        if (type == UpdateTypes.Add)
        {
            LockUpdate(true);
            foreach (string key in list)
                AddReinforce(Data.City.ReinforceMarch[key]);
            _scroll.ResetPosition(Vector2.zero);
            LockUpdate(false);
        }
        UpdateContent();
    }

    private void UpdateContent()
    {
        UpdateCounter();
        MarchCheck();
    }

    /// <summary>
    /// Reads Data.City without a null check, unlike the event handlers, so Data must be set before
    /// CreateControls runs.
    /// </summary>
    private void AddMarchItems()
    {
        var city = Data.City;
        foreach (var pair in city.March) AddMarch(pair.Value);
        foreach (var pair in city.ReinforceMarch) AddReinforce(pair.Value);
        _scroll.ResetPosition(Vector2.zero);
        UpdateContent();
    }

    /// <summary>
    /// Non-garrison marches get no row. Clicks on a row open the march details through
    /// PanelManager.
    /// </summary>
    private void AddMarch(MarchBaseData data)
    {
        if (!DataHelper.IsGarrison(data)) return;
        var item = new CommandCenterGarrisonMarchItem(data);
        item.Clicked += PanelManager.OpenMarchDetails;
        _scroll.AddChild<CommandCenterGarrisonMarchItem>(item);
        AddMarchItemSpacing();
    }

    private void AddReinforce(ReinforceData data)
    {
        var item = new CommandCenterGarrisonReinforceItem(data);
        item.Clicked += PanelManager.OpenReinforceDetails;
        _scroll.AddChild<CommandCenterGarrisonReinforceItem>(item);
        AddReinforceItemSpacing();
    }

    /// <summary>
    /// Scans the scroll's children linearly and skips any child that is not a MarchInfoBase, such
    /// as reinforce rows.
    /// </summary>
    private bool MarchItemExist(string key)
    {
        for (var i = 0; i < _scroll.ChildCount; i++)
        {
            var control = _scroll.GetChild(i) as MarchInfoBase;
            if (control == null) continue;
            if (control.March == null) continue;
            if (control.March.Key == key) return true;
        }
        return false;
    }

    /// <summary>
    /// The null guard covers events that arrive before CreateControls has built the three controls.
    /// Example: two garrisons with 150 and 1200 survivors plus one reinforcement with 50 give a
    /// count of 3. The message is then hidden and the counter is set from 1400.
    /// </summary>
    private void MarchCheck()
    {
        if (CountMarches() != 0) StartProgress();
        else StopProgress();

        if (_messageBlock == null || _description == null || _descriptionWithCounter == null) return;

        _messageBlock.Visible = CountMarches() == 0;
        MessageVisibiliyChanged(_messageBlock, _scroll);
        UpdateMessageBlockVisibility(_messageBlock);

        UpdateDescriptionVisibility();
        _descriptionWithCounter.Visible = !_messageBlock.Visible;
        if (_descriptionWithCounter.Visible)
            _descriptionWithCounter.UnitsCount = Helper.FormatNumberWithSeparator((double)TotalUnitsInMarch(), ",", false);
    }

    /// <summary>
    /// Example: March holds three entries, of which two are garrisons, and ReinforceMarch holds
    /// one. The count is 2 + 1 = 3. Every reinforcement counts, with no garrison filter.
    /// </summary>
    private static int CountMarches()
    {
        var city = CoreBase.Game.User.CurrentCity;
        var count = 0;
        foreach (var pair in city.March) count += DataHelper.IsGarrison(pair.Value) ? 1 : 0;
        count += city.ReinforceMarch.Count;
        return count;
    }

    /// <summary>
    /// Accumulates in a long so that large unit sums do not overflow an int.
    /// </summary>
    private static long TotalUnitsInMarch()
    {
        var city = CoreBase.Game.User.CurrentCity;
        long result = 0;
        foreach (var pair in city.March)
        {
            if (DataHelper.IsGarrison(pair.Value))
                result += pair.Value.SurvivedUnitCount;
        }
        foreach (var pair in city.ReinforceMarch)
        {
            result += pair.Value.SurvivedUnitCount;
        }
        return result;
    }
}
