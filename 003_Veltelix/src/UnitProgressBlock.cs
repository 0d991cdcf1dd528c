/*
 * Shows training progress for one unit type in a city and lets the player cancel or speed up that
 * training. UnitsUpdated looks up the queue entry for the unit id in Data and hides the block when
 * there is none. UpdateProgressTime fills remaining time and progress from that cached entry.
 * _dialogVisible marks the cancel confirmation as open, so repeat clicks are ignored and the
 * dialog is closed if the entry disappears.
 */
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class UnitProgressBlock : ProgressBlock
{
    protected Data.UnitData _queueData;

    private bool _dialogVisible;

    protected UnitProgressBlock(string prefabName = "Blocks/Progress") : base(prefabName)
    {
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        var unitId = Data.Get<Dictionary.UnitId>("unitId");

        if (unitId == 0)
            return;

        var unit = CoreBase.Game.Dictionary.Units[unitId];

        if (unit == null)
        {
            Visible = false;
            return;
        }

        _queueData = DataHelper.GetUnitQueueData(Data.CityId, unitId);

        Visible = _queueData != null;
        if (!Visible)
        {
            // The queue entry is gone while the confirmation is still open, so the dialog is
            // closed.
            if (_dialogVisible)
                PanelManager.Back();

            _dialogVisible = false;
            return;
        }

        if (_queueData != null)
            Description = string.Format(Language.SpeedUpProcess_Dialog.TrainingWarriorInProgress, unit.Name, Helper.FormatNumberWithSeparator(_queueData.Count));
    }

    protected override void UpdateProgressTime()
    {
        if (_queueData == null)
            return;

        TimeLeft = Helper.SecondsToString(_queueData.RemainingTime);
        ScrollValue = (_queueData.TotalTime - _queueData.RemainingTime) / _queueData.TotalTime;
    }

    public override void CancelClick()
    {
        // A confirmation is already open, so this click does nothing.
        if (_dialogVisible)
            return;

        _dialogVisible = true;

        var messageCaption = PanelCaption;
        var message = Language.Message.YouSureYouWantToCancelTrainingOfWarriors;
        var yesText = Language.Common.Yes;

        PanelManager.OpenAlertDialog(
        messageCaption,
        message,
        () =>
        {
            // Both buttons clear the flag, so a later click can open the dialog again.
            _dialogVisible = false;

            PanelManager.Back();

            CoreBase.Server.Unit.DeleteQueue(Data.CityId, _queueData.QueueKey);
        },
        yesText,
        () =>
        {
            _dialogVisible = false;
            SoundManager.Instance.PlaySoundByName("window_close");
            PanelManager.Back();
        },
        Language.Common.Noo);
    }

    public override void BoostClick()
    {
        PanelManager.ShowUnitTrainingSpeedup(Data.CityId, _queueData.QueueKey);
    }
}
