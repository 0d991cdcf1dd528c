/*
 * Shows entries of the "notifications" data collection one at a time in an animated widget and
 * publishes the widget's size and offset through bound properties. Show turns one entry into
 * either a text line or rows of icon and text presents. It stages pooled items in a hidden buffer
 * row, wraps them into at most three rows, and then asks NotificationAnimation to play at the
 * measured size. The animation reports its state back to AnimationStateChangedHandler. That
 * handler mirrors the state, expires the entry, and on Done clears the widget and shows whatever
 * entry sits at index 0.
 */
using EZData;
using System.Collections.Generic;
using Data;
using UnityEngine;

namespace NotificationPanel_v2
{
  public class NotificationContent : VerticalLayout
  {
    /// <summary>
    /// Height of the spacers placed above and below the content.
    /// </summary>
    private int _verticalBorderSize = 8;
    /// <summary>
    /// Width of the spacers left and right of the inner content.
    /// </summary>
    private int _horizontalBorderSize = 16;
    /// <summary>
    /// Scratch lists that Show fills to split presents into icon and text kinds, cleared at its
    /// end.
    /// </summary>
    private readonly List<PresentData> _iconedPresents = new List<PresentData>(10);
    private readonly List<PresentData> _textedPresents = new List<PresentData>(10);
    public int PreferableWidth;
    private NotificationItemPool _itemPool;
    /// <summary>
    /// Mirror of the animation state; its default, Done, means idle and ready to show.
    /// </summary>
    private NotificationContent.State _state;
    private Point _preferableSize;
    private NotificationAnimation _animaton;
    private DynamicControl _innerContentRoot;
    /// <summary>
    /// Hidden staging row: Show adds items here so FlushItemsFromBufferRow can measure and wrap
    /// them, and any leftovers go back to the pool.
    /// </summary>
    private NotificationItemsRow _bufferItemsRow;
    /// <summary>
    /// Set while the owning panel is hidden; blocks notifications from starting.
    /// </summary>
    private bool _preventShowing;
    /// <summary>
    /// True while a dialog, the new hero level window or a tutorial dialog is open; FrameUpdate
    /// then shifts the widget.
    /// </summary>
    private bool _isDialogVisible;
    private NotificatonItem _notification;
    private EZData.Collection _notifications;
    private readonly Property<GameObject> _privateContentRootProperty = new Property<GameObject>();
    private readonly Property<int> _privateContentWidthProperty = new Property<int>();
    private readonly Property<int> _privateContentHeightProperty = new Property<int>();
    private readonly Property<bool> _privateContentVisibleProperty = new Property<bool>();
    private readonly Property<Vector3> _privateWidgetOffsetProperty = new Property<Vector3>();

    public NotificationContent()
      : base(VerticalAnchor.Top, "NotificationsWidget/NotificationContent")
    {
      this.PreferableWidth = 488;
      // Height starts at 1 until UpdateControls measures real content.
      this._preferableSize = new Point(this.PreferableWidth, 1, 0);
    }

    public override Point PreferableSize
    {
      get
      {
        return this._preferableSize;
      }
    }

    public override Transform ContentTransform
    {
      get
      {
        return this.ContentRoot.transform;
      }
    }

    public Property<GameObject> ContentRootProperty
    {
      get
      {
        return this._privateContentRootProperty;
      }
    }

    public GameObject ContentRoot
    {
      get
      {
        return this.ContentRootProperty.GetValue();
      }
      set
      {
        this.ContentRootProperty.SetValue(value);
      }
    }

    public Property<int> ContentWidthProperty
    {
      get
      {
        return this._privateContentWidthProperty;
      }
    }

    public int ContentWidth
    {
      get
      {
        return this.ContentWidthProperty.GetValue();
      }
      set
      {
        this.ContentWidthProperty.SetValue(value);
      }
    }

    public Property<int> ContentHeightProperty
    {
      get
      {
        return this._privateContentHeightProperty;
      }
    }

    public int ContentHeight
    {
      get
      {
        return this.ContentHeightProperty.GetValue();
      }
      set
      {
        this.ContentHeightProperty.SetValue(value);
      }
    }

    public Property<bool> ContentVisibleProperty
    {
      get
      {
        return this._privateContentVisibleProperty;
      }
    }

    public bool ContentVisible
    {
      get
      {
        return this.ContentVisibleProperty.GetValue();
      }
      set
      {
        this.ContentVisibleProperty.SetValue(value);
      }
    }

    public Property<Vector3> WidgetOffsetProperty
    {
      get
      {
        return this._privateWidgetOffsetProperty;
      }
    }

    public Vector3 WidgetOffset
    {
      get
      {
        return this.WidgetOffsetProperty.GetValue();
      }
      set
      {
        this.WidgetOffsetProperty.SetValue(value);
      }
    }

    public void Clicked()
    {
      // A click only starts hiding while the widget is fully shown; during hiding or when idle it
      // is ignored.
      if (this._state != NotificationContent.State.Showing)
        return;
      this._animaton.PlayHide();
    }

    public void PreventShowing(bool prevent)
    {
      if (this._preventShowing == prevent)
        return;
      this._preventShowing = prevent;
      if (this._preventShowing)
      {
        // ForceStop may already report Done through AnimationStateChangedHandler; the explicit
        // state and Hide leave the widget idle and empty even when ForceStop does nothing because
        // the game is stopped.
        this._animaton.ForceStop();
        this._state = NotificationContent.State.Done;
        this.Hide();
      }
      else
      {
        // Lifting the block resumes with the entry at index 0, if any.
        if (this._notifications.ItemsCount <= 0)
          return;
        this.Show(this._notifications.GetBaseItem(0) as NotificatonItem);
      }
    }

    private void SetContentVisible(bool visible)
    {
      this.ContentVisible = visible;
    }

    protected override void CreateControls()
    {
      base.CreateControls();
      this._itemPool = new NotificationItemPool(10);
      this._bufferItemsRow = this.AddChild<NotificationItemsRow>(new NotificationItemsRow(this._itemPool));
      this._bufferItemsRow.Visible = false;
      // Warms the pool. Twenty items are created through the empty pool and parked in the buffer
      // row, then PoolChildren drops them back. All are kept, since ten per type is within the
      // capacity of 10.
      for (int index = 0; index < 10; ++index)
      {
        this._bufferItemsRow.AddChild<NotificationIconPresent>(this._itemPool.Get<NotificationIconPresent>());
        this._bufferItemsRow.AddChild<NotificationOnlyTextPresent>(this._itemPool.Get<NotificationOnlyTextPresent>());
      }
      this._bufferItemsRow.PoolChildren();
      this._notifications = this.Data.Get<EZData.Collection>("notifications");
      this._notifications.OnItemInsert += new ItemInsertDelegate(this.OnNotificationItemInsertHandler);
      HorizontalCenterLayout horizontalCenterLayout = this.AddChild<HorizontalCenterLayout>(new HorizontalCenterLayout(HorizontalAnchor.Center, "LayoutControl"));
      horizontalCenterLayout.AddChild<SpacingControl>(new SpacingControl(this._horizontalBorderSize, 1));
      // The flexible inner layout sits between two spacers of width 16; Show fills it and
      // UpdateControls measures it.
      this._innerContentRoot = horizontalCenterLayout.AddChild<VerticalLayout>(new VerticalLayout(VerticalAnchor.Center, "LayoutControl")
      {
        IsFlexibleWidth = true,
        IsFlexibleHeight = true
      });
      horizontalCenterLayout.AddChild<SpacingControl>(new SpacingControl(this._horizontalBorderSize, 1));
      this._animaton = this.Instance.GetComponent<NotificationAnimation>();
      // Initialize runs here, so the callback is set before any Show can reach PlayShow.
      this._animaton.Initialize(this.ContentRoot, new ParameterHandler<NotificationContent.State>(this.AnimationStateChangedHandler));
      PanelManager.Instance.PanelOpened += new ParameterHandler<DynamicControl>(this.OnPanelChangedHandler);
      PanelManager.Instance.PanelClosed += new ParameterHandler<DynamicControl>(this.OnPanelChangedHandler);
      Ngui.gui.BottomPanel.VisibleChanged += new EmptyHandler(this.NewHeroLevelOnVisibleChangedHandler);
      Ngui.gui.NewHeroLevel.VisibleChanged += new EmptyHandler(this.NewHeroLevelOnVisibleChangedHandler);
      Ngui.gui.InputBlockerPanel.TutorialDialogVisibleChanged += new EmptyHandler(this.TutorialDialogVisibleChangedHandler);
      // Starts hidden; the widget becomes visible only when the animation reports Showing.
      this.SetContentVisible(false);
    }

    public override void Clean()
    {
      base.Clean();
      this._itemPool.Clean();
      this._itemPool = null;
      // Each removal builds a new delegate, which still matches the one added in CreateControls
      // because delegates compare by target and method.
      this._notifications.OnItemInsert -= new ItemInsertDelegate(this.OnNotificationItemInsertHandler);
      PanelManager.Instance.PanelOpened -= new ParameterHandler<DynamicControl>(this.OnPanelChangedHandler);
      PanelManager.Instance.PanelClosed -= new ParameterHandler<DynamicControl>(this.OnPanelChangedHandler);
      Ngui.gui.BottomPanel.VisibleChanged -= new EmptyHandler(this.NewHeroLevelOnVisibleChangedHandler);
      Ngui.gui.NewHeroLevel.VisibleChanged -= new EmptyHandler(this.NewHeroLevelOnVisibleChangedHandler);
      Ngui.gui.InputBlockerPanel.TutorialDialogVisibleChanged -= new EmptyHandler(this.TutorialDialogVisibleChangedHandler);
    }

    protected override void UpdateControls()
    {
      base.UpdateControls();
      // Sums the preferred heights of the inner layout's visible children, skipping zero or
      // negative heights.
      int y = 0;
      int childCount = this._innerContentRoot.ChildCount;
      for (int index = 0; index < childCount; ++index)
      {
        DynamicControl child = this._innerContentRoot.GetChild(index);
        if (child.Visible)
        {
          child.Update();
          Point preferableSize = child.PreferableSize;
          if (preferableSize.Y > 0)
            y += preferableSize.Y;
        }
      }
      this._preferableSize.X = this.PreferableWidth;
      // Example: spacer 8, one row of 40 and spacer 8 give 56, which is raised to the 76 minimum.
      this._preferableSize.Y = Mathf.Max(76, y);
      this.ContentWidth = this._preferableSize.X;
      this.ContentHeight = this._preferableSize.Y;
    }

    protected override void FrameUpdate()
    {
      base.FrameUpdate();
      Vector3 vector3 = this.WidgetOffset;
      float num = 0.0f;
      if (this._isDialogVisible)
        num = PanelManager.Instance.UpPanelHeight - Ngui.gui.UpPanel.PanelMovable.transform.localPosition.y;
      // Writes only on a real change, so the bound property is not set every frame.
      if ((double) Mathf.Abs(vector3.y - num) <= Mathf.Epsilon)
        return;
      vector3.y = num;
      this.WidgetOffset = vector3;
    }

    private void Show(NotificatonItem notification)
    {
      this._notification = notification;
      this.CleanContent();
      this._innerContentRoot.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(this._verticalBorderSize));
      if (this._notification.IsPresent)
      {
        foreach (PresentData presents in this._notification.PresentsList)
        {
          switch (presents.Type)
          {
            case Braredex.Vikings.Server.API.Dictionary.PresentType.None:
              break;
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Counselor:
              bool flag = true;
              // A present marked IsCounselor is dropped when a user exists and the current city
              // has no active counselor; with no game or no user it is kept.
              if (presents.IsCounselor && CoreBase.Game != null && (CoreBase.Game.User != null && CoreBase.Game.User.CurrentCity.ActiveCounselor == null))
              {
                flag = false;
                break;
              }
              if (flag)
              {
                this._iconedPresents.Add(presents);
                break;
              }
              break;
            // These types show as icon plus value; None is dropped and every other type goes to
            // the text list.
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Gold:
            case Braredex.Vikings.Server.API.Dictionary.PresentType.ResourceProduction:
            case Braredex.Vikings.Server.API.Dictionary.PresentType.VipScore:
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Ffootprint:
            case Braredex.Vikings.Server.API.Dictionary.PresentType.LoveStatus:
              this._iconedPresents.Add(presents);
              break;
            default:
              this._textedPresents.Add(presents);
              break;
          }
        }
        bool flag1 = this._iconedPresents.Count > 0;
        // Armors always render as text, so armors alone are enough to need text rows.
        bool flag2 = this._textedPresents.Count > 0 || this._notification.ArmorsList.Count > 0;
        if (flag1)
        {
          using (List<PresentData>.Enumerator enumerator = this._iconedPresents.GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              NotificationIconPresent notificationIconPresent = this._itemPool.Get<NotificationIconPresent>();
              notificationIconPresent.SetPresent(enumerator.Current);
              this.AddItemToBufferRow(notificationIconPresent);
            }
          }
          // Three rows are shared. Icons get one row when text follows and three otherwise; text
          // gets two after icons and three otherwise.
          this.FlushItemsFromBufferRow(this._innerContentRoot, flag2 ? 1 : 3);
        }
        if (flag2)
        {
          using (List<PresentData>.Enumerator enumerator = this._textedPresents.GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              NotificationOnlyTextPresent notificationOnlyTextPresent = this._itemPool.Get<NotificationOnlyTextPresent>();
              notificationOnlyTextPresent.SetPresent(enumerator.Current);
              this.AddItemToBufferRow(notificationOnlyTextPresent);
            }
          }
          foreach (ArmorData armors in this._notification.ArmorsList)
          {
            NotificationOnlyTextPresent notificationOnlyTextPresent = this._itemPool.Get<NotificationOnlyTextPresent>();
            notificationOnlyTextPresent.SetArmor(armors);
            this.AddItemToBufferRow(notificationOnlyTextPresent);
          }
          this.FlushItemsFromBufferRow(this._innerContentRoot, flag1 ? 2 : 3);
        }
        this._iconedPresents.Clear();
        this._textedPresents.Clear();
      }
      else
        this._innerContentRoot.AddChild<NotificationText>(new NotificationText(this._notification.Text, this.PreferableWidth - 50, "NotificationsWidget/NotificationText"));
      this._innerContentRoot.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(this._verticalBorderSize));
      // PlayShow reads _preferableSize, which UpdateControls recomputes, so the layout is updated
      // before PlayShow is called.
      this.Parent.Update();
      this._animaton.PlayShow(this._preferableSize.X, this._preferableSize.Y);
    }

    private void Hide()
    {
      this.CleanContent();
      this.SetContentVisible(false);
      this.ExpireCurrentNotification();
    }

    private void CleanContent()
    {
      this._innerContentRoot.CleanChilds();
    }

    private void ExpireCurrentNotification()
    {
      // The null check means expiry happens once: Hiding expires the entry, and the Hide that runs
      // on Done finds nothing left.
      if (this._notification == null)
        return;
      this._notification.DoExpired();
      this._notification = null;
    }

    private void AnimationStateChangedHandler(NotificationContent.State state)
    {
      this._state = state;
      switch (state)
      {
        case NotificationContent.State.Showing:
          this.SetContentVisible(true);
          break;
        case NotificationContent.State.Hiding:
          this.ExpireCurrentNotification();
          break;
        case NotificationContent.State.Done:
          this.Hide();
          // After clearing, the entry at index 0, if any, is shown next.
          if (this._notifications.ItemsCount <= 0)
            break;
          this.Show(this._notifications.GetBaseItem(0) as NotificatonItem);
          break;
      }
    }

    private void AddItemToBufferRow(DynamicControl item)
    {
      this._bufferItemsRow.AddChild<DynamicControl>(item);
    }

    /// <summary>
    /// Greedily wraps the buffer row's items into rows of flushTarget, up to maxRowsCount rows.
    /// </summary>
    private void FlushItemsFromBufferRow(DynamicControl flushTarget, int maxRowsCount)
    {
      // Both controls are updated first, so the target width and the items' preferred widths are
      // current.
      flushTarget.Update();
      this._bufferItemsRow.Update();
      int val2 = 0;
      int num1 = 0;
      NotificationItemsRow notificationItemsRow = null;
      int width = flushTarget.UIWidget.width;
      // Index 0 is read on each pass, so each placed item must leave the buffer row for the loop
      // to advance.
      while (this._bufferItemsRow.ChildCount > 0)
      {
        DynamicControl child = this._bufferItemsRow.GetChild(0);
        int x = child.PreferableSize.X;
        // A new row starts when none exists or the item does not fit; an item wider than the whole
        // width still gets its own row. Example: width 456 and items 200, 200, 200 give rows of
        // 400 and 200.
        if (notificationItemsRow == null || num1 + x > width)
        {
          ++val2;
          // Passing the row limit appends "..." to the last row and stops; the unplaced items are
          // returned to the pool below.
          if (val2 > maxRowsCount)
          {
            if (notificationItemsRow != null)
              notificationItemsRow.AddChild<NotificationText>(new NotificationText("...", 100, "NotificationsWidget/NotificationInlineText"));
            break;
          }
          num1 = 0;
          notificationItemsRow = flushTarget.AddChild<NotificationItemsRow>(new NotificationItemsRow(this._itemPool));
        }
        notificationItemsRow.AddChild<DynamicControl>(child);
        num1 += x;
      }
      this._bufferItemsRow.PoolChildren();
    }

    private void OnNotificationItemInsertHandler(int position, EZData.Context insertedItem)
    {
      // An entry inserted while another is showing, or while blocked, waits in the collection for
      // the Done transition or for the block to lift.
      if (this._preventShowing || this._state != NotificationContent.State.Done)
        return;
      NotificatonItem notification = insertedItem as NotificatonItem;
      if (notification == null)
        return;
      this.Show(notification);
    }

    private void NewHeroLevelOnVisibleChangedHandler()
    {
      this.TogglePanelOpened();
    }

    private void TutorialDialogVisibleChangedHandler()
    {
      this.TogglePanelOpened();
    }

    private void OnPanelChangedHandler(DynamicControl panel)
    {
      this.TogglePanelOpened();
    }

    private void TogglePanelOpened()
    {
      // All three sources are checked on every event, so the flag is correct whichever one
      // changed.
      this._isDialogVisible = PanelManager.Instance.ActivePanel is DynamicDialog || Ngui.gui.NewHeroLevel.Visible || Ngui.gui.InputBlockerPanel.TutorialDialogVisible;
    }

    public enum State
    {
      /// <summary>
      /// First member, so an unset state field reads as Done.
      /// </summary>
      Done,
      Showing,
      Hiding,
    }
  }
}
