/*
 * Shows one mail group as a scrolling list of rows, pages messages in from the server and drives a
 * header block that checks, marks read and deletes the checked rows. Creation builds the scroll
 * and header, subscribes to the mail manager's counter and requests the first page. Data then
 * comes in through AddItems (older mail appended), UpdateItems (new or changed mail put on top) or
 * SortAndAddItems (full rebuild). _currentStartIndex counts messages requested from the newest
 * end, and ItemsCount counts rows added; MailCount against ItemsCount decides whether a load-more
 * row is shown. While updates are locked, counter changes are tallied and requested on unlock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using EZData;
using UnityEngine;

public class MailList : DynamicControl
{
    #region Properties
    /// <summary>
    /// Number of messages already requested, counted from the newest end of the group; it is
    /// mirrored into Data under "currentStartIndex" each time it changes.
    /// </summary>
    protected int _currentStartIndex;
    protected Scroll _scroll;
    protected MailLoadMore _loadMore;
    protected DynamicControl _noMail;
    protected MailControlBlock _mailControl;
    /// <summary>
    /// Rows added through AddItems and not yet removed by RemoveHandler; compared with MailCount to
    /// decide whether a load-more row is needed.
    /// </summary>
    private int _itemsCount;
    private IMailListHelper _helper;
    /// <summary>
    /// Set by LockUpdate() and cleared by UnlockUpdate(); while set, SortAndAddItems does nothing
    /// and counter changes are only tallied.
    /// </summary>
    private bool _lockUpdate;
    /// <summary>
    /// Messages reported by the counter while locked, requested all at once by UnlockUpdate();
    /// reset to 0 only when a lock starts.
    /// </summary>
    private int _lockCounter;

    private int ItemsCount
    {
        get { return this._itemsCount; }
        // Every change also recomputes the header's all-checked box, so the box stays in step as
        // rows are added or removed.
        set
        {
            this._itemsCount = value;
            this.UpdateAllCheckedCheckBox();
        }
    }

    /// <summary>
    /// Base values: group MailGroup.Null and a count of 0. With 0, CheckNoMore shows the empty
    /// block and RequestMore sends no request.
    /// </summary>
    protected virtual MailGroup MailGroup { get { return MailGroup.Null; } }
    protected virtual int MailCount { get { return 0; } }
    public event ParameterHandler<MailData> MailSelected;
    public event ParameterHandler<bool> MailControlVisibilityChanged;

    #endregion

    public MailList() : base(null)
    {
        
    }

    /// <summary>
    /// The base version returns null, so AddItems skips every entry unless a row type is supplied
    /// here.
    /// </summary>
    protected virtual MailListItem CreateItem(MailData data)
    {
        return null;
    }

    /// <summary>
    /// Walks the scroll in display order, skipping children that are not rows, and returns the row
    /// just before the one with the same key. Returns null when the match is the first row or no
    /// row has that key.
    /// </summary>
    public MailData GetPrev(MailData current)
    {
        MailData prev = null;
        for (int i = 0; i < this._scroll.ChildCount; i++)
        {
            MailListItem item = this._scroll.GetChild(i) as MailListItem;
            if (item == null)
            {
                continue;
            }
            if (item.Mail.Key == current.Key)
            {
                return prev;
            }
            prev = item.Mail;
        }
        return null;
    }

    /// <summary>
    /// The flag is raised on the matching row, and the next row seen after it is returned. Returns
    /// null when the match is the last row or absent.
    /// </summary>
    public MailData GetNext(MailData current)
    {
        bool next = false;
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            MailListItem item = _scroll.GetChild(i) as MailListItem;
            if (item == null) continue;
            if (item.Mail.Key != current.Key)
            {
                if (next)
                {
                    return item.Mail;
                }
            }
            else
            {
                next = true;
            }
        }
        return null;
    }

    /// <summary>
    /// Cleans only the first row whose key matches. Its key, or an empty list when none matched, is
    /// passed to the server removal.
    /// </summary>
    public void RemoveByKey(string key)
    {
        List<string> list = new List<string>();
        for (int i = 0, count = this._scroll.ChildCount; i < count; i++)
        {
            MailListItem item = this._scroll.GetChild(i) as MailListItem;
            if (item == null)
            {
                continue;
            }
            if (item.Mail.Key != key)
            {
                continue;
            }
            list.Add(item.Mail.Key);
            item.Clean();
            break;
        }
        CoreBase.Server.Mail.RemoveKeys(this.MailGroup, list);
        this.UpdateCheckedCount();
        this._mailControl.UpdateState();
        // The header stays visible only while the scroll has any child. That count includes
        // non-row children such as the load-more row.
        this._mailControl.Visible = this._scroll.ChildCount > 0;
        this.HandleMailControlVisiblityChange();
    }

    /// <summary>
    /// Marks read on the server, in this list's group, only if the item was unread.
    /// </summary>
    public void UpdateItem(MailData data)
    {
        for (int i = 0, count = this._scroll.ChildCount; i < count; i++)
        {
            MailListItem item = this._scroll.GetChild(i) as MailListItem;
            if (item == null)
            {
                continue;
            }
            if (item.Mail.Key != data.Key)
            {
                continue;
            }
            if (item.Mail.Unread)
            {
                item.Mail.Unread = false;
                CoreBase.Server.Mail.MarkRead(this.MailGroup, item.Mail.Key);
            }
            // The row's own unread flag is cleared even when the mail was already read. This keeps
            // the row display in step with the data.
            item.Unread = false;
            break;
        }
    }

    public override void Clean()
    {
        // Unsubscribes from the shared mail manager before base cleanup, so counter changes stop
        // reaching this list once it is gone.
        CoreBase.Game.MailManager.CounterChanged -= this.MailCounterChangedHandler;
        this.MailControlVisibilityChanged = null;
        base.Clean();
    }

    /// <summary>
    /// The order matters. The helper is resolved before the borders it adds. The header exists
    /// before ItemsCount is set, so the all-checked update has a control to write to. The counter
    /// subscription is made before the first RequestMore, so no count change is missed.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        this._helper = IoCSetup.Resolve<IMailListHelper>();
        this.IsFlexibleHeight = this.IsFlexibleWidth = true;
        this._helper.AddTopBorder(this);
        this._scroll = this.AddChild<Scroll>();
        // With invisible items disabled, the scroll reports visibility changes, which
        // ItemVisibleChangedHandler uses to switch row content on and off.
        this._scroll.DisableInvisibleItems = true;
        this._scroll.ItemVisibleChanged += this.ItemVisibleChangedHandler;
        this._helper.AddScrollBorder(this);
        this._mailControl = this.AddChild<MailControlBlock>();
        this._mailControl.Type = MailControlType.Header;
        this._mailControl.MarkRead += this.MarkReadHandler;
        this._mailControl.Remove += this.RemoveHandler;
        this._mailControl.Uncheck += this.UncheckHandler;
        this._mailControl.CheckAll += this.CheckAllHandler;
        this.HandleMailControlVisiblityChange();
        this.ItemsCount = 0;
        this._scroll.ResetPosition();
        CoreBase.Game.MailManager.CounterChanged += this.MailCounterChangedHandler;
        // First page with no arguments: with MailCount 45 and index 0, this asks for 20 messages
        // starting at 25.
        this.RequestMore();
    }

    /// <summary>
    /// Counts checked rows directly from the scroll, so the header count matches the rows after any
    /// add, remove or toggle.
    /// </summary>
    protected void UpdateCheckedCount()
    {
        int count = 0;
        for (int i = 0, iCount = this._scroll.ChildCount; i < iCount; i++)
        {
            MailListItem item = this._scroll.GetChild(i) as MailListItem;
            if (item == null)
            {
                continue;
            }
            if (item.IsChecked)
            {
                count++;
            }
        }
        this._mailControl.CheckedCount = count;
    }

    /// <summary>
    /// Appends rows for older mail. Entries that are not MailData, belong to another group or yield
    /// no row are skipped. Nothing is done before the control is created.
    /// </summary>
    protected void AddItems(IEnumerable list)
    {
        if (!this.IsCreated)
        {
            return;
        }
        this.LockUpdate(true);
        this.AddTopScrollSpacing();
        foreach (object entry in list)
        {
            MailData data = entry as MailData;
            if (data == null)
            {
                continue;
            }
            if (data.Group != this.MailGroup)
            {
                continue;
            }
            MailListItem item = this.CreateItem(data);
            if (item == null)
            {
                continue;
            }
            item.MailSelected += this.MailSelectedHandler;
            item.MailChecked += this.MailCheckedHandler;
            this._scroll.AddChild(item, this._loadMore);
            this.AddItemsSeparator();
            // Incremented once per added row; the setter refreshes the all-checked box each time.
            this.ItemsCount++;
        }
        // Recomputes whether a load-more row is needed now that ItemsCount has grown. If one is
        // kept, its waiting state, set by RequestMore, is cleared.
        this.UpdateLoadMore();
        if (this._loadMore != null)
        {
            this._loadMore.IsWaiting = false;
        }
        this.LockUpdate(false);
        this._scroll.ResetPosition();
    }

    protected virtual void AddTopScrollSpacing()
    {
    }

    protected virtual void AddItemsSeparator()
    {
    }

    /// <summary>
    /// Handles new or changed mail. The empty-list block is removed first. A row with a matching
    /// key is moved to the top and refreshed in place. Otherwise a new row is inserted at the top.
    /// </summary>
    protected void UpdateItems(IEnumerable list)
    {
        if (this._noMail != null)
        {
            this._noMail.Clean();
        }
        this._noMail = null;
        bool resetPosition = false;
        foreach (object entry in list)
        {
            MailData data = entry as MailData;
            if (data == null)
            {
                continue;
            }
            if (data.Group != this.MailGroup)
            {
                continue;
            }
            bool updated = false;
            for (int i = 0, count = this._scroll.ChildCount; i < count; i++)
            {
                MailListItem item = this._scroll.GetChild(i) as MailListItem;
                if (item == null)
                {
                    continue;
                }
                if (item.Mail.Key != data.Key)
                {
                    continue;
                }
                this._scroll.SetChildPosition(item, 0);
                item.UpdateMail(data);
                updated = true;
                break;
            }
            if (updated)
            {
                continue;
            }
            // The view snaps back to the top only if the scroll was within 90 units of it when a
            // new row arrived. A reader scrolled further down keeps their place.
            resetPosition |= this._scroll.AbsoluteYOffset < 90;
            // A new message at the top shifts the paging window by one, so the next older page
            // does not repeat a message already shown.
            this._currentStartIndex++;
            this.Data.Set("currentStartIndex", this._currentStartIndex);
            MailListItem newItem = this.CreateItem(data);
            newItem.MailSelected += this.MailSelectedHandler;
            newItem.MailChecked += this.MailCheckedHandler;
            this._scroll.AddChild(newItem, 0);
            this.AddItemsSeparator();
        }
        this.UpdateLoadMore();
        this.Update();
        if (resetPosition)
        {
            this._scroll.ResetPosition();
        }
    }

    /// <summary>
    /// Builds the merged list for a rebuild. It works on a copy, so the caller's list is not
    /// changed. Other groups are dropped. Existing rows are then added only if their key is not in
    /// the incoming list, so incoming data wins on duplicates.
    /// </summary>
    private List<T> GetAddItems<T>(List<T> list) where T : MailData
    {
        list = new List<T>(list);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].Group == this.MailGroup)
            {
                continue;
            }
            list.RemoveAt(i);
        }
        if (list.Count == 0)
        {
            return list;
        }
        for (int i = 0; i < this._scroll.ChildCount; i++)
        {
            MailListItem item = this._scroll.GetChild(i) as MailListItem;
            if (item == null)
            {
                continue;
            }
            bool skipItem = false;
            for (int j = list.Count - 1; j >= 0; j--)
            {
                if (list[j].Key != item.Mail.Key)
                {
                    continue;
                }
                skipItem = true;
                break;
            }
            if (skipItem)
            {
                continue;
            }
            list.Add(item.Mail as T);
        }
        // Newest first. Equal dates fall back to key order, descending: keys "a" and "b" with the
        // same date give "b" first.
        list.Sort((x, y) =>
        {
            int result = y.Date.CompareTo(x.Date);
            return result == 0 ? y.Key.CompareTo(x.Key) : result;
        });
        return list;
    }

    /// <summary>
    /// Rebuilds the whole list from the merged, sorted data. The scroll position is saved first and
    /// restored at the end, so the reader stays where they were. The call is ignored while updates
    /// are locked and when nothing of this group remains.
    /// </summary>
    protected void SortAndAddItems<T>(List<T> list) where T : MailData
    {
        if (this._lockUpdate)
        {
            return;
        }
        list = this.GetAddItems(list);
        if (list.Count == 0)
        {
            return;
        }
        int position = this._scroll.ScrollAbsolutePosition;
        this.LockUpdate(true);
        if (this._loadMore != null)
        {
            this._loadMore.Clean();
            this._loadMore = null;
        }
        if (this._noMail != null)
        {
            this._noMail.Clean();
            this._noMail = null;
        }
        // Load-more and empty blocks are cleaned and their fields cleared before the children go.
        // This way AddItems and UpdateLoadMore create fresh ones instead of holding cleaned
        // controls.
        this._scroll.CleanChilds();
        this.ItemsCount = 0;
        this.UpdateCheckedCount();
        this._mailControl.UpdateState();
        this.HandleMailControlVisiblityChange();
        this.AddItems(list);
        this.UpdateLoadMore();
        this.CheckNoMore();
        this.LockUpdate(false);
        this._scroll.ScrollToPosition(position);
    }

    /// <summary>
    /// With messagesCount 0, the next older page is requested and the window advances. With a
    /// positive count, exactly that range is requested from start and the window is left alone.
    /// Nothing is sent when the group is empty.
    /// </summary>
    protected void RequestMore(int start = -1, int messagesCount = 0)
    {
        if (this.CheckNoMore())
        {
            return;
        }
        // Page size is at most 20 and at least 1. Example with MailCount 45: index 20 gives 20
        // messages from 5, and index 40 gives min(20, 5) = 5 messages from 0.
        int tmpCount = messagesCount > 0 ? messagesCount : Mathf.Min(20, Math.Max(this.MailCount - this._currentStartIndex, 1));
        CoreBase.Server.Mail.RequestDialogs(this.MailGroup, messagesCount > 0 ? start : this.MailCount - this._currentStartIndex - tmpCount, tmpCount);
        if (messagesCount == 0)
        {
            this._currentStartIndex += tmpCount;
            this.Data.Set("currentStartIndex", this._currentStartIndex);
        }
        // An explicit range forces the load-more row away. In that case _loadMore is null, and no
        // waiting state is set below.
        this.UpdateLoadMore(messagesCount != 0);
        if (this._loadMore != null)
        {
            this._loadMore.IsWaiting = true;
        }
    }

    /// <summary>
    /// A load-more row exists only while the group has more mail than rows and no force is given;
    /// it is created once and cleaned otherwise. The layout update runs only when the row was added
    /// or removed.
    /// </summary>
    protected void UpdateLoadMore(bool forceUpdate = false)
    {
        if (this.MailCount > this.ItemsCount && !forceUpdate)
        {
            if (this._loadMore != null)
            {
                return;
            }
            this._loadMore = this._scroll.AddChild<MailLoadMore>();
            this._loadMore.Clicked += this.LoadMoreHandler;
        }
        else
        {
            if (this._loadMore == null)
            {
                return;
            }
            this._loadMore.Clean();
            this._loadMore = null;
        }
        this.Update();
    }

    /// <summary>
    /// Returns true and shows the empty-group message in place of the scroll when MailCount is 0.
    /// Otherwise it removes that message and makes the scroll visible again, refreshing it only if
    /// it had been hidden.
    /// </summary>
    protected bool CheckNoMore()
    {
        if (this.MailCount == 0)
        {
            if (this._noMail == null)
            {
                // The message block is created once and added with the header control as the
                // second argument.
                this._noMail = this.AddChild(new NoBlock(Language.Mail_Dialog.NoLetters), this._mailControl);
            }
            this._noMail.IsFlexibleHeight = true;
            this._scroll.Visible = false;
            this.Update();
            return true;
        }
        if (this._noMail != null)
        {
            this._noMail.Clean();
            this._noMail = null;
        }
        if (!this._scroll.Visible)
        {
            this._scroll.Visible = true;
            this._scroll.UpdatePosition();
            this._scroll.Update();
        }
        return false;
    }

    /// <summary>
    /// Sets every row to the same state. The header count becomes the row count or 0, and the
    /// mark-read button depends on whether any checked row is still unread.
    /// </summary>
    protected void CheckAll(bool check)
    {
        int count = 0;
        for (int i = 0, iCount = this._scroll.ChildCount; i < iCount; i++)
        {
            MailListItem item = this._scroll.GetChild(i) as MailListItem;
            if (item == null)
            {
                continue;
            }
            count++;
            item.IsChecked = check;
        }
        this._mailControl.CheckedCount = check ? count : 0;
        this._mailControl.MarkReadEnabled = this.IsAnyItemUnreadAndChecked();
        this._mailControl.UpdateState();
        this.HandleMailControlVisiblityChange();
    }

    /// <summary>
    /// Reacts to counter changes for this group only. A change where only the unread count drops,
    /// with the total unchanged, is ignored: mail was read, not added or removed. A missing old
    /// value counts as 0.
    /// </summary>
    protected void MailCounterChangedHandler(MailCounterData data, MailCounterData oldData)
    {
        if (data.Group != this.MailGroup)
        {
            return;
        }
        if (oldData != null && oldData.Unread > data.Unread && oldData.Count == data.Count)
        {
            return;
        }
        int count = oldData == null ? 0 : oldData.Count;
        // Outside the trash, a locked list only tallies. An unchanged total adds 1, a growth adds
        // the difference, and a shrink is ignored. Example: 10 to 13 adds 3.
        if (this._lockUpdate && this.MailGroup != MailGroup.LetterTrash)
        {
            if (count > data.Count)
            {
                return;
            }
            if (count == data.Count)
            {
                this._lockCounter++;
            }
            else
            {
                this._lockCounter += data.Count - count;
            }
            return;
        }
        if (count > data.Count)
        {
            List<MailListItem> list = this._scroll.GetChilds<MailListItem>();
            // After a removal, the list is refilled up to 20 rows when the server still holds
            // more. With 15 rows and a new count of 30, this asks for 5 messages from 10.
            if (list.Count < 20 && data.Count > list.Count)
            {
                this.RequestMore(data.Count - 20, 20 - list.Count);
                this._currentStartIndex += 20 - list.Count;
                this.Data.Set("currentStartIndex", this._currentStartIndex);
            }
        }
        else if (count == data.Count)
        {
            // Same total but more unread: the last message in the group, at index Count - 1, is
            // requested.
            this.RequestMore(data.Count - 1, 1);
        }
        else
        {
            // The total grew: only the new range is requested. Going from 10 to 13 requests 3
            // messages from 10.
            this.RequestMore(count, data.Count - count);
        }
    }

    protected void LoadMoreHandler()
    {
        this.RequestMore();
    }

    /// <summary>
    /// Unchecks every checked row and clears unread locally on the checked rows that were unread.
    /// Their keys are then sent to the server in one call, after the header has been updated.
    /// </summary>
    protected void MarkReadHandler()
    {
        List<string> list = new List<string>();
        for (int i = 0, count = this._scroll.ChildCount; i < count; i++)
        {
            MailListItem item = this._scroll.GetChild(i) as MailListItem;
            if (item == null)
            {
                continue;
            }
            if (!item.IsChecked)
            {
                continue;
            }
            item.IsChecked = false;
            if (!item.Mail.Unread)
            {
                continue;
            }
            list.Add(item.Mail.Key);
            item.Unread = item.Mail.Unread = false;
        }
        this._mailControl.MarkReadEnabled = this.IsAnyItemUnreadAndChecked();
        this.UpdateCheckedCount();
        this._mailControl.UpdateState();
        this.HandleMailControlVisiblityChange();
        CoreBase.Server.Mail.MarkRead(this.MailGroup, list);
    }

    protected void RemoveHandler()
    {
        List<string> list = new List<string>();
        for (int i = 0, count = this._scroll.ChildCount; i < count; i++)
        {
            MailListItem item = this._scroll.GetChild(i) as MailListItem;
            if (item == null)
            {
                continue;
            }
            if (!item.IsChecked)
            {
                continue;
            }
            list.Add(item.Mail.Key);
            item.Clean();
            this._currentStartIndex--;
            this.ItemsCount--;
            // If Clean takes the row out of the scroll, the next child moves into this index.
            // Stepping i back looks at that index again.
            i--;
        }
        this.Data.Set("currentStartIndex", this._currentStartIndex);
        CoreBase.Server.Mail.RemoveKeys(this.MailGroup, list);
        this.UpdateCheckedCount();
        this.UpdateAllCheckedCheckBox();
        this._mailControl.UpdateState();
        // With no rows left, the header is hidden; otherwise its visibility is left as it was.
        if (this.ItemsCount < 1)
        {
            this._mailControl.Visible = false;
        }
        this.HandleMailControlVisiblityChange();
    }

    /// <summary>
    /// Clears all checks and then hides the header, firing the visibility event with the new state.
    /// </summary>
    protected void UncheckHandler()
    {
        this.CheckAll(false);
        this._mailControl.Visible = false;
        this.HandleMailControlVisiblityChange();
    }

    /// <summary>
    /// Flips the header's all-checked flag and applies the new value to every row.
    /// </summary>
    protected void CheckAllHandler()
    {
        this._mailControl.IsAllChecked = !this._mailControl.IsAllChecked;
        this.CheckAll(this._mailControl.IsAllChecked);
    }

    protected void FireMailSelected(MailData mail)
    {
        if (this.MailSelected != null)
        {
            this.MailSelected(mail);
        }
    }

    /// <summary>
    /// Listeners are told first, then the mail and row are marked read locally; no server call is
    /// made here. If the row was checked, the mark-read button is recomputed, since this row no
    /// longer counts as unread.
    /// </summary>
    private void MailSelectedHandler(MailListItem item)
    {
        this.FireMailSelected(item.Mail);
        item.Mail.Unread = false;
        item.Unread = false;
        if (item.IsChecked)
        {
            this._mailControl.MarkReadEnabled = this.IsAnyItemUnreadAndChecked();
            this._mailControl.UpdateState();
        }
	}

	private void MailCheckedHandler(MailListItem item)
    {
        this.UpdateCheckedCount();
        this._mailControl.MarkReadEnabled = this.IsAnyItemUnreadAndChecked();
        this.UpdateAllCheckedCheckBox();
        this._mailControl.UpdateState();
        this.HandleMailControlVisiblityChange();
    }

    private void UpdateAllCheckedCheckBox()
    {
        if (this._mailControl != null)
        {
            // True only when at least one row is checked and every row counted in ItemsCount is
            // checked, so an empty list never shows the box as set. The null check covers calls
            // made before the header exists.
            this._mailControl.IsAllChecked = this._mailControl.CheckedCount != 0 && this._mailControl.CheckedCount == this.ItemsCount;
        }
    }

    /// <summary>
    /// Uses each row's displayed unread flag, which MailSelectedHandler and MarkReadHandler clear.
    /// </summary>
    private bool IsAnyItemUnreadAndChecked()
    {
        List<MailListItem> childs = this._scroll.GetChilds<MailListItem>();
        for (int i = childs.Count - 1; i >= 0; i--)
        {
            MailListItem child = childs[i];
            if (child.IsChecked && child.Unread)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Children that are not rows are ignored; for rows, the content object follows the visibility
    /// the scroll reports.
    /// </summary>
    private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
    {
        MailListItem item = control as MailListItem;
        if (item == null)
        {
            return;
        }
        item.SetContentVisible(visible);
    }

    /// <summary>
    /// Listeners receive true when the header is hidden and false when it is shown.
    /// </summary>
    private void HandleMailControlVisiblityChange()
    {
        if (this.MailControlVisibilityChanged != null)
        {
            this.MailControlVisibilityChanged(!this._mailControl.Visible);
        }
    }

    /// <summary>
    /// Repeated calls keep the first lock. The tally is reset only when a lock begins.
    /// </summary>
    public void LockUpdate()
    {
        if (this._lockUpdate)
        {
            return;
        }
        this._lockUpdate = true;
        this._lockCounter = 0;
    }

    public void UnlockUpdate()
    {
        if (!this._lockUpdate)
        {
            return;
        }
        this._lockUpdate = false;
        // The trash never tallies, so unlocking it requests nothing.
        if (this.MailGroup == MailGroup.LetterTrash)
        {
            return;
        }
        // Tallied messages are taken as the newest ones: with MailCount 50 and 3 tallied, messages
        // 47 to 49 are requested.
        if (this._lockCounter > 0)
        {
            this.RequestMore(this.MailCount - this._lockCounter, this._lockCounter);
        }
        else
        {
            // With nothing tallied, the list is topped up to 20 rows from the newest end. The
            // window advances by the same amount.
            List<MailListItem> list = this._scroll.GetChilds<MailListItem>();
            if (list.Count < 20 && this.MailCount > list.Count)
            {
                int count = 20 - list.Count;
                this.RequestMore(this.MailCount - 20, count);
                this._currentStartIndex += count;
                this.Data.Set("currentStartIndex", this._currentStartIndex);
            }
        }
    }
}
