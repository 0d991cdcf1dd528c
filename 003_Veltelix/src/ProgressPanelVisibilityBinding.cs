/*
 * Drives a ProgressPanel on the same GameObject from changes to a bound items collection. An
 * inserted item expands the panel to the first tab. Clearing the collection, or removing an item
 * while _collection reports exactly one item, hides it.
 */
using System;
using EZData;
using UnityEngine;


public class ProgressPanelVisibilityBinding: NguiItemsSourceBinding
{
    private ProgressPanel _progressPanel;

    /// <summary>
    /// Throws MissingComponentException when no ProgressPanel sits on this GameObject.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        _progressPanel = GetComponent<ProgressPanel>();
        if (!_progressPanel)
        {
            throw new MissingComponentException(string.Format("ProgressPanel component is missing in {0}", name));
        }
    }

    protected override void OnItemInsert(Int32 position, Context item)
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }
        _progressPanel.Expand();
    }

    protected override void OnItemRemove(Int32 position)
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }
        if (_collection.ItemsCount == 1)
        {
            _progressPanel.Hide();
        }
    }

    protected override void OnItemsClear()
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }
        _progressPanel.Hide();
    }

    protected override void OnItemsReorderChange()
    {
        return;
    }
}
