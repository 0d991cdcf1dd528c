using System;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics
{
    /// <summary>
    /// The sources of effect bonuses that a statistics row set reads; All takes every one.
    /// </summary>
    [Flags]
    public enum StatisicEffectCategories
    {
        Dignities = 1,
        HeroSkin = 2,
        CounselorPassives = 4,
        CounselorSkills = 8,
        CounselorArmorJewelriesRunes = 16,
        UnitImprove = 32,
        AceActive = 64,
        AcePassive = 128,
        All = Dignities | HeroSkin | CounselorPassives | CounselorSkills | CounselorArmorJewelriesRunes | UnitImprove | AceActive | AcePassive,
    }
}
