/*
 * Shows popup notifications one at a time through a panel bound to Items, keeping pending popups
 * in a queue that holds at most one list, for the current type. A popup of a new type drops the
 * old type's list. AddItem shows the head of the list whenever Items is empty, and each expiry
 * removes that entry and shows the next. Panel visibility follows the widget, the screen state,
 * the loading screen and two tutorial dialogs.
 */
using System.Collections.Generic;

public class NotificationsWidget : WidgetControl
{
    public EZData.Collection<NotificatonItem> Items { get { return _privateItems; } }
    private readonly EZData.Collection<NotificatonItem> _privateItems = new EZData.Collection<NotificatonItem>(false);
    public int CurrentNotificationId { get; private set; }
    public NotificationPanel_v2.NotificationPanel NotificationPanel { get; private set; }
    /// <summary>
    /// Pending popups keyed by notification type id; the list head is the entry shown or shown
    /// next.
    /// </summary>
    private readonly Dictionary<int, List<Server.PopupEventData>> _queue = new Dictionary<int, List<Server.PopupEventData>>();
    private Server.PopupEventData _shownData;
    public override void Init()
    {
        base.Init();
        CoreBase.Game.GameStopped += GameStoppedHandler;
        CoreBase.Game.PopupManager.Popup += PopupHandler;
        Ngui.gui.Common.OnChangeState += ChangeScreenStatePropertyHandler;
        Ngui.gui.LoadScreenPanel.VisibleChanged += ChangeScreenStatePropertyHandler;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisibleChanged += TutorialDialogVisibleChangedHandler;
        var panelData = new PanelData();
        panelData.Set("notifications", Items);
        NotificationPanel = new NotificationPanel_v2.NotificationPanel(panelData);
        Visible = true;
        UpdateVisibility();
    }

    protected override void Showed()
    {
        base.Showed();
        UpdateVisibility();
    }

    protected override void Hided()
    {
        base.Hided();
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        var visibility = Visible && Ngui.gui.Common.ChangeScreenState == 0 && !Ngui.gui.LoadScreenPanel.Visible;
        // A tutorial dialog hides the panel only while the counselor hire or ace activation
        // advisor is running.
        if (Ngui.gui.InputBlockerPanel.TutorialDialogVisible &&
            (TutorialManager.CounselorHireAdvisor.IsStarted || TutorialManager.AceActivationAdvisor.IsStarted))
        {
            visibility = false;
        }
        NotificationPanel.Visible = visibility;
    }

    private void AddItem()
    {
        // Only one notification is displayed at a time; the next one waits until RemoveItem
        // empties Items.
        if (Items.Count > 0)
            return;
        if (!_queue.ContainsKey(CurrentNotificationId))
        {
            if (_queue.Count == 0)
                return;
            // When the current type has no list, switches to the first key the dictionary
            // enumerates.
            CurrentNotificationId = GetPreviousQueue();
        }
		var data = _queue[CurrentNotificationId][0];
        Items.Add(new NotificatonItem { Text = data.NotificationText, IsPresent = data.isPresentsInclude, PresentsList = data.NotificationPresents,  ArmorsList = data.NotificationArmors, Id = data.NotificationTypeID, Sound = data.sound});
        Items.GetItem(0).Expired += RemoveItem;
        // Kept so RemoveItem can find this exact entry after the list has been trimmed or
        // extended.
        _shownData = data;
    }

    private void RemoveItem()
    {
        if (Items.Count > 0)
        {
            Items.GetItem(0).Expired -= RemoveItem;
            var shownId = Items.GetItem(0).Id;
            // If the shown data is no longer queued, for example because a type switch dropped its
            // list, only the displayed item is removed.
            var shownIndex = _queue.ContainsKey(shownId) ? _queue[shownId].IndexOf(_shownData) : -1;
            if (shownIndex >= 0)
                RemoveItemFromQueue(shownId, shownIndex);
            Items.RemoveAt(0);
        }
        AddItem();
    }

    private void AddQueue(Server.PopupEventData data)
    {
        _queue[CurrentNotificationId] = new List<Server.PopupEventData> { data };
    }

    private void RemoveQueue(int notificationTypeId)
    {
        if (!_queue.ContainsKey(notificationTypeId))
            return;
        _queue.Remove(notificationTypeId);
    }

    private void AddItemToQueue(Server.PopupEventData data)
    {
        // A popup of another type discards every pending popup of the current type.
        if (CurrentNotificationId != data.NotificationTypeID)
        {
            RemoveQueue(CurrentNotificationId);
            CurrentNotificationId = data.NotificationTypeID;
        }
        if (_queue.ContainsKey(CurrentNotificationId))
        {
            // Trims a list longer than two down to its head before appending; for example, [A,B,C]
            // plus D becomes [A,D], so the shown entry stays first.
            SplitQueue(CurrentNotificationId);
            _queue[CurrentNotificationId].Add(data);
        }
        else
        {
            AddQueue(data);
        }
        AddItem();
    }

    private void RemoveItemFromQueue(int notificationTypeId, int index = 0)
    {
        if (!_queue.ContainsKey(notificationTypeId))
            return;
        if (_queue[notificationTypeId][index] != null)
        {
            _queue[notificationTypeId].RemoveAt(index);
        }
        if (_queue[notificationTypeId].Count == 0)
        {
            RemoveQueue(notificationTypeId);
        }
    }

    private void SplitQueue(int notificationTypeId, int limit = 2)
    {
        if (!_queue.ContainsKey(notificationTypeId))
            return;
        if (_queue[notificationTypeId].Count <= limit)
            return;
        _queue[notificationTypeId].RemoveRange(1, (_queue[notificationTypeId].Count - 1));
    }

    private int GetPreviousQueue()
    {
        foreach (var key in _queue.Keys)
        {
            return key;
        }
        return 0;
    }

    private void ChangeScreenStatePropertyHandler()
    {
        UpdateVisibility();
    }

    private void TutorialDialogVisibleChangedHandler()
    {
        UpdateVisibility();
    }

    private void PopupHandler(Server.PopupEventData eventData)
    {
        // Popups that arrive before the forced tutorial is finished are dropped, not queued.
        if (!TutorialManager.Instance.ForceTutorialFinished)
            return;
        AddItemToQueue(eventData);
    }

    private void GameStoppedHandler()
    {
        // On a fast stop, the queue and the shown item are kept. Otherwise both are cleared, and
        // the AddItem that RemoveItem calls finds nothing to show.
        if (CoreBase.Game.IsFast)
            return;
        _queue.Clear();
        RemoveItem();
    }
}
