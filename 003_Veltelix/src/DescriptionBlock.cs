/*
 * Binds the head of an info panel to its prefab through EZData properties: picture, name,
 * description, an optional extra-info line, and flags for the kind shown, the lock state and the
 * decoration. The constructor sets only the kind, and subclasses fill the other values by
 * overriding QuestUpdated and the research hook. From CreateControls until Clean the block listens
 * to the quest manager, so every quest change reruns QuestUpdated. Clean must run to remove that
 * listener.
 */
using EZData;
using UnityEngine;

/// <summary>
/// The head of an info panel: picture, name, description and a line of extra information, with the
/// kind of thing shown (building, unit, research) and whether it is still locked. Subclasses fill
/// it in their state hooks; a quest block follows the quests.
/// </summary>
public class DescriptionBlock : BaseBlock
{
    private readonly Property<Texture2D> _privateBuildingImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateAdditionalInfoProperty = new Property<string>();
    private readonly Property<bool> _privateAdditionalInfoVisibilityProperty = new Property<bool>();
    private readonly Property<bool> _privateIsLockProperty = new Property<bool>();
    private readonly Property<bool> _privateIsBuildingProperty = new Property<bool>();
    private readonly Property<bool> _privateIsUnitProperty = new Property<bool>();
    private readonly Property<bool> _privateIsResearchProperty = new Property<bool>();
    /// <summary>
    /// Decoration starts visible. The other flags start false and the texts start unset until a
    /// subclass or caller assigns them.
    /// </summary>
    private readonly Property<bool> _privateIsDecorVisibleProperty = new Property<bool>(true);

    /// <summary>
    /// A null or empty prefab name falls back to the shared description prefab. IsResearch and
    /// IsBuilding are set as opposites, so exactly one of them starts true. IsUnit stays false
    /// unless a subclass sets it.
    /// </summary>
    public DescriptionBlock(string prefabName, bool isResearch) : base(string.IsNullOrEmpty(prefabName) ? "Blocks/Description" : prefabName)
    {
        IsResearch = isResearch;
        IsBuilding = !isResearch;
    }

    public Property<Texture2D> BuildingImageProperty { get { return _privateBuildingImageProperty; } }

    public Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public Property<string> AdditionalInfoProperty { get { return _privateAdditionalInfoProperty; } }
    public string AdditionalInfo
    {
        get { return AdditionalInfoProperty.GetValue(); }
        set { AdditionalInfoProperty.SetValue(value); }
    }

    public Property<bool> AdditionalInfoVisibilityProperty { get { return _privateAdditionalInfoVisibilityProperty; } }
    public bool AdditionalInfoVisibility
    {
        get { return AdditionalInfoVisibilityProperty.GetValue(); }
        set { AdditionalInfoVisibilityProperty.SetValue(value); }
    }

    public Property<bool> IsLockProperty { get { return _privateIsLockProperty; } }
    public bool IsLock
    {
        get { return IsLockProperty.GetValue(); }
        set { IsLockProperty.SetValue(value); }
    }

    public Property<bool> IsBuildingProperty { get { return _privateIsBuildingProperty; } }
    public bool IsBuilding
    {
        get { return IsBuildingProperty.GetValue(); }
        set { IsBuildingProperty.SetValue(value); }
    }

    public Property<bool> IsUnitProperty { get { return _privateIsUnitProperty; } }
    public bool IsUnit
    {
        get { return IsUnitProperty.GetValue(); }
        set { IsUnitProperty.SetValue(value); }
    }

    public Property<bool> IsResearchProperty { get { return _privateIsResearchProperty; } }
    public bool IsResearch
    {
        get { return IsResearchProperty.GetValue(); }
        set { IsResearchProperty.SetValue(value); }
    }

    public Property<bool> IsDecorVisibleProperty { get { return _privateIsDecorVisibleProperty; } }
    public bool IsDecorVisible
    {
        get { return IsDecorVisibleProperty.GetValue(); }
        set { IsDecorVisibleProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The quest subscription is skipped when no game exists, so the block can also be built
        // without one.
        if (CoreBase.Game != null)
        {
            CoreBase.Game.QuestManager.Changed += QuestChangedHandler;
        }
        // Runs the hook once here so the first view does not wait for a quest change.
        QuestUpdated();
        if (IsResearch)
        {
            // Only research blocks run the research hook; building blocks skip it.
            ResearchUpdated();
        }
    }

    /// <summary>
    /// Removes the handler before the base cleanup. Without this, the quest manager's event keeps
    /// referring to the block and would call into it after it is cleaned. Removing a handler that
    /// was never added does nothing.
    /// </summary>
    public override void Clean()
    {
        if (CoreBase.Game != null)
        {
            CoreBase.Game.QuestManager.Changed -= QuestChangedHandler;
        }
        base.Clean();
    }

    /// <summary>
    /// Empty by default; subclasses override it to refresh their fields from the quests.
    /// </summary>
    protected virtual void QuestUpdated()
    {
    }

    /// <summary>
    /// The event data and change type are ignored, so any quest change causes a full refresh.
    /// </summary>
    private void QuestChangedHandler(Data.QuestEventData data, QuestChangedType type)
    {
        QuestUpdated();
    }
}
