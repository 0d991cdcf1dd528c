/*
 * Shows the progress of the improvement from Data "improverId" while it is in the improve queue.
 * Once no queue entry exists, it hides itself, and it also closes the parent panel when
 * "closePanelAfterComplete" is set. The entry found on each update is cached in QueueData, and
 * UpdateProgressTime plus the cancel, boost and help actions all use it through its QueueKey.
 */
using UnityEngine;

public class GymImproveProgressBlock : ProgressBlock
{
    protected UnitImproveQueueData QueueData;

    public GymImproveProgressBlock() : base("Blocks/Progress") { }

    protected override void UnitsImproveUpdate()
    {
        base.UnitsImproveUpdate();
        if (Data == null)
        {
            return;
        }
        var improverId = Data.Get<int>("improverId");
        var queueData = UnitsImproveManager.FindImproveQueueById(improverId);
        if (queueData == null)
        {
            Visible = false;
            if (Data.Get<bool>("closePanelAfterComplete"))
                PanelManager.Close(ParentPanel);
            return;
        }
        // Cached so the timer refresh and the button handlers work on the entry found by the
        // latest update.
        QueueData = queueData;
        Visible = true;
        Title = Language.Researches_Dialog.ResearchInProgress;
    }

    protected override void UpdateProgressTime()
    {
        if (QueueData == null) return;
        FreeBoostEnabled = false;
        TimeSeconds = QueueData.RemainingTime;
        // The elapsed share of TotalTime drives the bar fill.
        ScrollValue = (QueueData.TotalTime - QueueData.RemainingTime) / QueueData.TotalTime;
        // Help is offered only when no help request exists yet for this queue key and the user
        // belongs to an alliance with a positive id.
        HelpEnabled = IsHelpAvailable && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0;
    }

    public override void CancelClick()
    {
        base.CancelClick();
        ShowCancelImprove();
    }

    public override void BoostClick()
    {
        base.BoostClick();
        ShowImproveSpeedup();
    }

    public override bool IsHelpAvailable
    {
        get
        {
            // False once the user already holds a unit-improve help request for the current queue
            // key.
            return !CoreBase.Game.User.ContainsUserHelpRequest(Braredex.Vikings.Server.API.Dictionary.HelpType.UnitImprove, QueueData.QueueKey);
        }
    }

    public override void HelpClick()
    {
        SoundManager.Instance.PlaySoundByName("help_button");
        CoreBase.Server.Alliance.RequestUnitImproveHelp(QueueData.QueueKey);
    }

    protected virtual void ShowCancelImprove()
    {
        PanelManager.ShowCancelUnitImprove(QueueData.QueueKey);
    }

    protected virtual void ShowImproveSpeedup()
    {
        PanelManager.ShowUnitImproveSpeedup(QueueData.QueueKey);
    }

}
