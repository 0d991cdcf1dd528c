/*
 * Keeps panel blocks in step with the game's managers. CreateControls attaches handlers and then
 * calls each hook once. After that, each manager event is passed to the matching parameterless
 * hook. Subscribe uses reflection to pick the events a block needs, so a subclass that overrides
 * only BuildingsUpdated listens to the building and clan-building events and nothing else. Clean
 * detaches the same set, and the _subscribed flag stops a repeated Subscribe or Clean from adding
 * or removing handlers twice.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// A block of a panel that follows the game state: a subclass that overrides one of the hooks
/// (units, buildings, research, unit improvements, alliance city recipes, aces, hero) is told when that
/// part of the state or its queue changes, from its creation until it is cleaned.
/// </summary>
public class BaseBlock : DynamicControl
{
    /// <summary>
    /// The hooks are protected instance methods, so NonPublic and Instance are needed to find them.
    /// </summary>
    private const BindingFlags HookFlags = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// Tells whether the handlers are attached. A Clean that runs before CreateControls finds it
    /// false and detaches nothing.
    /// </summary>
    private bool _subscribed;

    public BaseBlock(string prefabName = null) : base(prefabName)
    {
    }

    /// <summary>
    /// The block starts from the current state: each hook runs once as it is created (a subclass
    /// whose controls are not built yet ignores these calls).
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        Subscribe(true);
        // All seven hooks run here in this fixed order, whether or not the subclass overrides
        // them; BaseBlock's own versions do nothing.
        UnitsUpdated();
        BuildingsUpdated();
        ResearchUpdated();
        UnitsImproveUpdate();
        RecipeUpdated();
        HeroSkillUpdated();
        AcesUpdate();
    }

    public override void Clean()
    {
        // Detaches the same events Subscribe attached, since IsOverridden gives the same answer
        // for the same runtime type.
        Subscribe(false);
        base.Clean();
    }

    protected virtual void UnitsUpdated()
    {
    }

    protected virtual void BuildingsUpdated()
    {
    }

    protected virtual void ResearchUpdated()
    {
    }

    protected virtual void UnitsImproveUpdate()
    {
    }

    protected virtual void RecipeUpdated()
    {
    }

    protected virtual void HeroSkillUpdated()
    {
    }

    protected virtual void AcesUpdate()
    {
    }

    /// <summary>
    /// Only the hooks that the block overrides are listened to.
    /// </summary>
    private void Subscribe(bool subscribe)
    {
        // A second call with the same value returns here, so handlers are never added twice or
        // removed before they were added.
        if (_subscribed == subscribe)
        {
            return;
        }
        _subscribed = subscribe;
        Game game = CoreBase.Game;
        if (game == null)
        {
            return;
        }
        // Each hook is named by a string, so a hook renamed without changing its string here is
        // not found by IsOverridden, and the block stops listening for that part of the state.
        if (IsOverridden("UnitsUpdated"))
        {
            if (subscribe) { game.UnitsManager.Changed += UnitsChangedHandler; game.UnitsManager.QueueChanged += UnitsQueueChangedHandler; }
            else { game.UnitsManager.Changed -= UnitsChangedHandler; game.UnitsManager.QueueChanged -= UnitsQueueChangedHandler; }
        }
        if (IsOverridden("BuildingsUpdated"))
        {
            // The clan city's buildings and their queue too, for the blocks of a clan building.
            if (subscribe) { game.BuildingManager.Changed += BuildingsChangedHandler; game.BuildingManager.QueueChanged += BuildingsChangedHandler; game.BuildingManager.DestroyChanged += BuildingsChangedHandler; game.AllianceCityBuildingManager.ConstructionsChanged += AllianceConstructionsChangedHandler; game.AllianceCityBuildingManager.BuildingChanged += AllianceBuildingChangedHandler; }
            else { game.BuildingManager.Changed -= BuildingsChangedHandler; game.BuildingManager.QueueChanged -= BuildingsChangedHandler; game.BuildingManager.DestroyChanged -= BuildingsChangedHandler; game.AllianceCityBuildingManager.ConstructionsChanged -= AllianceConstructionsChangedHandler; game.AllianceCityBuildingManager.BuildingChanged -= AllianceBuildingChangedHandler; }
        }
        if (IsOverridden("ResearchUpdated"))
        {
            // The clan's researches and their queue too, for the blocks of a clan research.
            if (subscribe) { game.ResearchManager.Changed += ResearchChangedHandler; game.ResearchManager.QueueChanged += ResearchQueueChangedHandler; game.AllianceResearchManager.ResearchChanged += AllianceResearchChangedHandler; game.AllianceResearchManager.ExplorationChanged += AllianceExplorationChangedHandler; }
            else { game.ResearchManager.Changed -= ResearchChangedHandler; game.ResearchManager.QueueChanged -= ResearchQueueChangedHandler; game.AllianceResearchManager.ResearchChanged -= AllianceResearchChangedHandler; game.AllianceResearchManager.ExplorationChanged -= AllianceExplorationChangedHandler; }
        }
        if (IsOverridden("UnitsImproveUpdate"))
        {
            if (subscribe) { game.UnitsImproveManager.Changed += UnitsImproveChangedHandler; game.UnitsImproveManager.QueueChanged += UnitsImproveQueueChangedHandler; }
            else { game.UnitsImproveManager.Changed -= UnitsImproveChangedHandler; game.UnitsImproveManager.QueueChanged -= UnitsImproveQueueChangedHandler; }
        }
        if (IsOverridden("RecipeUpdated"))
        {
            if (subscribe) game.AllianceCityRecipeManager.RecipeResearhChanged += RecipeChangedHandler;
            else game.AllianceCityRecipeManager.RecipeResearhChanged -= RecipeChangedHandler;
        }
        if (IsOverridden("AcesUpdate"))
        {
            // The upgrade queue too, for the blocks that show or offer an ace's upgrade.
            if (subscribe) { game.AcesManager.Changed += AcesChangedHandler; game.AcesManager.UpgradeQueueChanged += AcesQueueChangedHandler; }
            else { game.AcesManager.Changed -= AcesChangedHandler; game.AcesManager.UpgradeQueueChanged -= AcesQueueChangedHandler; }
        }
        if (IsOverridden("HeroSkillUpdated"))
        {
            if (subscribe) game.HeroManager.HeroChanged += HeroChangedHandler;
            else game.HeroManager.HeroChanged -= HeroChangedHandler;
        }
    }

    private bool IsOverridden(string hook)
    {
        // Type.EmptyTypes selects the parameterless overload, which is the hook's own signature.
        MethodInfo method = GetType().GetMethod(hook, HookFlags, null, Type.EmptyTypes, null);
        // Example: for a subclass that overrides only BuildingsUpdated, the lookup of
        // "UnitsUpdated" returns BaseBlock's method, so the result is false. The lookup of
        // "BuildingsUpdated" returns the subclass's method, so the result is true. An override
        // inherited from an intermediate class also counts as overridden.
        return method != null && method.DeclaringType != typeof(BaseBlock);
    }

    /// <summary>
    /// Every handler drops its arguments. Any update type, city, id or key list runs the whole
    /// hook, which must read the current state from the managers itself.
    /// </summary>
    private void UnitsChangedHandler(UpdateTypes type, int cityId, List<UnitId> units)
    {
        UnitsUpdated();
    }

    private void UnitsQueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
    {
        UnitsUpdated();
    }

    /// <summary>
    /// This one handler serves the building manager's Changed, QueueChanged and DestroyChanged
    /// events, which share its signature.
    /// </summary>
    private void BuildingsChangedHandler(UpdateTypes type, int cityId, List<string> keys)
    {
        BuildingsUpdated();
    }

    private void AllianceConstructionsChangedHandler(List<Data.AllianceCityBuildingData> buildings)
    {
        BuildingsUpdated();
    }

    private void AllianceBuildingChangedHandler(Data.AllianceCityBuildingData building, UpdateTypes type)
    {
        BuildingsUpdated();
    }

    private void ResearchChangedHandler(UpdateTypes type, List<ResearchType> researches)
    {
        ResearchUpdated();
    }

    private void ResearchQueueChangedHandler(UpdateTypes type, List<string> keys)
    {
        ResearchUpdated();
    }

    private void AllianceResearchChangedHandler(AllianceResearchType type, UpdateTypes change)
    {
        ResearchUpdated();
    }

    private void AllianceExplorationChangedHandler(Data.AllianceResearchData research, UpdateTypes change)
    {
        ResearchUpdated();
    }

    private void UnitsImproveChangedHandler(UpdateTypes type, List<UnitType> units)
    {
        UnitsImproveUpdate();
    }

    private void UnitsImproveQueueChangedHandler(UpdateTypes type, List<string> keys)
    {
        UnitsImproveUpdate();
    }

    private void RecipeChangedHandler(Data.AllianceCityRecipeResearchData data, UpdateTypes type)
    {
        RecipeUpdated();
    }

    private void AcesChangedHandler(UpdateTypes type, List<int> aceIds)
    {
        AcesUpdate();
    }

    /// <summary>
    /// The queue key is ignored, so a change to any ace's upgrade queue runs the whole AcesUpdate.
    /// </summary>
    private void AcesQueueChangedHandler(UpdateTypes type, string key)
    {
        AcesUpdate();
    }

    /// <summary>
    /// The hero id is ignored, so a change to any hero runs HeroSkillUpdated.
    /// </summary>
    private void HeroChangedHandler(int heroId)
    {
        HeroSkillUpdated();
    }
}
