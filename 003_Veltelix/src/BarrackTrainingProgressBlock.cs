/*
 * Drives a barrack's training progress block for one city, showing the first entry of the city's
 * unit queue and offering cancel and speed-up for it. UnitsUpdated picks that queue entry and
 * fills the texts. UpdateProgressTime refreshes remaining time, progress and the enabled flag.
 * Both run Visibility first, which hides the block when there is no data or the queue is empty.
 * The cancel and boost handlers send the cached entry's QueueKey onward.
 */
using System.Linq;

using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class BarrackTrainingProgressBlock : ProgressBlock
{
    /// <summary>
    /// Queue entry cached by UnitsUpdated. It stays null until a non-empty queue is seen, and
    /// UpdateProgressTime does nothing while it is null.
    /// </summary>
    protected Data.UnitData _queueData;

    public EZData.Property<bool> IsEnabledProperty { get { return _privateIsEnabledProperty; } }

    public bool IsEnabled
    {
        get { return IsEnabledProperty.GetValue(); }
        set { IsEnabledProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsEnabledProperty = new EZData.Property<bool>();

    public BarrackTrainingProgressBlock() : base("BuildingsPanel/Barrack/Train/BarrackUnitTrainProgressBlock")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UnitsUpdated();
    }

    public override void CancelClick()
    {
        base.CancelClick();

        var messageCaption = Language.SpeedUpProcess_Dialog.ProgressOfPerformance;
        var message = Language.Message.YouSureYouWantToCancelTrainingOfWarriors;
        var yesText = Language.Common.Yes;

        PanelManager.OpenAlertDialog(
        messageCaption,
        message,
        () =>
        {
            // The dialog is closed first, then the server request removes the queue entry with the
            // cached key.
            PanelManager.Back();

            CoreBase.Server.Unit.DeleteQueue(Data.CityId, _queueData.QueueKey);
        },
        yesText,
        () =>
        {
            SoundManager.Instance.PlaySoundByName("window_close");
            PanelManager.Back();
        },
        Language.Common.Noo);
    }

    public override void BoostClick()
    {
        base.BoostClick();
        PanelManager.ShowUnitTrainingSpeedup(Data.CityId, _queueData.QueueKey);
    }

    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();

        if (!Visibility())
            return;

        if (_queueData == null)
            return;

        // Enabled only while more than 3 seconds remain: 4 seconds gives true, 3 gives false.
        IsEnabled = _queueData.RemainingTime > 3;
        TimeLeft = Helper.SecondsToString(_queueData.RemainingTime);
        // Elapsed time divided by total time, so 25 remaining out of 100 gives 75 over 100.
        ScrollValue = (_queueData.TotalTime - _queueData.RemainingTime) / _queueData.TotalTime;
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        if (!Visibility())
            return;

        var city = CoreBase.Game.User.GetCity(Data.CityId);
        // Visibility has just confirmed the queue is not empty, so First has an entry to return;
        // the block shows whichever entry the queue enumerates first.
        _queueData = city.UnitsQueue.First().Value;

        UpdateTitle();

        Description = Language.Barracks_Dialog.Training;
        CancelButtonText = Language.Common.Cancel;
        BoostButtonText = Language.Common.SpeedUp;
    }

    /// <summary>
    /// Sets Visible as a side effect and returns it. When the queue is empty and the parent is a
    /// BuildingPanel, that panel is switched to tab 1 before the block hides.
    /// </summary>
    private bool Visibility()
    {
        if (Data == null)
        {
            Visible = false;
            return false;
        }

        var city = CoreBase.Game.User.GetCity(Data.CityId);

        if (city.UnitsQueue.Count == 0)
        {
            var page = (ParentPanel as BuildingPanel);

            if (ReferenceEquals(page, null))
            {
                Visible = city.UnitsQueue.Count != 0;
                return Visible;
            }

            page.SetTab(1);
            Visible = city.UnitsQueue.Count != 0;
            return Visible;
        }

        Visible = city.UnitsQueue.Count != 0;
        return Visible;
    }

    protected virtual void UpdateTitle()
    {
        // The training text, wrapped in color tags, is the format string, and the colored,
        // separator-formatted count is passed as its argument.
        Title = string.Format("[E4BB5A]" + Language.Barracks_Dialog.Training + "[-]",
            "[FFE49C]" + Helper.FormatNumberWithSeparator(_queueData.Count) + "[-]");
    }
}
