/*
 * Binds an EZData collection to a fixed set of slot transforms. Each item is instantiated from the
 * NguiListItemTemplate and placed in the slot that matches its index, or under this object once
 * the index runs past the last slot. _items maps each collection position to that item's context,
 * object and original widget depths, and every insert and remove rekeys it so keys keep matching
 * positions. Bind builds all current items and subscribes to insert, remove, clear and reorder
 * events, and Unbind unsubscribes and destroys every item. After each structural change,
 * ReorderChilds reparents, renames and re-depths all items.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;

[AddComponentMenu("NGUI/NData/ItemsSlotBased Binding")]
[System.Serializable]
public class NguiItemsSlotBasedBinding : NguiBinding
{
    public Transform[] Slots;

    protected Collection _collection;
    protected Dictionary<int, ItemInfo> _items;
    protected NguiListItemTemplate _itemTemplate;

    /// <summary>
    /// Stores each widget's depth as instantiated, so re-depthing always adds to the template
    /// depths instead of piling offsets on earlier ones.
    /// </summary>
    protected class ItemInfo
    {
        public Context Context;
        public UIWidget[] Widgets;
        public GameObject GameObject;
        public Dictionary<UIWidget, int> Depths;

        public ItemInfo(Context context, GameObject gameObject)
        {
            Context = context;
            GameObject = gameObject;

            // The true argument includes inactive children, so hidden widgets are re-depthed too.
            Widgets = GameObject.GetComponentsInChildren<UIWidget>(true);
            Depths = new Dictionary<UIWidget, int>();
            foreach (UIWidget widget in Widgets)
            {
                Depths[widget] = widget.depth;
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        // CreateItem uses this template without a null check, so this object needs a
        // NguiListItemTemplate component.
        _itemTemplate = GetComponent<NguiListItemTemplate>();
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_collection == null)
        {
            return;
        }

        _collection.OnItemInsert -= ItemInsertHandler;
        _collection.OnItemRemove -= ItemRemoveHandler;
        _collection.OnItemsClear -= ItemsClearHandler;
        _collection.OnItemsReorder -= ItemsReorderChangeHandler;
        _collection = null;

        // Items are destroyed before the dictionary is dropped, and later handlers then return
        // early on the null _items.
        ItemsClearHandler();
        _items = null;
    }

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        if (context == null)
        {
            return;
        }

        _collection = context.FindCollection(Path, this);
        if (_collection == null)
        {
            return;
        }

        _items = new Dictionary<int, ItemInfo>();
        _collection.OnItemInsert += ItemInsertHandler;
        _collection.OnItemRemove += ItemRemoveHandler;
        _collection.OnItemsClear += ItemsClearHandler;
        _collection.OnItemsReorder += ItemsReorderChangeHandler;

        // Items are created in index order. No existing key is at or above each new position, so
        // keys end up equal to the indices.
        for (int i = 0; i < _collection.ItemsCount; i++)
        {
            CreateItem(i, _collection.GetBaseItem(i));
        }

        ReorderChilds();
    }

    protected GameObject CreateItem(int position, Context item)
    {
        var itemGameObject = _itemTemplate.Instantiate(item, position, gameObject.transform);
        itemGameObject.transform.parent = gameObject.transform;

        var itemInfo = new ItemInfo(item, itemGameObject);
        // Existing keys are shifted before the new item is stored. For example, inserting at 1
        // into keys {0,1,2} moves 1 to 2 and 2 to 3, and the new item then takes key 1.
        ShiftItems(position, 1);
        _items[position] = itemInfo;

        // Drag components in the new item that have no target drag this object instead.
        foreach (var dragObject in itemGameObject.GetComponentsInChildren<UIDragObject>())
        {
            if (dragObject.target == null)
            {
                dragObject.target = gameObject.transform;
            }
        }

        foreach (var dragObject in itemGameObject.GetComponents<UIDragObject>())
        {
            if (dragObject.target == null)
            {
                dragObject.target = gameObject.transform;
            }
        }

        var parentVisibility = NguiUtils.GetComponentInParentsAs<IVisibilityBinding>(gameObject);
        // The new item's visibility bindings are invalidated because the item now sits under this
        // object, and the item then copies the nearest parent binding's visibility, or is visible
        // when there is none.
        var childVisibilities = NguiUtils.GetComponentsInChildrenAs<IVisibilityBinding>(itemGameObject);
        for (int i = 0; i < childVisibilities.Length; i++)
        {
            childVisibilities[i].InvalidateParent();
        }

        var visible = parentVisibility == null || parentVisibility.Visible;
        NguiUtils.SetVisible(itemGameObject, visible);

        var clickEffect = itemGameObject.GetComponent<ClickEffectObject>();
        // Only items whose context is an EnemyCounselorArmorSlotContext get their click effect
        // set, copied from EffectEnabled.
        if (clickEffect != null && item is EnemyCounselorArmorSlotContext)
        {
            clickEffect.Enabled = (item as EnemyCounselorArmorSlotContext).EffectEnabled;
        }

        return itemGameObject;
    }

    protected virtual void ItemInsertHandler(int position, Context item)
    {
        CreateItem(position, item);
        ReorderChilds();
    }

    protected virtual void ItemRemoveHandler(int position)
    {
        if (_items == null)
        {
            return;
        }

        // Throws if no item is at position; items after it are rekeyed down by one.
        var go = _items[position].GameObject;
        _items.Remove(position);
        ShiftItems(position, -1);
        DestroyImmediate(go);

        ReorderChilds();
    }

    protected virtual void ItemsClearHandler()
    {
        if (_items == null)
        {
            return;
        }

        foreach (var go in _items)
        {
            DestroyImmediate(go.Value.GameObject);
        }

        _items.Clear();
    }

    protected virtual void ItemsReorderChangeHandler()
    {
        ReorderChilds();
    }

    private void ShiftItems(int position, int delta)
    {
        // A new dictionary is built because keys cannot be changed in place. For example, after
        // position 1 is removed from {0,1,2,3}, key 2 becomes 1 and key 3 becomes 2.
        var shifted = new Dictionary<int, ItemInfo>();
        foreach (var pair in _items)
        {
            shifted[pair.Key >= position ? pair.Key + delta : pair.Key] = pair.Value;
        }
        _items = shifted;
    }

    private void ReorderChilds()
    {
        if (_items == null)
        {
            return;
        }

        foreach (var pair in _items)
        {
            var position = pair.Key;
            var itemInfo = pair.Value;

            // Names are 1-based, so the item at position 0 is named "1".
            itemInfo.GameObject.name = (position + 1).ToString();

            var transform = itemInfo.GameObject.transform;
            transform.parent = position < Slots.Length ? Slots[position] : gameObject.transform;
            // Resetting scale and position puts each item at the origin of its new parent.
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;

            // Depth starts one above the nearest widget at or above the new parent. For example, a
            // parent at depth 10 and an item widget originally at 2 give a depth of 13.
            var parentWidget = transform.parent.GetComponentInParent<UIWidget>();
            if (parentWidget)
            {
                var depth = parentWidget.depth + 1;
                foreach (var keyValue in itemInfo.Depths)
                {
                    keyValue.Key.depth = keyValue.Value + depth;
                }
            }
        }
    }
}
