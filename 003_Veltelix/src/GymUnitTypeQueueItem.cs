/*
 * Shows one queued unit improvement as a row. CreateControls sets the speed-up button texts. If
 * the improvement id is found in the dictionary, it also sets a title naming the troop type and
 * level and shows the improvement icon. Each frame it recomputes whether alliance help can be
 * requested, the remaining time text and the progress fraction. The buttons open the speed-up
 * panel or send a help request for the entry's queue key.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;


public class GymUnitTypeQueueItem : DynamicControl
{
    /// <summary>
    /// This entry's QueueKey identifies the queue for both speed-up and help requests.
    /// </summary>
    private readonly UnitImproveQueueData _unitImproveQueueData;

    public GymUnitTypeQueueItem(UnitImproveQueueData unitImproveQueueData)
        : base("Gym/UnitImproveQueueItem")
    {
        _unitImproveQueueData = unitImproveQueueData;
    }

    public Property<double> ScrollValueProperty { get; } = new Property<double>();
    public double ScrollValue
    {
        get { return ScrollValueProperty.GetValue(); }
        set { ScrollValueProperty.SetValue(value); }
    }

    public Property<string> ProgressValueProperty { get; } = new Property<string>();
    public string ProgressValue
    {
        get { return ProgressValueProperty.GetValue(); }
        set { ProgressValueProperty.SetValue(value); }
    }

    public Property<string> SpeedUpBtnTextProperty { get; } = new Property<string>();
    public string SpeedUpBtnText
    {
        get { return SpeedUpBtnTextProperty.GetValue(); }
        set { SpeedUpBtnTextProperty.SetValue(value); }
    }

    public Property<string> UnitImproveTitleProperty { get; } = new Property<string>();
    public string UnitImproveTitle
    {
        get { return UnitImproveTitleProperty.GetValue(); }
        set { UnitImproveTitleProperty.SetValue(value); }
    }

    public Property<Texture2D> CurrentImproveImageProperty { get; } = new Property<Texture2D>();
    public Texture2D CurrentImproveImage
    {
        get { return CurrentImproveImageProperty.GetValue(); }
        set { CurrentImproveImageProperty.SetValue(value); }
    }

    public Property<bool> HelpEnabledProperty { get; } = new Property<bool>();
    public bool HelpEnabled
    {
        get { return HelpEnabledProperty.GetValue(); }
        set { HelpEnabledProperty.SetValue(value); }
    }

    public Property<string> FreeSpeedUpBtnTextProperty { get; } = new Property<string>();
    public string FreeSpeedUpBtnText
    {
        get { return FreeSpeedUpBtnTextProperty.GetValue(); }
        set { FreeSpeedUpBtnTextProperty.SetValue(value); }
    }

    public void SpeedUpBtnClick()
    {
        if (_unitImproveQueueData == null)
        {
            return;
        }

        PanelManager.ShowUnitImproveSpeedup(_unitImproveQueueData.QueueKey);
    }

    public void HelpClick()
    {
        CoreBase.Server.Alliance.RequestUnitImproveHelp(_unitImproveQueueData.QueueKey);
    }
    protected override void CreateControls()
    {
        base.CreateControls();

        SpeedUpBtnText = Language.Common.SpeedUp;

        FreeSpeedUpBtnText = Language.Common.FreeOfCharge;

        DictionaryInfo.UnitImprove UnitImprove;
        // An unknown improvement id leaves the title and image unset, though the button texts are
        // already filled.
        if (!CoreBase.Game.Dictionary.UnitImproves.TryGetValue(_unitImproveQueueData.ImproveId, out UnitImprove))
        {
            return;
        }

        // The troop type name is indexed by the improvement's UnitType integer value, and the
        // level comes from the queue entry.
        UnitImproveTitle = string.Format(Language.ValkyriesCitadel_Dialog.ImprovingTypeTroopsToLevel,
            Language.ValkyriesCitadel_Dialog.TroopType[(int)UnitImprove.UnitType].Value,
            _unitImproveQueueData.Level);

        SetImage(CurrentImproveImageProperty, DataHelper.GetImproveIcon(UnitImprove), false);
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Skips the frame while the queue data, game or user is missing.
        if (_unitImproveQueueData == null || CoreBase.Game == null || CoreBase.Game.User == null)
        {
            return;
        }
        // Help is offered only to a user in an alliance with a positive id who has no open unit
        // improve help request for this queue key.
        HelpEnabled = CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0 && !CoreBase.Game.User.ContainsUserHelpRequest(Braredex.Vikings.Server.API.Dictionary.HelpType.UnitImprove, _unitImproveQueueData.QueueKey);

        ProgressValue = Helper.SecondsToString(_unitImproveQueueData.RemainingTime, " ");
        // The progress fraction is elapsed time (total minus remaining) divided by total time.
        ScrollValue = (_unitImproveQueueData.TotalTime - _unitImproveQueueData.RemainingTime) / _unitImproveQueueData.TotalTime; 
    }
}
