/*
 * Lists the rewards of a mass opening in a vertical layout. Items and rune fragments are read from
 * Data, each list is sorted by descending count, and each entry is added as a row with spacing
 * between rows.
 */
using System.Collections.Generic;
using Data;
using System.Linq;
using UnityEngine;
using EZData;

public class SnowmanGiftsItems : DynamicControl
{
    protected int _total;
    protected List<ItemData> _items;

    public SnowmanGiftsItems()
        : base("SnowmanGifts/Items")
    {
    }

    /// <summary>
    /// For two items and one fragment, the children come out in this order: spacing, item, spacing,
    /// item, spacing, fragment, spacing, then the closing spacing.
    /// </summary>
    private void AddItems()
    {
        BeforeSpacing();

        var items = Data.Get<List<ItemData>>("items");
        // List.Sort works in place and is not stable, so entries with equal counts may change
        // order. For example, counts 3, 10, 7 become 10, 7, 3.
        items.Sort((x, y) => y.Count.CompareTo(x.Count));
        foreach (var item in items)
        {
            AddChild(CreateItem(item));
            BetweenSpacing();
        }

        var runeFragments = Data.Get<List<RuneFragmentData>>("runeFragments");
        runeFragments.Sort((x, y) => y.Count.CompareTo(x.Count));
        foreach (var runeFragment in runeFragments)
        {
            AddChild(CreateItem(runeFragment));
            BetweenSpacing();
        }

        AfterSpacing();
    }

    public override Transform ContentTransform
    {
        get
        {
            // The content root is the child transform named "childs", not the control's own
            // transform.
            return Find("childs");
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _layoutType = LayoutType.Vertical;

        // Reset to zero here; nothing else in this class changes it.
        _total = 0;
        AddItems();

        Update();
    }

    protected virtual DynamicControl CreateItem(ItemData data)
    {
        return IoCSetup.Resolve<SnowmanGiftsItem>(data);
    }

    protected virtual DynamicControl CreateItem(RuneFragmentData data)
    {
        return IoCSetup.Resolve<SnowmanGiftsItem>(data);
    }

    protected virtual void BeforeSpacing()
    {
        AddChild(new SpacingControl(100, 5));
    }

    protected virtual void BetweenSpacing()
    {
        AddChild(new SpacingControl(100, 5));
    }

    protected virtual void AfterSpacing()
    {
        AddChild(new SpacingControl(100, 20));
    }
}
