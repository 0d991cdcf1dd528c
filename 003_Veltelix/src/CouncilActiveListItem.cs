/*
 * List entry for the city's active counselor. It keeps the obtained-item behaviour but uses its
 * own prefab. After base setup it forces the Active state and picks a ribbon sprite from the
 * counselor's quality. It also replaces the spell-power slider text with a restore countdown, the
 * bare power once the common maximum is reached, or "power/max".
 */
using EZData;
using Braredex.Vikings.Server.API.Counselor;

public class CouncilActiveListItem : CouncilObtainedListItem
{
    private readonly Property<string> _privateQualityRibbonSpriteNameProperty = new Property<string>();
    private readonly Property<bool> _privateIsMaxSpellPowerCapacityProperty = new Property<bool>();

    public CouncilActiveListItem(Data.CounselorData counselorData) : base(counselorData, "BuildingsPanel/Council/CouncilActiveListItem") { }

    public Property<string> QualityRibbonSpriteNameProperty { get { return _privateQualityRibbonSpriteNameProperty; } }
    public string QualityRibbonSpriteName
    { get { return QualityRibbonSpriteNameProperty.GetValue(); } set { QualityRibbonSpriteNameProperty.SetValue(value); } }

    public Property<bool> IsMaxSpellPowerCapacityProperty { get { return _privateIsMaxSpellPowerCapacityProperty; } }
    public bool IsMaxSpellPowerCapacity
    { get { return IsMaxSpellPowerCapacityProperty.GetValue(); } set { IsMaxSpellPowerCapacityProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Runs after base.CreateControls, which sets Hired. Assigning Active afterwards is what
        // makes this item show as active.
        State = CouncilItemState.Active;
        QualityRibbonSpriteName = GetQualityRibbonSpriteName(GetQuality());
    }

    /// <summary>
    /// The obtained base calls this from its spell-power handler, both once during CreateControls
    /// and on every spell-power change event, so this override drives the text for active items.
    /// </summary>
    protected override string FormatSpellPowerSliderText()
    {
        // Cleared on every call so the flag stays true only when the final branch below hits the
        // maximum.
        IsMaxSpellPowerCapacity = false;
        // A positive restore time, for example 90, returns Helper.SecondsToString(90). Only zero
        // or less falls through to the power values.
        bool maxSpellPowerCapacity = _counselorData.SpellPowerRestoreTime <= 0;
        if (!maxSpellPowerCapacity)
        {
            return Helper.SecondsToString(_counselorData.SpellPowerRestoreTime);
        }

        // The common MaxSpellPower value is cast to int before it is compared with SpellPower.
        int commonValue = (int)CoreBase.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaxSpellPower].Value;
        if (_counselorData.SpellPower >= commonValue)
        {
            IsMaxSpellPowerCapacity = true;
            return Helper.FormatNumberWithSeparator(_counselorData.SpellPower);
        }

        string valueText = Helper.FormatNumberWithSeparator(_counselorData.SpellPower);
        string maxValueText = Helper.FormatNumberWithSeparator(_counselorData.SpellPowerMax);
        return string.Format("{0}/{1}", valueText, maxValueText);
    }

    protected virtual string GetQualityRibbonSpriteName(CounselorQuality quality)
    {
        switch (quality)
        {
            case CounselorQuality.Common:
                return "flag_gray";
            case CounselorQuality.Uncommon:
                return "flag_white";
            case CounselorQuality.Rare:
                return "flag_green";
            case CounselorQuality.Epic:
                return "flag_blue";
            case CounselorQuality.Legendary:
                return "flag_violet";
            case CounselorQuality.Unique:
                return "flag_yellow";
        }
        // Any quality not listed above gets an empty sprite name.
        return string.Empty;
    }
}
