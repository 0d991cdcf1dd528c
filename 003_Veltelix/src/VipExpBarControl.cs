/*
 * VIP status bar built on HeroSpellPowerBarControl with the "Vip/VipExpBarControl" prefab. Its
 * caption shows the localized active or inactive word and, when VIP is active, the remaining time
 * after it. UpdateBlock sets the status word and IsActive when the control is created and on each
 * VipStatusManager.Changed. FrameUpdate then rebuilds the caption every frame from the stored word
 * plus a fresh timer. The subscription made in CreateControls is removed in Clean.
 */
using Braredex.Vikings.Server.API;

using UnityEngine;

public class VipExpBarControl : HeroSpellPowerBarControl
{
    /// <summary>
    /// Holds the status word without a timer, so the per-frame rebuild starts from it and the timer
    /// is never appended twice.
    /// </summary>
    private string _vipCaptionText;
    private string _timerText;

    private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateVipCaptionTextProperty = new EZData.Property<string>();

    public VipExpBarControl() : base("Vip/VipExpBarControl") {

    }

    public EZData.Property<bool> IsActiveProperty => _privateIsActiveProperty;

    public bool IsActive
    {
        get { return IsActiveProperty.GetValue(); }
        set { IsActiveProperty.SetValue(value); }
    }

    public EZData.Property<string> VipCaptionTextProperty => _privateVipCaptionTextProperty;
    public string VipCaptionText
    {
        get { return VipCaptionTextProperty.GetValue(); }
        set { VipCaptionTextProperty.SetValue(value); }
    }
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.VipStatusManager.Changed -= this.VipStatusChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Vip_Dialog.Win_Name; 
        UpdateBlock();
        CoreBase.Game.VipStatusManager.Changed += this.VipStatusChangedHandler;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Reset to the bare status word first, so an inactive bar shows no timer.
        VipCaptionText = _vipCaptionText;
        if (!IsActive) return;

        // Cast to UnityEngine.Object so a destroyed Game object also counts as null.
        if ((Object)CoreBase.Game == (Object)null) return;
        if (CoreBase.Game.User == null) return;
        if (CoreBase.Game.User.VipStatusData == null) return;

        _timerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime);
        VipCaptionText = VipCaptionText + " " + _timerText;
    }

    protected virtual void UpdateBlock() {
        string vipStatus = CoreBase.Game.User.VipStatus == VipStatusType.Active ?
            Language.Vip_Dialog.Active :
            Language.Vip_Dialog.Inactive;

        _vipCaptionText = vipStatus;

        IsActive = CoreBase.Game.User.VipStatus == VipStatusType.Active;

        // The timer is computed even when inactive but only appended when IsActive is true.
        _timerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime);
        VipCaptionText = _vipCaptionText + (IsActive ? " " + _timerText : string.Empty);
    }

    private void VipStatusChangedHandler(VipStatusData data) {
        UpdateBlock();
    }
}
