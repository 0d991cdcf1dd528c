/*
 * Shows the user's materials in a scroll, with one StorehouseMaterialItem per material and class,
 * or a warning when the user has none. Material and craft change events rebuild the whole list.
 * The scroll position is saved under "materials" before clearing and restored after refilling. The
 * scroll deactivates off-screen items and forwards visibility changes to each row's
 * SetContentVisible. Subscriptions are made in CreateControls and dropped in Clean.
 */
using System.Collections.Generic;

using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class StorehouseMaterialsBlock : VerticalDynamicContent
{
    protected Scroll _scroll;
    private DynamicControl _warning;

    public StorehouseMaterialsBlock(string prefab = "EmptyControl") : base(prefab, 768)
    {
        _layoutType = LayoutType.Vertical;
    }

    public override void Clean()
    {
        // The position is saved before base.Clean runs, so the list reopens where it was left.
        if (_scroll != null)
        {
            _scroll.SavePosition("materials");
        }
        _scroll = null;
        base.Clean();
        CoreBase.Game.CraftManager.CraftChanged -= CraftChangedHandler;
        CoreBase.Server.Craft.MaterialChanged -= MaterialChangeHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Server.Craft.MaterialChanged += MaterialChangeHandler;
        CoreBase.Game.CraftManager.CraftChanged += CraftChangedHandler;
        ResetItems();
    }

    private void MaterialChangeHandler(UpdateTypes type, Data.MaterialEventData v)
    {
        ResetItems();
    }

    protected void CraftUpdated()
    {
        ResetItems();
    }

    private void ResetItems()
    {
        ClearItems();
        FillItems();
    }

    private void FillItems()
    {
        // ClearItems always nulls the warning first, so each empty rebuild creates a new warning
        // block.
        if (CoreBase.Game.User.Materials.Count == 0)
        {
            if (_warning == null)
            {
                _warning = new NoItemBlock("BuildingsPanel/Blacksmith/NoMaterialsWarning");
            }
            AddChild(_warning);
            return;
        }
        _scroll = new Scroll();
        // Off-screen items are disabled, and ItemVisibleChangedHandler lets rows set their icons
        // only when shown.
        _scroll.DisableInvisibleItems = true;
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        AddChild(new VBorderSpacingControl(7));
        AddChild(_scroll);
        AddStorehouseMaterials();
        AddBottomSpacing();
        // The position is restored after every row and spacer is added, so the saved offset
        // applies to the full content.
        _scroll.RestorePosition("materials");
        _scroll.Update();
        Update();
    }

    protected virtual void AddStorehouseMaterials()
    {
        foreach (var user in CoreBase.Game.User.Materials)
        {
            DictionaryInfo.Material material;
            // Materials without a dictionary entry are skipped. Each Classes entry maps a class to
            // its count and yields one row.
            if (!CoreBase.Game.Dictionary.Materials.TryGetValue(user.Value.MaterialId, out material)) continue;
            foreach (var materialClass in user.Value.Classes)
            {
                _scroll.AddChild(IoCSetup.Resolve<StorehouseMaterialItem>(material, user.Value, materialClass.Value, materialClass.Key));
                AddBetweenItemsSpacing();
            }
        }
    }

    protected virtual void AddBetweenItemsSpacing()
    {
        _scroll.AddChild(new VBorderSpacingControl(7));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(11));
    }

    private void ClearItems()
    {
        // The warning and the scroll are cleaned explicitly before CleanChilds clears the
        // remaining children.
        if (_warning != null)
        {
            _warning.Clean();
        }
        _warning = null;
        if (_scroll != null)
        {
            _scroll.SavePosition("materials");
            _scroll.Clean();
            _scroll = null;
        }
        CleanChilds();
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
    {
        // Children that are not material rows, such as spacers, are ignored.
        StorehouseMaterialItem item = control as StorehouseMaterialItem;
        if (item == null)
        {
            return;
        }
        item.SetContentVisible(visible);
    }

    private void CraftChangedHandler(UpdateTypes type, string v)
    {
        CraftUpdated();
    }
}
