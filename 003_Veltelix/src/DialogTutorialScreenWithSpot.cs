/*
 * Adds an optional target object to the base dialog: when a target is set, the panel shows a spot
 * and rectangle effect on it, with the blocker on and without dialog shading.
 */
using UnityEngine;

public class DialogTutorialScreenWithSpot : DialogTutorialScreen
{
    private GameObject _target;
    private Vector4 _position;

    public DialogTutorialScreenWithSpot()
        : base()
    {
    }

    public void UpdateTarget(GameObject target)
    {
        _target = target;
        // The viewport position is read once, here; if the target is null or has no UIWidget,
        // _position keeps whatever value it had before.
        UIWidget w = target ? target.GetComponent<UIWidget>() : null;
        if ((bool)w)
        {
            _position = TutorialHelper.GetViewportPosFromWidget(w);
        }
    }

    protected override void ConfigureDialog()
    {
        base.ConfigureDialog();

        // With no target, the dialog-only setup from the base class is left unchanged.
        if (!_target) { return; }
        Ngui.gui.InputBlockerPanel.TargetObject = _target;
        Ngui.gui.InputBlockerPanel.SpotVisible = true;
        Ngui.gui.InputBlockerPanel.SetPosition(_position);
        Ngui.gui.InputBlockerPanel.UpdateSpotPosition();
        Ngui.gui.InputBlockerPanel.BlockerVisible = true;
        Ngui.gui.InputBlockerPanel.RectEffectVisible = true;
        Ngui.gui.InputBlockerPanel.DialogShadingVisible = false;
        Ngui.gui.InputBlockerPanel.UpdateAnimationEffectPosition();
    }
}
