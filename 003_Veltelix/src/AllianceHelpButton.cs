/*
 * Shows a city-view button with the number of pending alliance help requests. Init hooks one
 * handler to help-request changes, game start and view switches. The handler re-reads the count
 * and shows the button only in the city view when the count is above zero, then calls
 * UpdateRightBottomButtons so the neighbouring buttons are rearranged. Click opens the alliance
 * help panel for the user's alliance. ClickStart and ClickEnd switch a bound press-effect flag on
 * and off.
 */
using EZData;

public class AllianceHelpButton : OutdoorMapControl
{
    private readonly Property<int> _privateCountProperty = new Property<int>();

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<int> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public void Click()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelData panelData = new PanelData();
        panelData.Set("allianceId", CoreBase.Game.User.Alliance.Id);
        PanelManager.Instance.OpenPanel(typeof(AllianceHelpPanel), panelData);
    }

    public void ClickStart()
    {
        ClickEffectEnable = true;
    }

    public void ClickEnd()
    {
        ClickEffectEnable = false;
    }

    public override void Init()
    {
        base.Init();
        // Each call adds another subscription, so Init must run once or the handler fires several
        // times per event.
        CoreBase.Game.AllianceManager.AllianceHelpRequestsChanged += RequestChangedHandler;
        CoreBase.Game.GameStarted += RequestChangedHandler;
        ViewSwitcher.Instance.Changed += RequestChangedHandler;
    }

    private void RequestChangedHandler()
    {
        // Events such as a view switch can arrive before a user exists; returning here leaves
        // Count and Visible as they were.
        if (CoreBase.Game.User == null) return;
        Count = CoreBase.Game.User.AllianceHelpRequests.Count;
        Visible = (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City) && Count > 0;
        Ngui.gui.Common.UpdateRightBottomButtons();
    }

  /// <summary>
  /// Offset and height pair whose values are fixed at construction because both setters are
  /// private.
  /// </summary>
  private struct ScreenParam {
    public ScreenParam(int offset, int height)
      : this() {
      this.Offset = offset;
      this.Height = height;
    }

    public int Offset {
      get;
      private set;
    }

    public int Height {
      get;
      private set;
    }
  }
}
