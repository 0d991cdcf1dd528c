/*
 * Lists the unmet requirements for the next level of the research in Data, and rebuilds the list
 * on every research or building update. It covers both user and alliance research, chosen by
 * whether the alliance type is Unknown. The block stays hidden while that research is running or
 * when nothing is missing. This matches ResearchImproveBlock, which hides when requirements exist.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchRequirementBlock : RequirementBlock
{
    public ResearchRequirementBlock() : base()
    {
    }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();
        UpdateValues();
    }


    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        UpdateValues();
    }

    private void UpdateValues()
    {
        if (Data == null)
            return;

        // Old requirement children are removed first, so each update rebuilds the list instead of
        // appending to it.
        CleanChilds();

        ResearchType researchType = Data.ResearchType;
        AllianceResearchType allianceResearchType = Data.AllianceResearchType;
        var isAlliance = allianceResearchType != AllianceResearchType.Unknown;

        var researchData = isAlliance
            ? AllianceResearchManager.FindExplorationQueueByType(allianceResearchType)
            : ResearchManager.FindResearchQueueByType(researchType);

        // В случае, когда уже запущенно исследование, то панель не должна видно для этого типа исследования
        if (researchData != null)
        {
            Visible = false;
            return;
        }

        var curLevel = isAlliance ? DataHelper.GetAllianceCityResearchLevel(allianceResearchType) : DataHelper.GetUserResearchLevel(researchType);
        var problems = isAlliance
            ? DataHelper.GetUpgradeProblems(allianceResearchType, curLevel + 1)
            : DataHelper.GetUpgradeProblems(researchType, curLevel + 1);
        // A null problem set is treated like having no requirements and hides the block.
        if (problems == null || problems.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }

        RequirementsText = Language.Researches_Dialog.RequirementsForResearch;
        FillRequirements(problems);
        Visible = true;
    }
}
