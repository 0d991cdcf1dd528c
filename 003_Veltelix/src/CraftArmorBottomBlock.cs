/*
 * Bottom section of the armor crafting view for one armor. The improve block is resolved in
 * CreateControls and placed in a scroll between two 17-unit spacers. Outside code forwards
 * material selections to it through UpdatePercentage.
 */
using System.Collections.Generic;
using DictionaryInfo;
using UnityEngine;
using UnityEngine.EventSystems;

public class CraftArmorBottomBlock : VerticalDynamicContent
{
    private readonly DictionaryInfo.Armor _armor;
    protected CraftArmorImproveBlock _improveBlock;

    public CraftArmorBottomBlock(DictionaryInfo.Armor armor) : base(
        "EmptyControlWithBackground", 768)
    {
        _armor = armor;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _improveBlock = IoCSetup.Resolve<CraftArmorImproveBlock>(_armor);

        AddUpSpacing();
        AddBottomBlock();

        AddBottomSpacing();

        Update();
    }

    protected virtual void AddBottomBlock()
    {
        var scroll = new Scroll();
        AddChild(scroll);

        scroll.AddChild(_improveBlock);
    }

    protected virtual void AddUpSpacing()
    {
        AddChild(new VBorderSpacingControl(17));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(17));
    }

    /// <summary>
    /// Requires CreateControls to have run first; before that _improveBlock is null.
    /// </summary>
    public void UpdatePercentage(Dictionary<MaterialSlot, ICraftSelected> selectedMaterials)
    {
        _improveBlock.UpdatePercentage(selectedMaterials);
    }
}
