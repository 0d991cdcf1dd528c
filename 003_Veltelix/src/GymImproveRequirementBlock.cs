/*
 * Lists the unmet requirements for the next level of the improvement from Data "improverId". The
 * list is rebuilt from scratch on every building or improve update. It hides while the improvement
 * is queued or when nothing is unmet; otherwise it fills the requirements and shows itself.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class GymImproveRequirementBlock : RequirementBlock
{
    public GymImproveRequirementBlock() { }

    protected override void UnitsImproveUpdate()
    {
        base.UnitsImproveUpdate();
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
        {
            return;
        }
        // Old requirement rows are cleared before any early return, so stale entries never remain
        // when the block hides.
        CleanChilds();
        var improverId = Data.Get<int>("improverId");
        var queueData = UnitsImproveManager.FindImproveQueueById(improverId);
        if (queueData != null)
        {
            Visible = false;
            return;
        }
        var currentLevel = DataHelper.GetUserUnitImproveLevel(improverId);
        var condition = DataHelper.GetUpgradeProblems(improverId, currentLevel+1);
        if (condition == null || condition.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }
        RequirementsText = Language.ValkyriesCitadel_Dialog.RequirementsImprovingTroops;
        FillRequirements(condition);
        Visible = true;
    }
}
