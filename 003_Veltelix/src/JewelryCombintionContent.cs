/*
 * Combination tab content that stacks an info block, a combination block and an elements block,
 * each resolved from the IoC container. It routes the combination block's events into info block
 * states. Each handler packs what the target state needs into a new PanelData and calls
 * InfoBlock.SetState, so the keys set here must match those the state blocks read. It also listens
 * to the stone provider's craft queue changes and relays them as ProgressStarted and
 * ProgressFinished. CreateControls subscribes every handler and Clean removes them, so the two
 * lists must stay in step.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class JewelryCombintionContent : VerticalDynamicContent, ITabProgressContent
{
	public JewelryCombinationInfoBlock InfoBlock;
	public JewelryCombinationBlock CombinationBlock;
	public JewelryElementsBlock ElementsBlock;

	/// <summary>
	/// Set by the constructor, but CreateControls replaces it with the "stoneProvider" entry of
	/// Data. The later value is the one that handlers and Clean use.
	/// </summary>
	protected StoneProvider _stoneProvider;

	/// <summary>
	/// A null or empty prefab name falls back to the plain EmptyControl prefab.
	/// </summary>
	public JewelryCombintionContent(StoneProvider stoneProvider, string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "EmptyControl" : prefabName, 768)
    {
        _stoneProvider = stoneProvider;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddTopBorder();

        // Each block comes from the IoC container, so a registration can substitute a subclass
        // without changing this content.
        AddChild(InfoBlock = IoCSetup.Resolve<JewelryCombinationInfoBlock>());
        AddChild(CombinationBlock = IoCSetup.Resolve<JewelryCombinationBlock>());
        AddChild(ElementsBlock = IoCSetup.Resolve<JewelryElementsBlock>());

        _stoneProvider = Data.Get<StoneProvider>("stoneProvider");
        _stoneProvider.AddCraftChangedListener(StoneCraftChangedHandler);

        ElementsBlock.OnStoneClickEvent += ElementsBlockOnOnStoneClickEvent;
        CombinationBlock.ReadyToCompineEvent += ReadyToCompineEvent;
        CombinationBlock.NotEnoughtStoneEvent += NotEnoughtStoneEvent;
        CombinationBlock.MaxStoneClassEvent += MaxStoneClassEvent;
        CombinationBlock.LevelErrorEvent += LevelErrorEvent;
        CombinationBlock.ResearchErrorEvent += ResearchErrorEvent;
        CombinationBlock.ResultEvent += StoneResultEvent;
        
        // Start in the plain info state; the stone provider is the only entry that state needs.
        var panelData = new PanelData();
        panelData.Set("stoneProvider", _stoneProvider);
        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.CombineInfoBlock, panelData);
    }

	/// <summary>
	/// Empty hook for subclasses that want a border above the blocks; it runs before any child is
	/// added.
	/// </summary>
	protected virtual void AddTopBorder()
	{ }

    /// <summary>
    /// Preselects a stone from outside. Unlike a click, it also resets the elements block's stones
    /// around the choice before highlighting it.
    /// </summary>
    public void SelectStone(DictionaryInfo.Stone stone, MaterialClassType classtype, int count)
    {
        CombinationBlock.UpdateStones(stone, classtype, count);
        ElementsBlock.ResetStones(stone, classtype);
        ElementsBlock.HighlightChosenStone(stone, classtype);
    }

    public override void Clean()
    {
        // The null checks let Clean run safely even if CreateControls never created the blocks.
        if (ElementsBlock != null)
        {
            ElementsBlock.OnStoneClickEvent -= ElementsBlockOnOnStoneClickEvent;
        }

        if (CombinationBlock != null)
        {
            CombinationBlock.ReadyToCompineEvent -= ReadyToCompineEvent;
            CombinationBlock.NotEnoughtStoneEvent -= NotEnoughtStoneEvent;
            CombinationBlock.MaxStoneClassEvent -= MaxStoneClassEvent;
            CombinationBlock.LevelErrorEvent -= LevelErrorEvent;
            CombinationBlock.ResearchErrorEvent -= ResearchErrorEvent;
            CombinationBlock.ResultEvent -= StoneResultEvent;
        }

        if (_stoneProvider != null)
            _stoneProvider.RemoveCraftChangedListener(StoneCraftChangedHandler);
        base.Clean();
    }

    /// <summary>
    /// Only Add and Remove are handled: an added craft entry starts progress, a removed one ends
    /// it, and other update types are ignored.
    /// </summary>
    private void StoneCraftChangedHandler(UpdateTypes type, string data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                StartProgress();
                break;
            case UpdateTypes.Remove:
                StopProgress();
                break;
        }
    }

    protected override void VisibleChanged()
    {
        base.VisibleChanged();
        // When the tab becomes visible in any state other than plain info, it returns to that
        // state and clears the combination and element selection. This keeps a stale result or
        // error from showing again.
        if (Visible && CombinationBlock != null && InfoBlock != null &&
            InfoBlock.CurrentState != JewelryCombinationInfoBlock.InfoState.CombineInfoBlock)
        {
            var panelData = new PanelData();
            panelData.Set("stoneProvider", _stoneProvider);
            InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.CombineInfoBlock, panelData);
            CombinationBlock.ResetValues();
            ElementsBlock.ResetStones(null, MaterialClassType.Undefined);
        }
    }

    /// <summary>
    /// A click only updates the combination block and moves the highlight; it does not reset the
    /// elements block's stones.
    /// </summary>
    private void ElementsBlockOnOnStoneClickEvent(DictionaryInfo.Stone stone, MaterialClassType classType, int count)
    {
        CombinationBlock.UpdateStones(stone, classType, count);
        ElementsBlock.HighlightChosenStone(stone, classType);
    }

    /// <summary>
    /// The keys match what CombineResultBlock reads. delta becomes the shown count, and a
    /// non-positive value makes that block fall back to the class count stored in stoneData.
    /// </summary>
    private void StoneResultEvent(StoneData stoneData, MaterialClassType classType, int delta)
    {
        var panelData = new PanelData();
        panelData.Set("result", classType);
        panelData.Set("stone", stoneData.Stone);
        panelData.Set("stoneData", stoneData);
        panelData.Set("resultCount", delta);

        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.Result, panelData);
    }

    /// <summary>
    /// The target state is taken from the provider's BuildingLevelError rather than a fixed value.
    /// classType and stoneProvider are the keys LevelErrorBlock reads.
    /// </summary>
    private void LevelErrorEvent(DictionaryInfo.Stone stone, MaterialClassType classType)
    {
        var panelData = new PanelData();
        panelData.Set("classType", classType);
        panelData.Set("stoneProvider", _stoneProvider);

        InfoBlock.SetState(_stoneProvider.BuildingLevelError, panelData);
    }

	/// <summary>
	/// The state comes from the provider's ResearchLevelError. ResearchLevelErrorBlock reads
	/// classType from this data and stoneProvider from its Data.
	/// </summary>
	private void ResearchErrorEvent(DictionaryInfo.Stone stone, MaterialClassType classType)
	{
		var panelData = new PanelData();
		panelData.Set("classType", classType);
		panelData.Set("stoneProvider", _stoneProvider);

		InfoBlock.SetState(_stoneProvider.ResearchLevelError, panelData);
	}

	private void MaxStoneClassEvent(DictionaryInfo.Stone stone, MaterialClassType classType)
    {
        var panelData = new PanelData();
        panelData.Set("stoneProvider", _stoneProvider);
        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.MaxStoneError, panelData);
    }

    private void NotEnoughtStoneEvent(DictionaryInfo.Stone stone, MaterialClassType classType)
    {
        var panelData = new PanelData();
        panelData.Set("stoneProvider", _stoneProvider);
        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.NotEnoughtStoneError, panelData);
    }

    /// <summary>
    /// stone, inputType and resultType are the keys ReadyToCombineBlock reads to show both sides of
    /// the combination.
    /// </summary>
    private void ReadyToCompineEvent(DictionaryInfo.Stone stone, MaterialClassType classType, MaterialClassType resultType)
    {
        var panelData = new PanelData();
        panelData.Set("stone", stone);
        panelData.Set("inputType", classType);
        panelData.Set("resultType", resultType);

        InfoBlock.SetState(JewelryCombinationInfoBlock.InfoState.ReadyToCombine, panelData);
    }

    public event EmptyHandler ProgressStarted;

    public event EmptyHandler ProgressFinished;

    private void StartProgress()
    {
        // The event is raised only when it has subscribers; the null check avoids invoking an
        // empty event.
        if (ProgressStarted != null)
            ProgressStarted();
    }

    private void StopProgress()
    {
        if (ProgressFinished != null)
            ProgressFinished();
    }

    public bool IsProgressActive
    {
        // True while the provider's stone craft queue holds at least one entry, and false when
        // there is no provider.
        get { return _stoneProvider != null && _stoneProvider.GetStonesCraftQueueData().Count > 0; }
    }
}
