/*
 * Slides a panel up from the bottom edge through three states (hidden, caption only, or expanded
 * over one of two item tables) by animating its local position with NGUI TweenPosition.
 * ShowCaption, Expand, Collapse, Switch and Hide compute a target y from the measured caption and
 * items heights and set _state at once. The movement itself is left to a tween. _activeTab picks
 * which table is measured and raised in panel depth: 0 for Items, 1 for AllianceItems. Most entry
 * points do nothing while CoreBase.Game.IsFast is set, but Hide and Expand do not check it.
 */
using System;
using EZData;
using UnityEngine;

public class ProgressPanel: MonoBehaviour
{
    public enum State
    {
        Hidden,
        CaptionShowed,
        Expanded
    }

    public const int itemHeight = 72;
    public const int maxItemsCount = 5;

    /// <summary>
    /// This is set as soon as a move starts, not when its tween finishes, so it names the target
    /// state.
    /// </summary>
    private State _state;

    public ProgressPanel.State PanelState
    {
        get { return _state; }
    }

    public GameObject Caption;
    public GameObject Items;
    public GameObject AllianceItems;
    public GameObject UpArrow;
    public GameObject DownArrow;
    private int _activeTab = 0;

    public float Duration;
    public AnimationCurve ExpandCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    public AnimationCurve CollapseCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    /// <summary>
    /// When either table repositions its rows, OnTableReposition re-runs the height calculation, so
    /// an expanded panel follows content changes.
    /// </summary>
    public void Awake()
    {
        var itemsTable = Items.GetComponent<UITable>();
        itemsTable.onReposition += OnTableReposition;
        itemsTable = AllianceItems.GetComponent<UITable>();
        itemsTable.onReposition += OnTableReposition;
    }

    /// <summary>
    /// Toggles between caption and expanded for the given tab. A hidden panel stays hidden, but the
    /// tab is still recorded and the depths are updated.
    /// </summary>
    public void Switch(int activeTab)
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }
        _activeTab = activeTab;
        UpdatePanelDepth();
        switch (_state)
        {
            case State.Hidden:
                break;
            case State.CaptionShowed:
                Expand(activeTab);
                break;
            case State.Expanded:
                Collapse();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    // Иначе, когда происходит обновление контента, клик может случиться по сообщениям другой вкладки
    private void UpdatePanelDepth()
    {
        var basePanel = Items.GetComponentInParent<UIPanel>();
        var alliancePanel = AllianceItems.GetComponentInParent<UIPanel>();
        // Depth 1 goes to the active tab's panel and 0 to the other; any tab value other than 0 or
        // 1 leaves both at 0.
        basePanel.depth = _activeTab == 0 ? 1 : 0;
        alliancePanel.depth = _activeTab == 1 ? 1 : 0;
    }

    /// <summary>
    /// Moves to the expanded height of the new tab without changing _state, so it only makes sense
    /// for an already open panel.
    /// </summary>
    public void TweenToTab(int activeTab)
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }
        _activeTab = activeTab;
        UpdatePanelDepth();
        var itemsHeight = GetItemsHeight();
        var height = GetCaptionHeight();
        Tween(new Vector3(0, itemsHeight + height), CollapseCurve);
    }

    public void ShowCaption()
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }
        if (_state != State.Hidden)
        {
            return;
        }
        var height = GetCaptionHeight();
        Tween(new Vector3(0, height), CollapseCurve);
        _state = State.CaptionShowed;
        ShowUpArrow();
    }

    /// <summary>
    /// Slides to y = -2 whether or not IsFast is set; forse replays the tween even when the state
    /// is already Hidden.
    /// </summary>
    public void Hide(bool forse = false)
    {
        if (_state == State.Hidden && !forse)
        {
            return;
        }
        Tween(new Vector3(0, -2), ExpandCurve);
        _state = State.Hidden;
    }

    public void Collapse()
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }
        if (_state != State.Expanded)
        {
            return;
        }
        var height = GetCaptionHeight();
        Tween(new Vector3(0, height), CollapseCurve, ShowUpArrow);
        _state = State.CaptionShowed;
    }

    /// <summary>
    /// The tab and depths are applied before the early return, so an already expanded panel
    /// switches tabs without moving unless forse is set.
    /// </summary>
    public void Expand(int activeTab = 0, bool forse = false)
    {
        _activeTab = activeTab;
        UpdatePanelDepth();
        if (_state == State.Expanded && !forse)
        {
            return;
        }
        var itemsHeight = GetItemsHeight();
        var height = GetCaptionHeight();
        Tween(new Vector3(0, itemsHeight + height), CollapseCurve, ShowDownArrow);
        _state = State.Expanded;
    }

    private float GetItemsHeight()
    {
        var height = NGUIMath.CalculateRelativeWidgetBounds(_activeTab == 0 ? Items.transform: AllianceItems.transform, true).extents.y;
        // extents.y is half the bounds height, so it is doubled and then capped at itemHeight *
        // maxItemsCount = 360. For example, extents 100 gives 200, while extents 250 gives 500,
        // which is capped to 360.
        height = Mathf.Min(itemHeight * maxItemsCount, 2 * height);
        return height;
    }

    public float GetCaptionHeight()
    {
        // Full caption height minus 3; for example, extents.y 20 gives 37.
        return NGUIMath.CalculateRelativeWidgetBounds(Caption.transform).extents.y * 2 - 3;
    }

    private void Tween(Vector3 from, Vector3 to, AnimationCurve curve, Action finished = null)
    {
        if (Game.ClosingGame)
        {
            return;
        }
        // Every call adds a new TweenPosition component; the finish handler below runs the
        // callback and then destroys that component.
        var tweener = gameObject.AddComponent<TweenPosition>();
        tweener.duration = Duration;
        tweener.animationCurve = curve;
        tweener.from = from;
        tweener.to = to;
        tweener.onFinished.Add(new EventDelegate(() =>
        {
            if (finished != null)
            {
                finished();
            }
            Destroy(tweener);
        }));
    }

    private void Tween(Vector3 to, AnimationCurve curve, Action finished = null)
    {
        Tween(transform.localPosition, to, curve, finished);
    }

    private void OnTableReposition()
    {
        if (_state != State.Expanded)
        {
            return;
        }
        var itemsHeight = GetItemsHeight();
        var height = GetCaptionHeight();
        Tween(new Vector3(0, itemsHeight + height), CollapseCurve);
    }

    private void ShowUpArrow()
    {
        UpArrow.SetActive(true);
        // The other arrow is turned off one frame later, so both arrows are active for that one
        // frame.
        Helper.Wait1Frame(() => { DownArrow.SetActive(false); }, "ProgressPanel", false);
    }

    private void ShowDownArrow()
    {
        DownArrow.SetActive(true);
        Helper.Wait1Frame(() => { UpArrow.SetActive(false); }, "ProgressPanel", false);
    }

    public void Test()
    {
        Debug.Log(string.Format("Caption is enabled: {0}",Caption.GetComponent<UIWidget>().enabled));
    }
}
