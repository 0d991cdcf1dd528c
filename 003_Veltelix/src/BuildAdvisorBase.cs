using System.Collections.Generic;

/// <summary>
/// Base of the advisors that lead the player to build one building: StartHandler, written by each
/// advisor, says what to build and then either starts the city's building mode for it
/// (StartBuildingMode) or opens the building store of a free plot, whose opening
/// BuildingStoreOpenedHandler follows to the building and its build button. The advisor stops once
/// the building is queued, when another panel opens instead, or on the back key.
/// </summary>
public abstract class BuildAdvisorBase : Advisor
{
    protected abstract DictionaryInfo.BuildingType BuildingType { get; }

    protected abstract int BuildingId { get; }

    protected abstract void StartHandler();

    public bool IsStarted { get; private set; }

    public override void Start()
    {
        base.Start();
        IsStarted = true;
        BackPressed += BackPressedHandler;
        StartHandler();
    }

    public override void Stop()
    {
        base.Stop();
        IsStarted = false;
        BackPressed -= BackPressedHandler;
        PanelOpened -= BuildingStoreOpenedHandler;
        PanelOpened -= BuildingPanelOpenedHandler;
        BuildQueueChanged -= BuildQueueChangedHandler;
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
    }

    /// <summary>
    /// Hands over to the city's building mode in its advisor form; the advisor ends there.
    /// </summary>
    protected void StartBuildingMode()
    {
        CoreBase.Game.BuildingManager.StartBuildingMode(BuildingId, true, advisorMode => NoSlotsInCityForBuildingHandler());
        if (IsActive)
        {
            Stop();
        }
    }

    /// <summary>
    /// The city has no free plot for the building: the advisor ends and the player is told.
    /// </summary>
    protected void NoSlotsInCityForBuildingHandler()
    {
        Stop();
        CoreBase.Game.BuildingManager.NoSlotsInCityForBuildingHandler(true);
    }

    protected void BuildingStoreOpenedHandler(DynamicControl panel)
    {
        PanelOpened -= BuildingStoreOpenedHandler;
        if (!(panel is BuildingsStorePanel))
        {
            Stop();
            return;
        }
        PanelOpened += BuildingPanelOpenedHandler;
        TutorialHelper.FocusOnBuildingInBuildingStoreOfType(panel, BuildingType);
    }

    private void BuildingPanelOpenedHandler(DynamicControl panel)
    {
        PanelOpened -= BuildingPanelOpenedHandler;
        if (!(panel is BuildingPanel))
        {
            Stop();
            return;
        }
        BuildQueueChanged += BuildQueueChangedHandler;
        TutorialHelper.FocusOnBuildForResourcesButton(panel);
    }

    private void BuildQueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
    {
        Stop();
    }

    private void BackPressedHandler()
    {
        Stop();
    }
}
