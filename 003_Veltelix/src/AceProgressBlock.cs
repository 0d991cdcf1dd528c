
/// <summary>
/// Progress bar for an ace upgrade that is in progress. On each ace update it reads the ace from
/// the panel data and loads its upgrade queue entry for the city into QueueData. It is visible only
/// while that entry exists; the title shows the target level, and the description depends on
/// whether that level is 1. UpdateProgressTime copies the remaining time and computes the fraction
/// done: a total of 600 with 150 remaining gives 0.75. It also turns free boost off, and help stays
/// disabled because IsHelpAvailable returns false. Cancel opens one confirmation at a time, guarded
/// by _isCancelDialog, which is reset on yes, no or close. If the queue entry vanishes while the
/// confirmation is open, the next update closes it. Yes cancels through the overridable CancelQueue
/// only while the queue and panel data still exist. Boost opens the speed-up for the queue key.
/// </summary>
public class AceProgressBlock : ProgressBlock
{
    protected AceData QueueData;

    public AceProgressBlock(string prefabName = "Aces/AcePanel/AceProgressBlock") : base(prefabName)
    {
    }

    private bool _isCancelDialog;

    protected override void AcesUpdate()
    {
        base.AcesUpdate();

        if (Data == null || IsPanelCleaning)
        {
            return;
        }

        var ace = Data.Get<DictionaryInfo.Ace>("ace");
        if (ace == null)
        {
            Visible = false;
            return;
        }

        QueueData = DataHelper.GetAceUpgradeQueueData(ace.Id, Data.CityId);

        //  Этот код проверяет то, что если кнопка отмены вдруг закрылась
        //  раньше времени сама, то и алерт с подтверждением
        //  группы должен закрыться.
        if(QueueData == null && _isCancelDialog)
        {
            PanelManager.Back();
            _isCancelDialog = false;
        }

        Visible = QueueData != null;

        if (!Visible)
        {
            return;
        }

        Title = string.Format(
                       Language.PantheonAes.EnhancingAesToLevel,
                       QueueData.Level);
        Description = QueueData.Level == 1
                     ? Language.PantheonAes.YouCanSummonAesAfterEnhanting
                     : Language.PantheonAes.YouCanSummonThisAesDuringEnhancingProcess;
        
        
    }

    protected override void UpdateProgressTime()
    {
        if (QueueData == null)
        {
            return;
        }

        FreeBoostEnabled = false;
        TimeSeconds = QueueData.RemainingTime;
        ScrollValue = (QueueData.TotalTime - QueueData.RemainingTime ) / QueueData.TotalTime;
        HelpEnabled = !FreeBoostEnabled && IsHelpAvailable && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0;
    }

    public override void CancelClick()
    {
        base.CancelClick();
        if(_isCancelDialog == true)
        {
            return;
        }
        _isCancelDialog = true;
        PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
        {
            Caption = Language.Message.Attention,
            Text = Language.PantheonAes.YouAreSureCancelEnchanceAesir,
            YesText = Language.Common.Yes,
            NoText = Language.Common.Noo,
            NoAction = () =>
            {
                _isCancelDialog = false;
                SoundManager.Instance.PlaySoundByName("window_close");
                PanelManager.Back();
            },
            YesAction = () =>
            {
                _isCancelDialog = false;
                PanelManager.Back();
                if (QueueData == null || Data == null)
                {
                    return;
                }
                CancelQueue();
            },
            CloseAction = () =>
            {
                _isCancelDialog =false;
            }
        });
    }

    public override void BoostClick()
    {
        base.BoostClick();
        PanelManager.ShowAceUpgradeSpeedup(QueueData.QueueKey);
    }

    public override bool IsHelpAvailable
    {
        get { return false; }
    }

    public override void HelpClick()
    {
        SoundManager.Instance.PlaySoundByName("help_button");
        CoreBase.Server.Alliance.RequestConstructHelp(QueueData.CityId, QueueData.QueueKey);
    }

    protected virtual void CancelQueue()
    {
        CoreBase.Server.Aces.Cancel(QueueData.QueueKey, Data.CityId);
    }
}
