/*
 * A fixed-size slot of 152 by 246 that keeps a fragment and count, and builds its FragmentElement
 * only when Create is called. The tile's clicks are forwarded through OnClickEvent. Remove
 * unsubscribes, detaches and cleans the tile so that Create can build a fresh one.
 */
using Data;
using UnityEngine;

public class FragmentElementContent : DynamicControl
{
    public delegate void OnClick(DictionaryInfo.RuneFragment fragment, int count);

    public DictionaryInfo.RuneFragment Fragment;

    private int _count;

    private FragmentElement _item;

    public FragmentElementContent.OnClick OnClickEvent;

    public override Point PreferableSize
    {
        get { return new Point(152, 246); }
    }

    public FragmentElementContent(DictionaryInfo.RuneFragment fragment, int count, string prefab = null) : base(prefab)
    {
        Fragment = fragment;
        _count = count;
    }

    /// <summary>
    /// The count is kept even while no tile exists, so a later Create uses the latest value.
    /// </summary>
    public void SetCount(int count)
    {
        _count = count;
        if (_item != null) _item.SetCount(count);
    }

    public void UpdateTile(DictionaryInfo.RuneFragment stone, int count)
    {
        Fragment = stone;
        _count = count;
        if (_item != null) _item.UpdateTile(stone, count);
    }

    public void Create()
    {
        // At most one tile is created per slot until Remove clears it.
        if (_item != null) return;
        _item = IoCSetup.Resolve<FragmentElement>(Fragment, _count);
        _item.OnClickEvent += OnClickHandler;
        AddChild(_item);
    }

    public void Highlight(bool highlight)
    {
        if (_item != null) _item.Selected = highlight;
    }

    /// <summary>
    /// Forwards the tile's click unchanged to this slot's OnClickEvent.
    /// </summary>
    private void OnClickHandler(DictionaryInfo.RuneFragment fragment, int count)
    {
        OnClickEvent(fragment, count);
    }

    public void Remove()
    {
        if (_item == null) return;
        _item.OnClickEvent -= OnClickHandler;
        RemoveChild(_item);
        _item.Clean();
        _item = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UIWidget.pivot = UIWidget.Pivot.Center;
    }
}
