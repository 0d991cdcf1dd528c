/*
 * Lists the seven move conditions from the record stored under "conditions" in Data, each as a row
 * marked done or not done. The layout is built top to bottom inside one bordered background:
 * caption, top spacing, header, condition rows separated by spacings, footer and bottom spacing.
 * The spacing heights and the row container are virtual, so subclasses can change the layout
 * without rebuilding the order.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Braredex.Vikings.Server.API;
using UnityEngine;
using EZData;

public class WorldCityElderTeleportConditionsDialog : CompactDialog
{
    private DialogCaptionControl _caption;
    protected DynamicControl Bg;
    /// <summary>
    /// A reference to the record read once at creation. If the block stores a new record later,
    /// this dialog keeps showing the old one.
    /// </summary>
    private ElderTeleportConditionsData conditionsData;

    public WorldCityElderTeleportConditionsDialog() : base(null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // This must be read before CreateConditions, which uses it for every row flag.
        conditionsData = Data.Get<ElderTeleportConditionsData>("conditions");
        _caption = new DialogCaptionControl(Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption, null, 570);
        AddCompactControl(AddChild<DialogCaptionControl>(_caption, -1));
        // The background must exist before any spacing helper runs, since they all add into Bg.
        // Calling one earlier would use a null Bg.
        Bg = AddChild<ElderTeleportDialogBackground>(IoCSetup.Resolve<ElderTeleportDialogBackground>(new object[0]), -1);
        AddTopSpacing();
        AddCompactControl(Bg.AddChild<ElderTeleportConditionsHeader>(IoCSetup.Resolve<ElderTeleportConditionsHeader>(new object[0]), -1));
        AddTopConditionsSpacing();
        CreateConditions();
        AddBottomConditionsSpacing();
        AddCompactControl(Bg.AddChild<ElderTeleportConditionsFooter>(IoCSetup.Resolve<ElderTeleportConditionsFooter>(new object[0]), -1));
        AddBottompSpacing();
    }

    protected virtual void AddTopSpacing()
    {
        AddCompactControl(Bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20), -1));
    }

    protected virtual void AddBottompSpacing()
    {
        AddCompactControl(Bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(25), -1));
    }

    protected virtual void AddTopConditionsSpacing()
    {
        AddCompactControl(Bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11), -1));
    }

    protected virtual void AddBottomConditionsSpacing()
    {
        AddCompactControl(Bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11), -1));
    }

    protected virtual void AddConditionsSpacing()
    {
        AddCompactControl(Bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8), -1));
    }

    /// <summary>
    /// Rows are placed through this method, so an override can move them into another container.
    /// The header, footer and spacings still go into Bg directly.
    /// </summary>
    protected virtual DynamicControl GetBackground()
    {
        return Bg;
    }

    protected virtual void CreateConditions()
    {
        // Each row is resolved through the IoC container. The argument order matches the row
        // constructor: text first, then the done flag.
        AddCompactControl(GetBackground().AddChild<ElderTeleportConditionItem>(IoCSetup.Resolve<ElderTeleportConditionItem>(new object[]
        {
            Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption_Paragraph1,
            conditionsData.HasFreeSpace
        }), -1));
        AddConditionsSpacing();
        AddCompactControl(GetBackground().AddChild<ElderTeleportConditionItem>(IoCSetup.Resolve<ElderTeleportConditionItem>(new object[]
        {
            Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption_Paragraph2,
            conditionsData.IsOldAccount
        }), -1));
        AddConditionsSpacing();
        // The castle-level text is a template filled with the minimum castle level constant.
        AddCompactControl(GetBackground().AddChild<ElderTeleportConditionItem>(IoCSetup.Resolve<ElderTeleportConditionItem>(new object[]
        {
            string.Format(Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption_Paragraph3, CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_MIN_CASTLE_LVL)),
            conditionsData.HasMinCastleLevel
        }), -1));
        AddConditionsSpacing();
        // Only the food limit appears in the text. It is formatted with
        // ConvertDoubleNumberToString using 10000 as its second argument, while the row's flag
        // combines all five resource checks, matching how the block counts them as one condition.
        string text = Helper.ConvertDoubleNumberToString(CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_FOOD_RESOURCE_LIMIT), 10000);
        bool flag = conditionsData.HasAcceptableFoodCount && conditionsData.HasAcceptableWoodCount && conditionsData.HasAcceptableMetalCount && conditionsData.HasAcceptableStoneCount && conditionsData.HasAcceptableSilverCount;
        AddCompactControl(GetBackground().AddChild<ElderTeleportConditionItem>(IoCSetup.Resolve<ElderTeleportConditionItem>(new object[]
        {
            string.Format(Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption_Paragraph4, text),
            flag
        }), -1));
        AddConditionsSpacing();
        AddCompactControl(GetBackground().AddChild<ElderTeleportConditionItem>(IoCSetup.Resolve<ElderTeleportConditionItem>(new object[]
        {
            Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption_Paragraph5,
            conditionsData.WithoutAlly
        }), -1));
        AddConditionsSpacing();
        AddCompactControl(GetBackground().AddChild<ElderTeleportConditionItem>(IoCSetup.Resolve<ElderTeleportConditionItem>(new object[]
        {
            Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption_Paragraph6,
            conditionsData.CanMoveCity
        }), -1));
        AddConditionsSpacing();
        // The cooldown row gets the ready and not-ready templates, its flag and the item from
        // Data. Unlike the other rows, it keeps updating its text each frame until the cooldown
        // ends.
        AddCompactControl(GetBackground().AddChild<ElderTeleportCooldownConditionItem>(IoCSetup.Resolve<ElderTeleportCooldownConditionItem>(new object[]
        {
            Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption_Paragraph7,
            Language.TeleportToOldKingdoms_Dialog.ConditionsResettlementCaption_Paragraph8,
            conditionsData.IsTeleportCooldownAvailable,
            Data.Get<DictionaryInfo.Item>("item")
        }), -1));
    }
}
