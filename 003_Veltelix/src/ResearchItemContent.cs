/*
 * Builds the detail view of one research as a scroll holding, in a fixed order, description,
 * improve, progress, requirement and bonus blocks. The research types are copied into Data so the
 * child blocks can read them. Whenever AllianceResearchType is not Unknown, the improve and
 * progress blocks switch to their alliance city versions. Subclasses supply the borders placed
 * before and after the scroll.
 */
using Braredex.Vikings.Server.API.Dictionary;

public abstract class ResearchItemContent : DynamicControl
{
    protected abstract void PreScrollBorder();
    protected abstract void PostScrollBorder();

    /// <summary>
    /// Each constructor sets only one of the two research types; the other keeps its default value.
    /// </summary>
    protected ResearchItemContent(ResearchType researchType) : base("EmptyControl")
    {
        ResearchType = researchType;
    }

    protected ResearchItemContent(AllianceResearchType researchType) : base("EmptyControl")
    {
        AllianceResearchType = researchType;
    }

    public ResearchType ResearchType { get; private set; }
    public AllianceResearchType AllianceResearchType { get; private set; }

    public bool IsAllianceResearch => AllianceResearchType != AllianceResearchType.Unknown;

    protected virtual void AddSpacingBetweenBlocks(Scroll scroll)
    {
        scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        PreScrollBorder();
        Scroll scroll = AddChild<Scroll>();
        PostScrollBorder();
        
        Data.ResearchType = ResearchType;
        // The alliance type is written only when set, so the requirement block can treat Unknown
        // as a user research.
        if (AllianceResearchType != AllianceResearchType.Unknown)
            Data.AllianceResearchType = AllianceResearchType;
        
        scroll.AddChild<ResearchDescriptionBlock>(IoCSetup.Resolve<ResearchDescriptionBlock>(true));
        AddSpacingBetweenBlocks(scroll);
        scroll.AddChild<ResearchImproveBlock>(IsAllianceResearch ? IoCSetup.Resolve<AllianceCityResearchImproveBlock>() : new ResearchImproveBlock());
        scroll.AddChild<ResearchProgressBlock>(IsAllianceResearch ? new AllianceCityResearchProgressBlock() : new ResearchProgressBlock());
        scroll.AddChild<ResearchRequirementBlock>(new ResearchRequirementBlock());
        AddSpacingBetweenBlocks(scroll);
        scroll.AddChild<ResearchBonusBlock>(IoCSetup.Resolve<ResearchBonusBlock>());
    }
}
