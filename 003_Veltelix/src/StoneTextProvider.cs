/*
 * Three implementations of IStoneTextProvider supply the UI texts for gems, rune fragments and
 * runes. Each member returns an entry from the Language tables, or string.Empty where that kind of
 * stone has no such text. The NoStonesWarning panels read NoStonesLabel, NoStonesHintLabel and
 * GetHowFindInfo. StoneProvider.CombineErrorMessage picks NotEnoughStone, CombineStoneMaxLevel,
 * NeedBuildingForCombine, NeedResearchForCombine or CombineStoneReadyProcess, depending on which
 * combine check fails. None of the three classes keeps any state, and all three map class names
 * through the same Language.Jewellery_Dialog.StoneClassType array.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Texts for gems. Research gating has no message here, because NeedResearchForCombine returns an
/// empty string.
/// </summary>
public class JewelTextProvider : IStoneTextProvider
{
    public JewelTextProvider()
    {
    }

    public string StoneInfoBonusCaption
    {
        get { return Language.Jewellery_Dialog.StoneInfoBonusStone; }
    }

    public string StoneInfoCaption
    {
        get { return Language.Jewellery_Dialog.StoneInfoCaption; }
    }

    public string StoneCollectionCaption
    {
        get { return Language.Jewellery_Dialog.TabName_Cache; }
    }

    public string NoStonesLabel
    {
        get { return Language.Jewellery_Dialog.YouDontHaveAnyGems; }
    }

    public string NoStonesHintLabel
    {
        // Empty, so a NoStonesWarningWithDescription built with this provider shows an empty
        // description under the label.
        get { return string.Empty; }
    }

    public string NotEnoughStone
    {
        get { return Language.Jewellery_Dialog.NotEnoughStoneForUpgrade; }
    }


    public string CombineStoneCaption
    {
        get { return Language.Jewellery_Dialog.ProcessCombineGems; }
    }

    public string CombineStoneLabel
    {
        get { return Language.City_Dialog.FusingGems; }
    }

    public string CombineStoneForUpgradeClass
    {
        get { return Language.Jewellery_Dialog.CombineStoneForUpgradeClass; }
    }

    public string CombineStoneAbortProcess
    {
        get { return Language.Message.CombineGemsAbortProcess; }
    }

    public string CombineStoneReadyProcess
    {
        get { return Language.Jewellery_Dialog.RunningDifferentProcessCombiningStones; }
    }

    /// <summary>
    /// stoneName is passed as the only format argument. CombineErrorMessage passes null, which
    /// string.Format writes as an empty string.
    /// </summary>
    public string CombineStoneMaxLevel(string stoneName)
    {
        return string.Format(Language.Jewellery_Dialog.CannotUpgradeStoneMaxLevel, stoneName);
    }

    public string RemoveStoneCaption
    {
        get { return Language.Jewellery_Dialog.RemoveGem; }
    }

    public string RemoveStoneTitle
    {
        get { return Language.Jewellery_Dialog.CrushGem; }
    }

    public string RemoveStoneDescription
    {
        get { return Language.Jewellery_Dialog.AllowsClearSlotFree; }
    }

    public string RemoveStoneDestroyLabel
    {
        get { return Language.Common.btnCrush; }
    }

    /// <summary>
    /// If stoneColor is given, the class name is wrapped between stoneColor and the fixed suffix
    /// "[-]"; otherwise the bare class name is used. The name is format argument 0 and the building
    /// level is argument 1.
    /// </summary>
    public string NeedBuildingForCombine(MaterialClassType classType, int level, string stoneColor = null)
    {
        string stoneName = ClassName(classType);
        if (stoneColor != null)
        {
            stoneName = stoneColor + stoneName + "[-]";
        }
        return string.Format(Language.Jewellery_Dialog.ForGetStoneYouMustHaveLevelBuilding, stoneName, level);
    }

    /// <summary>
    /// For gems this is always an empty string. That result is not null, unlike the null that
    /// CombineErrorMessage returns when there is no error.
    /// </summary>
    public string NeedResearchForCombine(MaterialClassType classType, Braredex.Vikings.Server.API.Dictionary.ResearchType type)
    {
        return string.Empty;
    }

    /// <summary>
    /// Casts the enum to int and takes the entry at that index, so the array order must follow the
    /// MaterialClassType values.
    /// </summary>
    public string ClassName(MaterialClassType classType)
    {
        return Language.Jewellery_Dialog.StoneClassType[(int)classType];
    }

    /// <summary>
    /// Builds a new Info on each call, with a caption, a ways label and two ways.
    /// NoStonesWarningWithButton.HowFindClick stores it under "info" in PanelData for
    /// ItemProblemInfoDialog.
    /// </summary>
    public ItemProblemInfoDialog.Info GetHowFindInfo()
    {
        return
            new ItemProblemInfoDialog.Info
            {
                Caption = Language.Common.DialogNotEnoughStoneCaption,
                WaysLabel = Language.Jewellery_Dialog.YouCanGetStoneText1,
                Ways = new List<string>
                {
                    Language.Jewellery_Dialog.YouCanGetStoneText2,
                    Language.Jewellery_Dialog.YouCanGetStoneText3
                }
            };
    }
}


/// <summary>
/// Texts for rune fragments. Only the info captions, the no-fragments label, class names and the
/// how-to-find info carry text; every other member returns string.Empty.
/// </summary>
public class RuneFragmentTextProvider : IStoneTextProvider
{
    public RuneFragmentTextProvider()
    {
    }

    public string StoneInfoBonusCaption
    {
        // Same bonus caption as RuneTextProvider uses for whole runes.
        get { return Language.Runes_Dialog.BonusRune; }
    }

    public string StoneInfoCaption
    {
        get { return Language.Runes_Dialog.InformationAboutFragment; }
    }

    public string StoneCollectionCaption
    {
        get { return string.Empty; }
    }

    public string NoStonesLabel
    {
        get { return Language.Runes_Dialog.YouHaveNoFragmentsRunes; }
    }

    public string NoStonesHintLabel
    {
        get { return string.Empty; }
    }

    public string NotEnoughStone
    {
        get { return string.Empty; }
    }

    public string CombineStoneReadyProcess
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Ignores stoneName and always returns an empty string.
    /// </summary>
    public string CombineStoneMaxLevel(string stoneName)
    {
        return string.Empty;
    }


    public string CombineStoneCaption
    {
        get { return string.Empty; }
    }

    public string CombineStoneLabel
    {
        get { return string.Empty; }
    }

    public string CombineStoneForUpgradeClass
    {
        get { return string.Empty; }
    }

    public string CombineStoneAbortProcess
    {
        get { return string.Empty; }
    }

    public string RemoveStoneCaption
    {
        get { return string.Empty; }
    }

    public string RemoveStoneTitle
    {
        get { return string.Empty; }
    }

    public string RemoveStoneDescription
    {
        get { return string.Empty; }
    }

    public string RemoveStoneDestroyLabel
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// The color and level arguments are ignored and the result is always empty.
    /// </summary>
    public string NeedBuildingForCombine(MaterialClassType classType, int level, string color = null)
    {
        return string.Empty;
    }

    public string NeedResearchForCombine(MaterialClassType classType, Braredex.Vikings.Server.API.Dictionary.ResearchType research)
    {
        return string.Empty;
    }

    public string ClassName(MaterialClassType classType)
    {
        return Language.Jewellery_Dialog.StoneClassType[(int)classType];
    }

    /// <summary>
    /// This is the only virtual member among the three providers, so a subclass can replace the
    /// how-to-find info while keeping the other texts.
    /// </summary>
    public virtual ItemProblemInfoDialog.Info GetHowFindInfo()
    {
        return
            new ItemProblemInfoDialog.Info
            {
                Caption = Language.Common.HowGetStoneBtn,
                WaysLabel = Language.Runes_Dialog.MethodProducingFragmentRune,
                Ways = new List<string>
                {
                    Language.Runes_Dialog.NotEnoughFragmentsRunes_Text1,
                    Language.Runes_Dialog.NotEnoughFragmentsRunes_Text2
                }
            };
    }
}

/// <summary>
/// Texts for runes; RuneProvider installs an instance of this class as its TextProvider in its
/// constructor.
/// </summary>
public class RuneTextProvider : IStoneTextProvider
{
    public RuneTextProvider()
    {
    }

    public string StoneInfoBonusCaption
    {
        get { return Language.Runes_Dialog.BonusRune; }
    }

    public string StoneInfoCaption
    {
        get { return Language.Runes_Dialog.InformationAboutRuneCaption; }
    }

    public string StoneCollectionCaption
    {
        get { return Language.Runes_Dialog.Collection_Tab; }
    }

    public string NoStonesLabel
    {
        get { return Language.Runes_Dialog.YouDoNotHaveRunes; }
    }

    public string NoStonesHintLabel
    {
        get { return Language.Runes_Dialog.YouDoNotHaveRunes_Text; }
    }

    public string NotEnoughStone
    {
        get { return Language.Runes_Dialog.NotEnoughRunesCombine; }
    }

    public string CombineStoneCaption
    {
        get { return Language.Runes_Dialog.ProcessCombiningRunes; }
    }

    public string CombineStoneLabel
    {
        get { return Language.Runes_Dialog.CombiningRunes; }
    }

    public string CombineStoneForUpgradeClass
    {
        get { return Language.Runes_Dialog.CombineRunesEnhanceTheirClass; }
    }

    public string CombineStoneAbortProcess
    {
        get { return Language.Runes_Dialog.AreYouSureWantCancelCombinationRunes; }
    }

    public string CombineStoneReadyProcess
    {
        get { return Language.Runes_Dialog.RunningDifferentProcessCombiningRunes; }
    }

    /// <summary>
    /// Ignores stoneName and returns the fixed legendary message. CombineErrorMessage reaches this
    /// whenever the class passed in is Legendary.
    /// </summary>
    public string CombineStoneMaxLevel(string stoneName)
    {
        return Language.Runes_Dialog.ImpossibleUpgradeLegendaryRunes;
    }

    public string RemoveStoneCaption
    {
        get { return Language.Runes_Dialog.ExtractionRuneCaption; }
    }

    public string RemoveStoneTitle
    {
        get { return Language.Runes_Dialog.DestroyRune; }
    }

    public string RemoveStoneDescription
    {
        get { return Language.Runes_Dialog.DestroyRune_Text; }
    }

    public string RemoveStoneDestroyLabel
    {
        get { return Language.Common.Destroy; }
    }

    /// <summary>
    /// For example, when CombineErrorMessage runs with RuneProvider and classType + 1 = Magic,
    /// level is 1 because BuildingLevelByClassType always returns 1. stoneColor stays null, so the
    /// bare class name is formatted.
    /// </summary>
    public string NeedBuildingForCombine(MaterialClassType classType, int level, string stoneColor = null)
    {
        string stoneName = ClassName(classType);
        if (stoneColor != null)
        {
            stoneName = stoneColor + stoneName + "[-]";
        }
        return string.Format(Language.Runes_Dialog.ForGetRunesYouNeedLevelBuilding, stoneName, level);
    }

    public string NeedResearchForCombine(MaterialClassType classType, Braredex.Vikings.Server.API.Dictionary.ResearchType type)
    {
        // The research name is read from Language.Researches.Name at the research type's integer
        // value. From CombineErrorMessage this receives the next class and the
        // OrnamentRuneCombination research that RuneProvider maps it to.
        return string.Format(Language.Runes_Dialog.RuneCanBeObtainedWorkshopRunes, ClassName(classType), Language.Researches.Name[(int)type].Value);
    }

    public string ClassName(MaterialClassType classType)
    {
        return Language.Jewellery_Dialog.StoneClassType[(int)classType];
    }

    /// <summary>
    /// Unlike the gem and fragment providers, this lists a single way to obtain runes.
    /// </summary>
    public ItemProblemInfoDialog.Info GetHowFindInfo()
    {
        return
            new ItemProblemInfoDialog.Info
            {
                Caption = Language.Runes_Dialog.NotEnoughRunes,
                WaysLabel = Language.Runes_Dialog.YouCanGetRunesFollowingWay,
                Ways = new List<string>
                {
                    Language.Runes_Dialog.YouCanGetRunesFollowingWay_Text,
                }
            };
    }
}
