/*
 * Entry for a counselor the city owns, built from its CounselorData. CreateControls marks it
 * Hired, copies the level, fills the spell-power slider once, and then subscribes to level,
 * quality and spell-power events; Clean removes those subscriptions. A row click opens the info
 * panel with this data. The button activates the counselor unless another active counselor is
 * enabled, in which case a dialog is shown instead.
 */
using Braredex.Vikings.Server.API.Counselor;

public class CouncilObtainedListItem : CouncilBaseListItem
{
    /// <summary>
    /// Shared with subclasses, which read spell power and restore time from it.
    /// </summary>
    protected Data.CounselorData _counselorData;

    public CouncilObtainedListItem(Data.CounselorData counselorData, string prefabName = "BuildingsPanel/Council/CouncilListItem") : base(counselorData.Id, prefabName)
    {
        _counselorData = counselorData;
    }

    protected override void ClickHandler()
    {
        PanelManager.OpenCounselorInfoPanel(_counselor.Id, _counselorData);
    }

    protected override void ButtonClickHandler()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        Data.CounselorData activeCounselorData = CoreBase.Game.User.CurrentCity.ActiveCounselor;
        // Activation is refused only when an active counselor exists and its state is Enabled; a
        // disabled active counselor does not block it.
        if (activeCounselorData != null && CoreBase.Game.User.CurrentCity.ActiveCounselorState == CounselorStateType.Enabled)
        {
            PanelManager.OpenCannotActivateCounselorDialog();
            return;
        }

        CoreBase.Server.Counselor.ActivateCounselor(CoreBase.Game.User.CurrentCityId, _counselorData.Id);
    }

    protected override CounselorQuality GetQuality()
    {
        return _counselorData.Quality;
    }

    protected virtual string FormatSpellPowerSliderText()
    {
        string valueText = Helper.FormatNumberWithSeparator(_counselorData.SpellPower);
        string maxValueText = Helper.FormatNumberWithSeparator(_counselorData.SpellPowerMax);
        return string.Format("{0}/{1}", valueText, maxValueText);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        State = CouncilItemState.Hired;
        Level = _counselorData.Level;

        // A direct call with this item's own data fills the slider before any event arrives, and
        // it passes the identity check below.
        CounselorSpellPowerChangedHandler(_counselorData);

        CoreBase.Game.CounselorManager.CounselorLevelChanged += CounselorLevelChangedHandler;
        CoreBase.Game.CounselorManager.CounselorQualityChanged += CounselorQualityChangedHandler;
        CoreBase.Game.CounselorManager.CounselorSpellPowerChanged += CounselorSpellPowerChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CounselorManager.CounselorLevelChanged -= CounselorLevelChangedHandler;
        CoreBase.Game.CounselorManager.CounselorQualityChanged -= CounselorQualityChangedHandler;
        CoreBase.Game.CounselorManager.CounselorSpellPowerChanged -= CounselorSpellPowerChangedHandler;
    }

    private void CounselorQualityChangedHandler(Data.CounselorData data, CounselorQuality quality)
    {
        // Recomputes quality from this item's own data rather than from the event arguments.
        RefreshQuality();
    }

    private void CounselorLevelChangedHandler(Data.CounselorData data, int level)
    {
        // Copies the level from this item's data; the level argument is not used.
        Level = _counselorData.Level;
    }

    private void CounselorSpellPowerChangedHandler(Data.CounselorData data)
    {
        // Reference comparison: only events for this exact data object update the slider.
        if(data != _counselorData)
        {
            return;
        }

        // The full state is decided from ServerSpellPower, while the fill uses SpellPowerFloat.
        // For example, 50 of 200 gives 0.25, and at or above the max the slider snaps to 1.
        bool maxSpellPowerCapacity = _counselorData.ServerSpellPower >= _counselorData.SpellPowerMax;

        Slider.SliderValue = maxSpellPowerCapacity ? 1 : _counselorData.SpellPowerFloat / _counselorData.SpellPowerMax;
        SliderText = FormatSpellPowerSliderText();
    }
}
