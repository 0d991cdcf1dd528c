/*
 * Hosts the notification content on a panel attached to the up panel. The content is created when
 * the game starts and cleaned when the game stops, unless the game reports IsFast. The panel's
 * visibility is forwarded as PreventShowing, so hiding the panel blocks and stops notifications.
 */
using UnityEngine;

namespace NotificationPanel_v2
{
  public class NotificationPanel : DynamicPanel
  {
    private NotificationContent _notificationContent;

    public NotificationPanel(PanelData data)
        : base("EmptyClearPanel")
    {
      this.Create(data);
      // The content does not exist yet, so this only sets the base visibility.
      this.Visible = true;
    }

    public override bool Visible
    {
      get
      {
        return base.Visible;
      }
      set
      {
        base.Visible = value;
        if (this._notificationContent == null)
          return;
        this._notificationContent.PreventShowing(!this.Visible);
      }
    }

    public override void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
    {
      base.SetPositionAndRect(x, y, w, h, update);
      this.Instance.transform.SetParent(Ngui.gui.UpPanel.PanelMovable.transform, false);
      // A visible panel sits at x 384 and a hidden one at -5000; y is h / 2 minus the up panel
      // height, so h 200 and height 80 give 20.
      this.Instance.transform.localPosition = new Vector3(this.Visible ? 384f : -5000f, h / 2f - PanelManager.Instance.UpPanelHeight);
    }

    public void SetPreferableWidth(int width)
    {
      // Valid only after GameStarted has created the content.
      this._notificationContent.PreferableWidth = width;
      this.Update();
    }

    protected override void CreateControls()
    {
      // Depth is assigned before base.CreateControls runs.
      this._depth = 12000;
      base.CreateControls();
      CoreBase.Game.GameStarted += new EmptyHandler(this.GameStartedHandler);
      CoreBase.Game.GameStopped += new EmptyHandler(this.GameStoppedHandler);
    }

    public override void Clean()
    {
      base.Clean();
      CoreBase.Game.GameStarted -= new EmptyHandler(this.GameStartedHandler);
      CoreBase.Game.GameStopped -= new EmptyHandler(this.GameStoppedHandler);
    }

    private void GameStartedHandler()
    {
      // A repeated start keeps the existing content.
      if (this._notificationContent != null)
        return;
      this._notificationContent = this.AddChild<NotificationContent>(IoCSetup.Resolve<NotificationContent>());
      this._notificationContent.PreventShowing(!this.Visible);
      this.Update();
    }

    private void GameStoppedHandler()
    {
      if (CoreBase.Game.IsFast || this._notificationContent == null)
        return;
      this._notificationContent.Clean();
      this._notificationContent = null;
    }
  }
}
