/*
 * A tutorial screen that highlights a target object: it stores which highlight pieces to show, a
 * position and a target, then pushes them all to the shared InputBlockerPanel when Show runs.
 * UpdatePosition and UpdateTargetGameObject only change stored state, so they must be called
 * before Show to take effect.
 */
using UnityEngine;


public class ObjectSelectionAdvisorScreen : ITutorialScreen
{

    public ObjectSelectionAdvisorScreen(bool isArrow, bool isRect, bool isRound)
    {
        _arrowVisible = isArrow;
        _rectAnimVisible = isRect;
        _roundAnimVisible = isRound;
        _targetObject = null;
        _position = Vector4.zero;
    }

    public void UpdatePosition(Vector4 pos)
    {
        _position = pos;
    }

    public void UpdateTargetGameObject(GameObject target)
    {
        _targetObject = target;
    }

    public void Show()
    {
        Ngui.gui.InputBlockerPanel.SetPosition(_position);
        Ngui.gui.InputBlockerPanel.UpdateArrowPosition();
        Ngui.gui.InputBlockerPanel.UpdateAnimationEffectPosition();

        Ngui.gui.InputBlockerPanel.TargetObject = _targetObject;

        // Spot, blocker, dialog shading and tutorial dialog are always hidden; only the arrow and
        // the two effects follow the constructor flags.
        Ngui.gui.InputBlockerPanel.SpotVisibleProperty.SetValue(false);
        Ngui.gui.InputBlockerPanel.ArrowVisibleProperty.SetValue(_arrowVisible);
        Ngui.gui.InputBlockerPanel.RectEffectVisibleProperty.SetValue(_rectAnimVisible);

        Ngui.gui.InputBlockerPanel.BlockerVisibleProperty.SetValue(false);        
        Ngui.gui.InputBlockerPanel.RoundEffectVisibleProperty.SetValue(_roundAnimVisible);

        Ngui.gui.InputBlockerPanel.DialogShadingVisibleProperty.SetValue(false);
        Ngui.gui.InputBlockerPanel.TutorialDialogVisibleProperty.SetValue(false);

    }

    private Vector4 _position;
    private bool _arrowVisible;
    private bool _rectAnimVisible;
    private bool _roundAnimVisible;
    private GameObject _targetObject;
}
