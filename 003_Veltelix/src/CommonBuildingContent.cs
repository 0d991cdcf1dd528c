/*
 * Builds a scrolling info panel for one building: a flexible-size background control holding a
 * single Scroll, whose children are blocks chosen from the building data. CreateControls must set
 * up _helper and _scroll before FillPanel runs, because FillPanel and ScrollAddChild use both. The
 * resolved helper inserts spacing at fixed points around and inside the scroll.
 */
using Data;
using DictionaryInfo;

public class CommonBuildingContent : DynamicControl
{
    public CommonBuildingContent()
        : base("EmptyControlWithBackground")
    {
    }

    private Scroll _scroll;
    protected CommonBuildingContentHelper _helper;

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;

        base.CreateControls();

        // Resolved before anything is added so the spacing hooks here and in FillPanel have a
        // helper to call.
        _helper = IoCSetup.Resolve<CommonBuildingContentHelper>();

        _scroll = new Scroll();
        // Spacing hooks bracket the scroll on this control itself, while the later hooks add
        // spacing inside the scroll.
        _helper.BeforeScrollSpacing(this);
        AddChild(_scroll);
        _helper.AfterScrollSpacing(this);

        FillPanel();
    }

    protected virtual void FillPanel()
    {
        // The "buildingData" entry may be missing. In that case the Building is taken from the
        // "building" key on the next steps.
        BuildingData building = Data.Get<BuildingData>("buildingData");

        ScrollAddChild(IoCSetup.Resolve<BuildingDescriptionBlock>());
        _helper.AfterDescriptionSpacing(_scroll);
        // Teleport blocks appear only for a non-alliance building with Id 1. The regular teleport
        // block is added only at level 5 or below; the elder teleport block is added at any level.
        if (building != null && !building.IsAllianceBuilding && building.Id == 1)
        {
            if (building.Level <= 5)
            {
                ScrollAddChild(new DescriptionTeleportBlock());
            }
            ScrollAddChild(IoCSetup.Resolve<DescriptionElderTeleportBlock>());
        }
        // Assumes one of the two lookups yields a Building, since info is dereferenced right
        // after.
        Building info = building != null ? building.Building : Data.Get<Building>("building");
        // Alliance buildings get the alliance improve, can-be-improved and progress blocks; all
        // others get the ordinary improve and progress blocks. Requirements, bonus and remove
        // blocks follow in both cases.
        if (info.IsAllianceBuilding)
        {
            ScrollAddChild(IoCSetup.Resolve<AllianceCityBuildingImproveBlock>());
            ScrollAddChild(IoCSetup.Resolve<AllianceCityBuildingCanBeImprovedBlock>());
            ScrollAddChild(new AllianceCityBuildingProgressBlock());
        }
        else
        {
            ScrollAddChild(new BuildingImproveBlock("Blocks/Improve"));
            ScrollAddChild(new BuildingProgressBlock());
        }
        ScrollAddChild(new BuildingRequirementsBlock());
        _helper.AfterRequirementsSpacing(_scroll);
        ScrollAddChild(IoCSetup.Resolve<BuildingBonusBlock>());
        ScrollAddChild(IoCSetup.Resolve<BuildingRemoveBlock>());
    }

    /// <summary>
    /// Adds to the scroll, not to this control, so it is usable only after CreateControls has
    /// created _scroll.
    /// </summary>
    protected void ScrollAddChild(DynamicControl control)
    {
        _scroll.AddChild(control);
    }
}
