/*
 * Points the shared input blocker panel at one object. Show applies the stored position, updates
 * the spot, arrow and effect positions, and hands over the target and callbacks. It then sets the
 * visibility flags, which are fixed when the screen is constructed. Position, arrow rotation,
 * target and actions can be changed through the setters and stay until they are changed again.
 * Every Show hides the dialog and its shading.
 */
using System;
using UnityEngine;

public class ObjectSelectionTutorialScreen : ITutorialScreen
{
    private Vector4 _position;
    private Vector3 _arrowDirection;
    private Action _fakeAction;
    private Action _additionalAction;
    private GameObject _targetObject;

    private bool _arrowVisible;
    private bool _rectAnimVisible;
    private bool _roundAnimVisible;
    private bool _spotVisible;
    private bool _blockerVisible;

    public ObjectSelectionTutorialScreen(bool isArrow, bool isRect, bool isRound, bool isSpot, bool isBlocked)
    {
        _arrowVisible = isArrow;
        _rectAnimVisible = isRect;
        _roundAnimVisible = isRound;
        _spotVisible = isSpot;
        _blockerVisible = isBlocked;

        _fakeAction = null;
        _additionalAction = null;
        _targetObject = null;
        _position = Vector4.zero;
        // Infinite components mean that no rotation is forced. Show then finds sqrMagnitude
        // infinite and calls the parameterless arrow update. By contrast, (0,0,180) gives
        // sqrMagnitude 32400, which is finite, so those angles are passed on.
        _arrowDirection = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    }

    public void UpdatePosition(Vector4 pos)
    {
        _position = pos;
    }

    /// <summary>
    /// Passing a vector with an infinite component goes back to default arrow placement. A finite
    /// vector whose squared length overflows float, such as (1e20,0,0), has the same effect.
    /// </summary>
    public void ForceArrowRotation(Vector3 angles)
    {
        _arrowDirection = angles;
    }

    public void UpdateFakeAction(Action action)
    {
        _fakeAction = action;
    }

    public void UpdateAdditionalAction(Action action)
    {
        _additionalAction = action;
    }

    public void UpdateTargetGameObject(GameObject target)
    {
        _targetObject = target;
    }

    public void Show()
    {
        // Activate only compomnent for this case. like another to show dialog
        Ngui.gui.InputBlockerPanel.IsActive = true;

        // The position is applied before the spot, arrow and effect position updates, none of
        // which is given the position directly.
        Ngui.gui.InputBlockerPanel.SetPosition(_position);

        // The spot position is only recalculated when the spot will be shown, but the arrow and
        // effect positions are updated whatever the flags say.
        if (_spotVisible) { Ngui.gui.InputBlockerPanel.UpdateSpotPosition(); }

        if (float.IsPositiveInfinity(_arrowDirection.sqrMagnitude))
        {
            Ngui.gui.InputBlockerPanel.UpdateArrowPosition();
        }
        else
        {
            Ngui.gui.InputBlockerPanel.UpdateArrowPosition(_arrowDirection);
        }

        Ngui.gui.InputBlockerPanel.UpdateAnimationEffectPosition();

        // The target and both actions are written even when they are null, which replaces anything
        // an earlier screen left on the panel.
        Ngui.gui.InputBlockerPanel.TargetObject = _targetObject;
        Ngui.gui.InputBlockerPanel.AdditionalAction = _additionalAction;
        Ngui.gui.InputBlockerPanel.FakeAction = _fakeAction;

        Ngui.gui.InputBlockerPanel.SpotVisible = _spotVisible;
        Ngui.gui.InputBlockerPanel.ArrowVisible = _arrowVisible;
        Ngui.gui.InputBlockerPanel.RectEffectVisible = _rectAnimVisible;
        Ngui.gui.InputBlockerPanel.BlockerVisible = _blockerVisible;
        Ngui.gui.InputBlockerPanel.RoundEffectVisible = _roundAnimVisible;
        Ngui.gui.InputBlockerPanel.DialogShadingVisible = false;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisible = false;
    }
}
