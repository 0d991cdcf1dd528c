/*
 * Base for the map views. Init clears Active and finds the scene's InputController_v2, and
 * Subscribe and Unsubscribe add and remove five virtual input handlers on it. Those handlers are
 * empty here, so views such as KingdomsView override them. Init has to run before Subscribe,
 * because without a controller both methods return without doing anything.
 */
using UnityEngine;
using System.Collections;

public abstract class MapView : MonoBehaviour
{
    /// <summary>
    /// Defaults to true; KingdomsView overrides it with false.
    /// </summary>
    public virtual bool HideClouds
    {
        get
        {
            return true;
        }
    }

    public bool Active { get; protected set; }
    protected InputController_v2 _inputController;

    public virtual void Init()
    {
        this.Active = false;
        // FindObjectOfType returns null when the scene has no such object.
        _inputController = FindObjectOfType<InputController_v2>();
    }

    /// <summary>
    /// The base only records the state; overrides can spread their work over frames.
    /// </summary>
    public virtual IEnumerator ChangeActiveState(bool activate)
    {
        this.Active = activate;
        yield break;
    }

    protected virtual void Subscribe()
    {
        if (_inputController == null)
        {
            return;
        }

        _inputController.ScrollEvent += InputControllerScrollEvent;
        _inputController.ZoomEvent += InputControllerZoomEvent;
        _inputController.ClickEvent += InputControllerClickEvent;
        _inputController.DragStartEvent += InputControllerDragStartEvent;
        _inputController.DragEndEvent += InputControllerDragEndEvent;
    }

    protected virtual void Unsubscribe()
    {
        if (_inputController == null)
        {
            return;
        }

        _inputController.ScrollEvent -= InputControllerScrollEvent;
        _inputController.ZoomEvent -= InputControllerZoomEvent;
        _inputController.ClickEvent -= InputControllerClickEvent;
        _inputController.DragStartEvent -= InputControllerDragStartEvent;
        _inputController.DragEndEvent -= InputControllerDragEndEvent;
    }

    protected virtual void InputControllerScrollEvent(Vector3 delta, Vector3 pixelDelta)
    {
    }

    protected virtual void InputControllerClickEvent(Vector3 position)
    {
    }

    protected virtual void InputControllerZoomEvent(float delta)
    {
    }

    protected virtual void InputControllerDragStartEvent()
    {
    }

    protected virtual void InputControllerDragEndEvent()
    {
    }

}
