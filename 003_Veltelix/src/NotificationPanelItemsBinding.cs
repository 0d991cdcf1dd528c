/*
 * Connects a NotificationPanel on the same object to a data-bound collection. Bind finds the
 * collection at Path, gives it to the panel as Items and forwards each insert to
 * TryToShowNotification; Unbind unsubscribes. Awake must find the panel, since every later step
 * uses it.
 */
using System;
using EZData;
using JetBrains.Annotations;
using UnityEngine;

[Serializable]
[AddComponentMenu("NGUI/NData/ItemsSource Binding")]
public class NotificationPanelItemsBinding : NguiBinding
{
    private NotificationPanel _notificationPanel;
    protected Collection _collection;
    protected bool _isCollectionSelecting;

    public override void Awake()
    {
        base.Awake();
        _notificationPanel = GetComponent<NotificationPanel>();
        if(_notificationPanel == null)
        {
            throw new MissingComponentException(string.Format("ProgressPanel component is missing in {0}", name));
        }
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
        _collection.OnItemInsert += OnItemInsert;
        // The "as" cast gives the panel null when the collection is not a NotificatonItem
        // collection.
        _notificationPanel.Items = _collection as Collection<NotificatonItem>;
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_collection != null)
        {
            // The panel keeps its Items reference after unbinding; only insert events stop.
            _collection.OnItemInsert -= OnItemInsert;
            _collection = null;
        }
    }

    private void OnItemInsert(int position, [NotNull] Context inserteditem)
    {
        _notificationPanel.TryToShowNotification(inserteditem as NotificatonItem);
    }
}
