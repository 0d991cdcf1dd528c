/*
 * Shows the countdown of this research while it is in the queue, and routes cancel, speedup, free
 * completion and alliance help to the matching panels and server calls. ResearchUpdated stores the
 * queue entry in QueueData. UpdateProgressTime and the click handlers then read it.
 */
using System;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchProgressBlock : ProgressBlock
{
    /// <summary>
    /// Set by ResearchUpdated while a queue entry exists. It is not cleared when the entry
    /// disappears; the block is hidden instead.
    /// </summary>
    protected ResearchData QueueData;

    public ResearchProgressBlock() : base("Blocks/Progress")
    {
    }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();

        if (Data == null)
            return;

        // When the research has left the queue, the block hides and, if Data asks for it with
        // closePanelAfterComplete, closes the whole panel.
        ResearchData queue = FindResearchQueueByType();
        if (queue == null)
        {
            Visible = false;
            if (Data.Get<bool>("closePanelAfterComplete"))
            {
                PanelManager.Close(ParentPanel);
            }
            return;
        }

        QueueData = queue;
        Visible = true;
        Title = Language.Researches_Dialog.ResearchInProgress;
    }

    protected override void UpdateProgressTime()
    {
        if (QueueData == null)
            return;

        // Free completion is offered only for user research whose remaining time is under the free
        // speedup limit.
        FreeBoostEnabled = !QueueData.IsAllianceResearch && QueueData.RemainingTime < DataHelper.GetFreeSpeedupSeconds(FreeSpeedupProcessType.Research);
        TimeSeconds = QueueData.RemainingTime;
        // Elapsed fraction of the total time; for example, 600 s total with 150 s remaining gives
        // 0.75.
        ScrollValue = (QueueData.TotalTime - QueueData.RemainingTime)/QueueData.TotalTime;
        // Help is offered only for user research that cannot be finished free, has no help request
        // yet and belongs to a user in an alliance with a positive id.
        HelpEnabled = !QueueData.IsAllianceResearch && !FreeBoostEnabled && IsHelpAvailable && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0;
    }

    public override void CancelClick()
    {
        base.CancelClick();
        ShowCancelResearch();
    }

    public override void BoostClick()
    {
        base.BoostClick();
        ShowResearchSpeedup();
    }


    public override void FreeBoostClick()
    {
        base.FreeBoostClick();
        if (QueueData == null ||
            QueueData.FreeAccelerateDisabled())
            return;

        CoreBase.Server.Research.Complete(QueueData.QueueKey);
    }

    public override bool IsHelpAvailable
    {
        get { return !QueueData.IsAllianceResearch && !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Research, QueueData.QueueKey); }
    }

    public override void HelpClick()
    {
        SoundManager.Instance.PlaySoundByName("help_button");
        CoreBase.Server.Alliance.RequestResearchHelp(QueueData.QueueKey);
    }

    protected virtual ResearchData FindResearchQueueByType()
    {
        return ResearchManager.FindResearchQueueByType(Data.ResearchType);
    }

    protected virtual void ShowCancelResearch()
    {
        PanelManager.ShowCancelResearch(QueueData.QueueKey);
    }

    protected virtual void ShowResearchSpeedup()
    {
        PanelManager.ShowResearchSpeedup(QueueData.QueueKey);
    }
}
