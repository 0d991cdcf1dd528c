/*
 * Progress bar for an alliance city research queue entry. The entry is looked up by the research
 * type in Data. Only the alliance chief or vice chief may cancel; this is recomputed on creation
 * and on each alliance change, through a subscription that Clean removes. Cancel and speedup open
 * the alliance research panels by queue key.
 */
using Braredex.Vikings.Server.API;
using Data;

public class AllianceCityResearchProgressBlock : ResearchProgressBlock
{

    public AllianceCityResearchProgressBlock()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        UpdateCancelButton();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
    }

    private void AllianceChangedHandler(UpdateTypes updateTypes)
    {
        // Alliance events that arrive before creation are ignored.
        if (!IsCreated)
            return;

        UpdateCancelButton();
    }

    private void UpdateCancelButton()
    {
        CancelEnabled = CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.ChiefAlliance ||
            CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.ViceChiefAlliance;
    }


    protected override ResearchData FindResearchQueueByType()
    {
        return AllianceResearchManager.FindExplorationQueueByType(Data.AllianceResearchType);
    }

    protected override void ShowCancelResearch()
    {
        PanelManager.ShowCancelResearch(QueueData.QueueKey, true);
    }

    protected override void ShowResearchSpeedup()
    {
        PanelManager.ShowAllianceResearchSpeedup(QueueData.QueueKey);
    }
}
