/*
 * Turns touch input (and, in UpdateDesktop, mouse input) into map click, scroll, zoom and drag
 * start/end events, and keeps the map gliding for a moment after a drag is released. Update runs
 * UpdateMobile each frame; both update paths share the drag flags, the previous positions and
 * _momentum, which AutoScroll then decays over a one-second window. Screen movement is projected
 * onto the z = 0 world plane through Camera.main, so ScrollEvent receives world-space deltas.
 * While a drag or glide runs, the frame rate is raised and, when CoreBase.Params asks, animation
 * sampling and particles are paused, and later calls set them back.
 */
using UnityEngine;
using System;

public class InputController_v2 : MonoBehaviour
{
    public float DesktopZoomSpeed = 100;
    public float ScrollMoment = 1f;
    public float MaxMomentSpeed = 30;

    public delegate void ClickEventDelegate(Vector3 position);
    public delegate void DragEventDelegate();
    public delegate void ScrollEventDelegate(Vector3 delta, Vector3 pixelDelta);
    /// <summary>
    /// On the desktop path this gets the negated wheel axis; on the touch path it gets the ratio of
    /// the previous to the current finger distance.
    /// </summary>
    public delegate void ZoomEventDelegate(float delta);

    public event ClickEventDelegate ClickEvent;
    public event ScrollEventDelegate ScrollEvent;
    public event ZoomEventDelegate ZoomEvent;
    public event DragEventDelegate DragStartEvent;
    public event DragEventDelegate DragEndEvent;

    /// <summary>
    /// Static, so all instances share the hovered object.
    /// </summary>
    private static InteractiveMapObject _hoveredObject = null;
    public static InteractiveMapObject HoveredObject { 
        get
        {
            return _hoveredObject;
        }
        set
        {
            // Setting the same object again returns early, so OnHover is not repeated; otherwise
            // the old object gets OnHover(false) before the new one gets OnHover(true).
            if (value == HoveredObject)
                return;
            if (HoveredObject != null)
                HoveredObject.OnHover(false);
            _hoveredObject = value;
            if (HoveredObject != null)
                HoveredObject.OnHover(true);
        }
    }

    /// <summary>
    /// The distance in pixels a press must travel before it counts as a drag instead of a click;
    /// set in Awake.
    /// </summary>
    private float _clickDelta;

    /// <summary>
    /// The world plane z = 0, which screen points are projected onto.
    /// </summary>
    readonly Plane plane = new Plane(Vector3.forward, 0f);
    Vector3 _previousMousePosition = Vector3.zero;
    Vector2 _startTouchPosition = Vector2.zero;
    Vector2 _previousTouchPosition = Vector2.zero;
    Vector3 _previousMultitouchCenter = Vector2.zero;
    /// <summary>
    /// After each drag frame this holds the plane displacement per second, which AutoScroll keeps
    /// applying after release.
    /// </summary>
    Vector3 _momentum = Vector3.zero;

    /// <summary>
    /// True from the first drag frame until the glide ends; _mapDragging is true only while the
    /// button or finger that started the drag is still down.
    /// </summary>
    bool _mapDragged = false;
    /// <summary>
    /// Set when a touch begins during a glide, so the tap that stops the glide is not also reported
    /// as a click.
    /// </summary>
    bool _ignoreNextClick = false;
    Rect _touchArea;
    /// <summary>
    /// Set by a two-finger gesture and cleared only when no touches remain, so a finger left down
    /// after a pinch cannot start a drag.
    /// </summary>
    bool _zoomed = false;
    bool _previousMagnitudeSet;
    float _previousMagnitude;
    /// <summary>
    /// autoScrollStartTime and autoScrollEndTime bound the glide: each drag frame sets them to now
    /// and now + 1 second.
    /// </summary>
    float autoScrollEndTime;
    float autoScrollStartTime;
    /// <summary>
    /// Remembers that more than one finger was down during the current gesture, so lifting the last
    /// finger does not count as a click.
    /// </summary>
    bool _multiTouch = false;
    bool _mapDragging = false;
    
    // Use this for initialization
    void Awake()
    {
        // Uses 1.4% of the shorter screen side; for 1920x1080 the threshold is 1080 * 0.014 =
        // 15.12 pixels.
        _clickDelta = Mathf.Min(Screen.width, Mathf.Min(Screen.height)) * .014f;        
        // Points at exactly 0 on either axis fall outside this rect and never raise ClickEvent.
        _touchArea = new Rect(0.01f, 0.01f, Screen.width - 0.01f, Screen.height - 0.01f);
    }
    
    // Update is called once per frame
    void Update()
    {
        UpdateMobile();
    }

    void UpdateDesktop()
    {
        // While any panel is open, map input is dropped and drag state reset, so closing the panel
        // does not produce a jump or a stale drag.
        if (PanelManager.Instance == null || PanelManager.Instance.PanelCount > 0)
        {
            _mapDragging = false;
            _mapDragged = false;
            _previousMousePosition = Input.mousePosition;
            HoveredObject = null;
            return;
        }
        // The pointer is over a UI element and no map drag is running: the map ignores it apart
        // from letting a glide continue.
        if (!_mapDragging && UICamera.hoveredObject != null)
        {
            if (Input.GetMouseButton(0))
            {
                _mapDragged = false;
                if (DragEndEvent != null)
                    DragEndEvent();
                _previousMousePosition = Input.mousePosition;
            }
            HoveredObject = null;
            AutoScroll ();
            return;
        }
        // Until the drag threshold is crossed, _previousMousePosition stays at the press point, so
        // the delta below measures total travel, not travel per frame.
        if (Input.GetMouseButtonDown(0))
        {
            if (_mapDragged && DragEndEvent != null)
                DragEndEvent();
            _previousMousePosition = Input.mousePosition;
            _mapDragged = false;
            Application.targetFrameRate = CoreBase.Params.CityMapDynamicFramerate;
        }
        
        if (Input.GetMouseButton(0))
        {
            // Only points above Screen.bottomOffset count as map input.
            if (new Rect(0, Screen.bottomOffset, Screen.width, Screen.height).Contains(Input.mousePosition))
            {

                Vector3 delta = Input.mousePosition - _previousMousePosition;
                if (_mapDragged || (!_mapDragged && delta.magnitude > _clickDelta))
                {
                    if (CoreBase.Params.FreezeAnimationOnScroll)
                    {
                        AnimationHelper.AllowSampling = false;
                    }
                    if (CoreBase.Params.FreezeOffectsOnScroll)
                    {
                        ParticleSystemHelper.Toggle(false);
                    }
                    if (!_mapDragging)
                    {
                        if (DragStartEvent != null)
                            DragStartEvent();
                    }
                    _mapDragging = true;
                    // On the first drag frame the previous point is moved to the cursor, so the
                    // plane delta is zero and the map does not jump by the threshold distance.
                    if(!_mapDragged)
                        _previousMousePosition = Input.mousePosition;
                    _mapDragged = true;

                    _momentum = GetPlaneDelta(_previousMousePosition, Input.mousePosition);
                    autoScrollStartTime = Time.time;
                    autoScrollEndTime = Time.time + 1;
                    if (ScrollEvent != null)
                        ScrollEvent(_momentum, delta);
                    // ScrollEvent must get the per-frame displacement before this division turns
                    // it into a per-second velocity for AutoScroll.
                    _momentum /= Time.deltaTime;
                    _previousMousePosition = Input.mousePosition;
                }
            }
        }
        // A release without a drag is a click; a release after a drag only clears _mapDragging and
        // leaves _mapDragged set so AutoScroll can glide.
        if (Input.GetMouseButtonUp(0))
        {
            if (!_mapDragged)
            {
                Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
                if (new Rect(0, Screen.bottomOffset, Screen.width, Screen.height).Contains(Input.mousePosition))
                {
                    if (CoreBase.Params.FreezeAnimationOnScroll)
                    {
                        AnimationHelper.AllowSampling = true;
                    }
                    if (CoreBase.Params.FreezeOffectsOnScroll)
                    {
                        ParticleSystemHelper.Toggle(true);
                    }
                    if (_touchArea.Contains(Input.mousePosition) && ClickEvent != null)
                        ClickEvent(Input.mousePosition);
                }
            }
            else
                _mapDragging = false;
        }

        // The wheel axis is negated before it goes to ZoomEvent.
        float zoomDelta = -Input.GetAxis("Mouse ScrollWheel");
        if (!Mathf.Approximately(zoomDelta, 0))
        {
            if (ZoomEvent != null)
                ZoomEvent(zoomDelta);
        }

        if(!Input.GetMouseButton(0))
            AutoScroll();
    }

    void AutoScroll()
    {
        if(CoreBase.Game != null && CoreBase.Game.IsFast)
            return;
        // Nothing to glide unless a drag has happened and not yet ended.
        if (!_mapDragged)
            return;
        if (autoScrollEndTime > Time.time)
        {
            if (ScrollEvent != null)
            {
                if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City || ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms)
                {
                    float currentMax = _momentum.magnitude;

                    Vector3 mom;
                    // Velocity is capped at 15000 units per second while keeping its direction;
                    // for example 30000 is scaled by 0.5.
                    if (currentMax < 15000f)
                        mom = _momentum;
                    else
                        mom = _momentum * (15000f / currentMax);

                    // The speed factor falls as 1 minus the cube root of elapsed time: after 0.125
                    // s it is 1 - 0.5 = 0.5, and at 1 s it reaches 0, when the window closes.
                    ScrollEvent((mom - mom * Mathf.Pow(Time.time - autoScrollStartTime, 1f/3f)) * Time.deltaTime, Vector3.zero);
                }
                else
                {
                    // In other views the speed falls linearly over the window, and a velocity of 1
                    // unit per second or less ends the glide at once with DragEndEvent.
                    if (_momentum.magnitude > 1f)
                        ScrollEvent(_momentum * ((autoScrollEndTime - Time.time) / (autoScrollEndTime - autoScrollStartTime)) * Time.deltaTime, Vector3.zero);
                    else
                    {
                        if (DragEndEvent != null)
                            DragEndEvent();
                        _mapDragged = false;
                        Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
                    }
                }
            }
            else
            {
                // With no ScrollEvent subscribers the glide ends straight away, without
                // DragEndEvent.
                _mapDragged = false;
                Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
                if (CoreBase.Params.FreezeAnimationOnScroll)
                {
                    AnimationHelper.AllowSampling = true;
                }
                if (CoreBase.Params.FreezeOffectsOnScroll)
                {
                    ParticleSystemHelper.Toggle(true);
                }
            }
        }
        else
        {
            // The window has passed; _mapDragged is known to be true here, because of the early
            // return above.
            if (_mapDragged && DragEndEvent != null)
                DragEndEvent();
            _mapDragged = false;
            Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
            if (CoreBase.Params.FreezeAnimationOnScroll)
            {
                AnimationHelper.AllowSampling = true;
            }
            if (CoreBase.Params.FreezeOffectsOnScroll)
            {
                ParticleSystemHelper.Toggle(true);
            }
        }
    }

    private void EndFling()
    {
        if (DragEndEvent != null)
            DragEndEvent();
        Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
        if (CoreBase.Params.FreezeAnimationOnScroll)
            AnimationHelper.AllowSampling = true;
        if (CoreBase.Params.FreezeOffectsOnScroll)
            ParticleSystemHelper.Toggle(true);
    }

    void UpdateMobile()
    {
        if (PanelManager.Instance == null || PanelManager.Instance.PanelCount > 0)
        {
            // A glide still in progress gets its DragEndEvent and restored settings before the
            // state is cleared.
            if (_mapDragged)
                EndFling();
            _mapDragging = false;
            _mapDragged = false;
            _previousMousePosition = Input.mousePosition;
            HoveredObject = null;
            return;
        }

        if (!_mapDragging && UICamera.hoveredObject != null)
        {
            // A single touch on UI cancels any glide and resyncs the previous positions, so a
            // later map drag starts from this point.
            if (Input.touchCount == 1)
            {
                if (_mapDragged)
                    EndFling();
                _mapDragged = false;
                _previousTouchPosition = _previousMousePosition = Input.GetTouch(0).position;
            }
            AutoScroll();
            // Clearing the pinch baseline here means a pinch that starts over UI begins without a
            // zoom jump.
            _previousMagnitudeSet = false;
            return;
        }
        if (Input.touchCount > 1)
            _multiTouch = true;
        if (Input.touchCount == 0)
            _multiTouch = false;

        if (Input.touchCount == 1)
        {
            //handling drag and click
            Touch foundTouch = Input.GetTouch(0);

            var touchPosition = foundTouch.position;
            if (new Rect(0, Screen.bottomOffset, Screen.width, Screen.height).Contains(touchPosition))
            {
                switch (foundTouch.phase)
                {
                    case TouchPhase.Began:
                        if (_mapDragged && DragEndEvent != null)
                            DragEndEvent();

                        _startTouchPosition = foundTouch.position;
                        _previousTouchPosition = foundTouch.position;
                        _ignoreNextClick = _mapDragged;
                        _mapDragged = false;
                        Application.targetFrameRate = CoreBase.Params.CityMapDynamicFramerate;
                        break;
                    case TouchPhase.Moved:
                        // Measured from where the touch began, so the threshold compares total
                        // travel, not per-frame movement.
                        Vector2 delta = foundTouch.position - _startTouchPosition;
                        if (!_zoomed)
                        {
                            if (_mapDragged || delta.magnitude > _clickDelta)
                            {
                                if (!_mapDragged)
                                {
                                    if (CoreBase.Params.FreezeAnimationOnScroll)
                                    {
                                        AnimationHelper.AllowSampling = false;
                                    }
                                    if (CoreBase.Params.FreezeOffectsOnScroll)
                                    {
                                        ParticleSystemHelper.Toggle(false);
                                    }
                                    if (!_mapDragging)
                                    {
                                        if (DragStartEvent != null)
                                            DragStartEvent();
                                    }
                                    _mapDragging = true;
                                    // The previous point moves to the current one on the first
                                    // drag frame, so the first plane delta is zero and the map
                                    // does not jump.
                                    _previousTouchPosition = foundTouch.position;
                                }
                                _momentum = GetPlaneDelta(_previousTouchPosition, foundTouch.position);

                                if (ScrollEvent != null)
                                    ScrollEvent(_momentum, foundTouch.position - _previousTouchPosition);

                                autoScrollStartTime = Time.time;
                                autoScrollEndTime = Time.time + 1;

                                _previousTouchPosition = foundTouch.position;
                                // The per-frame displacement has already gone to ScrollEvent; from
                                // here on _momentum is a velocity for AutoScroll.
                                _momentum /= Time.deltaTime;
                                _mapDragged = true;
                            }
                        }
                        break;
                    case TouchPhase.Ended:
                        // No click after a drag, a pinch or any multi-finger contact; a drag keeps
                        // _mapDragged set so the glide continues once touchCount reaches 0.
                        if (_mapDragged || _zoomed || _multiTouch)
                        {
                            if(_zoomed)
                                Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
                            // Only a multi-finger gesture without drag or pinch restores animation
                            // and particles here; a drag leaves that to AutoScroll.
                            if (!_mapDragged && !_zoomed)
                            {
                                if (CoreBase.Params.FreezeAnimationOnScroll)
                                {
                                    AnimationHelper.AllowSampling = true;
                                }
                                if (CoreBase.Params.FreezeOffectsOnScroll)
                                {
                                    ParticleSystemHelper.Toggle(true);
                                }
                            }
                            _mapDragging = false;
                        }
                        else
                        {
                            Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
                            if (CoreBase.Params.FreezeAnimationOnScroll)
                            {
                                AnimationHelper.AllowSampling = true;
                            }
                            if (CoreBase.Params.FreezeOffectsOnScroll)
                            {
                                ParticleSystemHelper.Toggle(true);
                            }
                            // A tap that stopped a glide is swallowed once, then the flag is
                            // cleared.
                            if (!_ignoreNextClick && _touchArea.Contains(foundTouch.position) && ClickEvent != null)
                                ClickEvent(foundTouch.position);
                            _ignoreNextClick = false;
                        }
                        break;
                    default: break;
                }
            }
        }
        if (Input.touchCount == 2)
        {
            //handling zoom and multidrag
            Touch first = Input.GetTouch(0);
            Touch second = Input.GetTouch(1);
            Rect mapArea = new Rect(0, Screen.bottomOffset, Screen.width, Screen.height);
            if (mapArea.Contains(first.position) && mapArea.Contains(second.position))
            {
                //zoom zoom!!! for mobile
                Vector2 zero = second.position - first.position;

                float currentMagnitude = zero.magnitude;
                
                
                Vector3 pos = Vector3.zero;

                if (_previousMagnitudeSet)
                {
                    // Previous over current distance: fingers spreading from 200 to 250 pixels
                    // give 200 / 250 = 0.8, and pinching in gives a value above 1.
                    if (ZoomEvent != null)
                        ZoomEvent(_previousMagnitude / currentMagnitude);

                    //multidrag
                    pos = GetPlanePosition(((first.position + second.position) / 2));
                    
                    if (ScrollEvent != null)
                        ScrollEvent(pos - _previousMultitouchCenter, Vector3.zero);

                    // The centre is projected again after the zoom and scroll handlers have run,
                    // so a camera change they made shows in the stored centre and is not counted
                    // again next frame.
                    pos = GetPlanePosition(((first.position + second.position) / 2));
                }
                else
                {
                    // The first frame of a pinch only records a baseline and raises no zoom or
                    // scroll.
                    pos = GetPlanePosition(((first.position + second.position) / 2));
                }
                _previousMultitouchCenter = pos;
                _previousMagnitude = currentMagnitude;
                _previousMagnitudeSet = true;
                _zoomed = true;
            }
            if (first.phase == TouchPhase.Ended || second.phase == TouchPhase.Ended)
            {
                if (DragEndEvent != null)
                    DragEndEvent();
            }
        }
        else
        {
            // Any touch count other than two drops the baseline, so the next pinch starts fresh.
            _previousMagnitudeSet = false;
        }

        if (Input.touchCount == 0)
        {
            _zoomed = false;
            AutoScroll();
        }
    }

    Vector3 GetPlanePosition(Vector3 pos)
    {
        // With no main camera, or a ray that misses the plane, the result is Vector3.zero.
        if (!Camera.main)
            return Vector3.zero;
        Ray ray = Camera.main.ScreenPointToRay(pos);

        float dis = 0f;
        if (!plane.Raycast(ray, out dis))
        {
            return Vector3.zero;
        }

        return ray.GetPoint(dis);
    }

    Vector3 GetPlaneDelta(Vector3 pos1, Vector3 pos2)
    {
        // The world displacement on the z = 0 plane between two screen points.
        return GetPlanePosition(pos2) - GetPlanePosition(pos1);
    }

    
}
