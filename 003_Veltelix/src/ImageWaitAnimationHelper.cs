/*
 * Shows a loading spinner over an NGUI widget. StartAnimation runs a coroutine on Ngui.Instance
 * that waits a few frames, then instantiates a cached prefab as the widget's child, offset by half
 * the widget size and scaled to it. The returned AnimationData holds the running coroutine and,
 * once created, the spinner object, so StopAnimation can cancel either stage. CreateWaitAnimation
 * is public and is also called by ImageWaitAnimationWithBwHelper.
 */
using System.Collections;
using UnityEngine;

public class ImageWaitAnimationHelper
{
    /// <summary>
    /// Shared prefab cache. The ! checks use Unity's object test, so a destroyed prefab is loaded
    /// again on the next call.
    /// </summary>
    private static GameObject _resourceWaitAnimation;

    public static AnimationData StartAnimation(UIWidget widget, Vector2 animationPosition = default(Vector2))
    {
        AnimationData data = new AnimationData();
        // Stored before the coroutine starts so StopAnimation can stop it during its waiting
        // frames.
        data.Coroutine = AnimationCoroutine(widget, data, animationPosition);
        Ngui.Instance.StartCoroutine(data.Coroutine);
        return data;
    }
    
    public static void StopAnimation(AnimationData data)
    {
        if (data == null)
        {
            return;
        }
        if (data.Coroutine != null)
        {
            Ngui.Instance.StopCoroutine(data.Coroutine);
        }
        data.Coroutine = null;
        if (data.Animation != null)
        {
            Object.DestroyObject(data.Animation);
        }
        data.Animation = null;
    }

    private static IEnumerator AnimationCoroutine(UIWidget widget, AnimationData data, Vector2 animationPosition)
    {
        // Each yield of null waits one frame, so the spinner appears after five frames.
        for (int i = 5; i > 0; i--)
        {
            // Pause to wait layout
            yield return null; 
        }

        data.Animation = CreateWaitAnimation(widget, animationPosition, widget.depth);
        // Cleared once the coroutine has finished, so a later StopAnimation only destroys the
        // spinner.
        data.Coroutine = null;
    }
    
    public static GameObject CreateWaitAnimation(UIWidget widget, Vector2 animationPosition, int depth)
    {
        if (!_resourceWaitAnimation)
        {
            _resourceWaitAnimation = Resources.Load<GameObject>("GUI/Prefabs/ResourceWaitAnimation");
        }
        Vector2 position = OffsetWaiter(animationPosition, widget);
        GameObject waiter = InstantiateWaiter(widget, position);
        // Null when the prefab failed to load or the widget no longer exists. Nothing is created,
        // and the caller receives null.
        if (waiter == null)
        {
            return null;
        }
        SetupWaiter(widget, waiter, depth);
        return waiter.gameObject;
    }

    public class AnimationData
    {
        public IEnumerator Coroutine;
        public GameObject Animation;
    }

    private static Vector2 OffsetWaiter(Vector2 animationPosition, UIWidget widget)
    {
        Vector2 position = animationPosition.Equals(Vector2.zero) ? Vector2.zero : animationPosition;
        // Shifts by half the widget size according to its anchor, using integer division. For
        // example, a left-anchored widget 201 wide moves x by +100, while a top-anchored one moves
        // y down by half its height.
        if (Helper.IsLeftAnchor(widget))
        {
            position.x += widget.width / 2;
        }
        else if (Helper.IsRightAnchor(widget))
        {
            position.x -= widget.width / 2;
        }
        if (Helper.IsTopAnchor(widget))
        {
            position.y -= widget.height / 2;
        }
        else if (Helper.IsBottomAnchor(widget))
        {
            position.y += widget.height / 2;
        }
        return position;
    }

    private static GameObject InstantiateWaiter(UIWidget widget, Vector2 position)
    {
        if (!_resourceWaitAnimation || !widget)
        {
            return null;
        }
        GameObject waiter = Object.Instantiate(_resourceWaitAnimation);
        // Parented to the widget, so localPosition is relative to the widget and the spinner
        // follows it.
        waiter.transform.parent = widget.transform;
        waiter.transform.localPosition = position;
        waiter.transform.localScale = Vector3.one;
        return waiter;
    }

    private static void SetupWaiter(UIWidget widget, GameObject waiter, int depth)
    {
        UIWidget waiterWidget = waiter.GetComponent<UIWidget>();
        if (!waiterWidget)
        {
            return;
        }
        // Depth comes from the caller: the widget's own depth here, or one above it or its overlay
        // in the black-and-white helper.
        waiterWidget.depth = depth;
        // If both sides are at least 300, the spinner becomes a square twice its prefab width. If
        // either side is at most 100, it becomes 50 by 50; otherwise it keeps its prefab size. For
        // example, a 400 by 320 widget with a 64-wide spinner gets 128 by 128.
        if (widget.width >= 300 && widget.height >= 300)
        {
            int size = 2 * waiterWidget.width;
            waiterWidget.height = size;
            waiterWidget.width = size;
        }
        else if (widget.width <= 100 || widget.height <= 100)
        {
            int size = 50;
            waiterWidget.height = size;
            waiterWidget.width = size;
        }
    }
}
