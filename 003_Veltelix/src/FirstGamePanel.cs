/*
 * Shows or hides a FirstGameWidget, and starts the balancer login from the new-game button or
 * after a successful restore. Show sets the panel visible before the widget animates in. Hide
 * clears Visible only in the widget's completion callback, so the panel stays on screen until the
 * slide-out ends, and does nothing when no widget is bound. Each time the bound widget changes,
 * and once during Init, the widget is snapped to its hidden position.
 */
using UnityEngine;

public class FirstGamePanel : Control
{
    EZData.Property<FirstGameWidget> _privateWidgetProperty = new EZData.Property<FirstGameWidget>();
    public EZData.Property<FirstGameWidget> WidgetProperty
    {
        get
        {
            return _privateWidgetProperty;
        }
    }

    public FirstGameWidget Widget
    {
        get
        {
            return WidgetProperty.GetValue();
        }
        set
        {
            WidgetProperty.SetValue(value);
        }
    }

    public void NewGameClick()
    {
        CoreBase.Game.BalancerLogin(); 
        Hide(false);
    }

    public void RestoreClick()
    {
        PanelManager.ShowRestoreOnStartDialog(Restored);
    }

    public override void Init()
    {
        base.Init();

        WidgetProperty.OnChange += ResetToShowPosition;

        ResetToShowPosition();
    }

    public void Show(Data.UserCheckedData data, bool forced = false)
    {
        Visible = true;

        if (Widget)
        {
            Widget.Show(data, forced, null);
        }
    }

    public void Hide(bool forced = false)
    {
        if (Widget)
        {
            Widget.Hide(forced, delegate { Visible = false; });
        }
    }

    protected virtual void ResetToShowPosition()
    {
        Hide(true);
    }

    private void Restored(bool success)
    {
        // A restore that fails, or that completes after the panel is already hidden, is ignored.
        if (!success || !Visible)
        {
            return;
        }

        CoreBase.Game.BalancerLogin();
        Hide(true);
    }
}
