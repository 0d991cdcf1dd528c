/*
 * Troop-selection block for a march into an assault, showing the selected count against the march
 * limit and the time until the assault starts. It has two modes, set by the "assaultData" panel
 * value read in CreateControls. With an assault, it counts down that assault's remaining time
 * every frame and labels the button Send. Without one, it shows a fixed timer from the dictionary
 * and labels the button Form.
 */
using EZData;
using UnityEngine;

internal class WorldSendAssaultBlock : WorldSendBlock
{
    private AssaultData _assaultData;

    public WorldSendAssaultBlock()
        : base("Assault/AssaultSendBlock")
    {
    }

    private readonly Property<string> _privateAssaultStartTimeLabelProperty = new Property<string>();

    public Property<string> AssaultStartTimeLabelProperty
    {
        get { return _privateAssaultStartTimeLabelProperty; }
    }

    public string AssaultStartTimeLabel
    {
        get { return AssaultStartTimeLabelProperty.GetValue(); }
        set { AssaultStartTimeLabelProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAssaultStartTimeProperty = new Property<string>();

    public Property<string> AssaultStartTimeProperty
    {
        get { return _privateAssaultStartTimeProperty; }
    }

    public string AssaultStartTime
    {
        get { return AssaultStartTimeProperty.GetValue(); }
        set { AssaultStartTimeProperty.SetValue(value); }
    }

    private readonly Property<int> _privateBlockHeightProperty = new Property<int>();

    public Property<int> BlockHeightProperty
    {
        get { return _privateBlockHeightProperty; }
    }

    public int BlockHeight
    {
        get { return BlockHeightProperty.GetValue(); }
        set { BlockHeightProperty.SetValue(value); }
    }

    public override void UpdateCounters(long deltaCount, long deltaCapacity, long maxCount,
        long lastCapacityWithoutBonuse, long maxMarchUnits)
    {
        // Counter updates that arrive before the block has panel data are dropped.
        if (Data == null)
        {
            return;
        }
        LastCount = deltaCount;
        LastCapacity = deltaCapacity;
        LastCapacityWithoutBonuse = lastCapacityWithoutBonuse;
        MaxMarchUnits = maxMarchUnits;

        // The maxCount argument is overwritten, so the limit shown and checked here is
        // MaxMarchUnits.
        maxCount = MaxMarchUnits;

        if (_assaultData == null)
        {
            SendButtonText = Language.Common.Form;
        }
        else
        {
            SendButtonText = Language.Common.Send;
        }

        ChooseAllButtonText = Language.Common.SelectAll;
        UnselectAllButtonText = Language.Common.RemoveSelected;

        CountLabel = Language.Attack_Dialog.Number;
        CapacityLabel = Language.Attack_Dialog.Capacity;
        Count = FormatCount(maxCount);
        Capacity = Helper.FormatNumberWithSeparator(LastCapacity);
        Title = Language.Attack_Dialog.FormationOfTroop;

        // Mathf.Max keeps a zero limit from counting as full: with limit 0 and nothing selected, 0
        // < 1, so the infantry buttons stay visible. Reaching the limit hides them through state
        // 0.
        if (LastCount >= Mathf.Max(maxCount, 1))
        {
            ButtonStateVisibility = 0;
        }
        else
        {
            SwitchButtonStateVisibility(Braredex.Vikings.Server.API.Dictionary.UnitClass.Infantry);
        }
    }

    protected virtual string FormatCount(long maxCount)
    {
        // An over-limit count gets a different colour tag for the number; for example, 1,200
        // selected of 1,000 takes the first format.
        return string.Format(LastCount > maxCount ? "[FF1301]{0}[FEE39B]/ [DBA463]{1}" : "[FEE39B]{0} / [DBA463]{1}",
            Helper.FormatNumberWithSeparator(LastCount), Helper.FormatNumberWithSeparator(maxCount));
    }

    protected override void FrameUpdate()
    {
        if (_assaultData != null)
        {
            AssaultStartTime = Helper.SecondsToString(_assaultData.RemainingTime);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _assaultData = Data.Get<AssaultData>("assaultData");
        AssaultStartTimeLabel = Language.OnslaughtMoreDetailed_Dialog.TimeUntilBeginningOfOnslaught;

        if (_assaultData != null)
        {
            AssaultStartTime = Helper.SecondsToString(_assaultData.RemainingTime);
        }
        else
        {
            // Without an assault, the timer is looked up in AssaultTimers by the "startTime" value
            // and does not count down, because FrameUpdate only refreshes it when an assault
            // exists.
            int startWaveTime = Data.Get<int>("startTime");

            AssaultStartTime = Helper.SecondsToString(CoreBase.Game.Dictionary.AssaultTimers[startWaveTime]);
        }
    }

    protected virtual int GetBlockHeight(bool canSend)
    {
        return canSend ? 330 : 252;
    }

    public virtual void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
        PanelManager.Back();
    }

    public override void UpdateSendButtonState(bool canSend)
    {
        SendButtonDisabled = !canSend;
        BlockHeight = GetBlockHeight(canSend);
        // The parent panel is refreshed so it picks up the changed block height.
        ParentPanel.Update();
    }
}
