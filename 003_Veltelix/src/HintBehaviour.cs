/*
 * Pools pop-up hint objects and lays one out above a target widget. Create builds the pool on its
 * first call and takes a hint from it. It then parents the hint to the target and calls
 * UpdateHint. UpdateHint places the hint at the target's top edge, shifts the label to stay inside
 * the panel's width, raises depths above the target and refreshes anchors. Hide returns a hint to
 * the pool, which deactivates it and moves it under a shared HintPool object. The pool is static,
 * so all hints share it.
 */
using UnityEngine;
using System;

public class HintBehaviour : MonoBehaviour
{
    public UISprite Back;
    public UISprite Arrow;
    public UILabel Label;
    public UIWidget Target;
    private UIPanel _selfPanel;
    protected static PoolHelper<HintBehaviour> hintPool;
    protected static Transform PoolTransform;
    private const int HINT_POOL_SIZE = 2;
    /// <summary>
    /// Set to false by InitPool so the pool and its holder object are built only once.
    /// </summary>
    protected static bool needInitPool = true;

    public static HintBehaviour Create(UIWidget target, string text, int skipClipDepth = 0)
    {
        if (needInitPool)
            InitPool();

        var newHint = hintPool.Pop();
        // The hint is parented here and again inside UpdateHint, which also handles later
        // retargeting.
        newHint.transform.parent = target.transform;
        newHint.transform.localScale = Vector3.one;
        newHint.UpdateHint(target, text, skipClipDepth);

        return newHint;
    }

    protected static void InitPool()
    {
        needInitPool = false;
        PoolTransform = new GameObject("HintPool").transform;
        hintPool = new PoolHelper<HintBehaviour>(
            (hint) => {
                // Returned hints are hidden and gathered under the HintPool object.
                hint.gameObject.SetActive(false);
                hint.transform.parent = PoolTransform;
            },
            null,
            () => {
                // New hints are built from the HintPrefab resource and start under the location UI
                // panel until Create reparents them.
                GameObject newObj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GUI/Prefabs/HintPrefab"));
                newObj.transform.parent = LocationUIController.Panel.gameObject.transform;
                return newObj.GetComponent<HintBehaviour>();
            },
            (hint) => {
                UnityEngine.Object.Destroy(hint.gameObject);
            },
            HINT_POOL_SIZE
        );
    }

    public static void Hide(HintBehaviour hint)
    {
        hintPool.Push(hint);
    }

    public void UpdateHint(UIWidget target, string text, int skipClipDepth = 0)
    {
        // The hint stays inactive while it is rebuilt and is shown again just before its anchors
        // update.
        gameObject.SetActive(false);
        // Target must be set before SetupClippingSkip and UpdateSprites, because both read its
        // depth.
        Target = target;

        SetupClippingSkip(skipClipDepth);

        transform.parent = target.transform;
        Vector2 pivotOffset = NGUIMath.GetPivotOffset(target.pivot);

        Vector3 localPosition = Vector3.zero;
        // For a pivot offset y of 0 at the bottom and 1 at the top, this lands on the target's top
        // edge. For example, a Center pivot with height 40 gives y = 20.
        localPosition.y = target.height * (1f - pivotOffset.y);
        localPosition.x = -NGUIMath.GetPivotOffsetNormalized(target.pivot).x * target.width;

        // Rounding keeps the hint on whole units.
        localPosition.x = Mathf.Round(localPosition.x);
        localPosition.y = Mathf.Round(localPosition.y);
        transform.localPosition = localPosition;

        Arrow.pivot = UIWidget.Pivot.Bottom;
        Arrow.transform.localPosition = Vector3.zero;
        Arrow.transform.localRotation = Quaternion.identity;
        Arrow.flip = UISprite.Flip.Nothing;

        Label.text = text;
        Label.pivot = UIWidget.Pivot.Bottom;
        float labelXOffset = 0f;
        // if (label exit border) { fix it (move right or left) }
        Vector3 targetPostiton = target.transform.localPosition;
        // When the label would run past the panel's half-width, it is shifted sideways.
        if (targetPostiton.x - target.width / 2f - Label.width / 2f < -target.panel.width / 2f)
        {
            // The target's local x is compared with the panel's half-width. For example, with a
            // panel 800 wide, target x -350, width 100 and label width 200, the left edge is -500
            // < -400, so the offset is -(400 - 500) = 100 and the label shifts right.
            labelXOffset = -(target.panel.width / 2f - Math.Abs(targetPostiton.x - target.width / 2f - Label.width / 2f));
        }
        else if (targetPostiton.x + target.width / 2f + Label.width / 2f > target.panel.width / 2f)
        {
            // This mirrors the left case. With target x 350 and the same sizes, the right edge is
            // 500 > 400, so the offset is 400 - 500 = -100.
            labelXOffset = target.panel.width / 2f - Math.Abs(targetPostiton.x + target.width / 2f + Label.width / 2f);
        }
        // The label sits 18 units above the hint's origin, plus the sideways correction.
        Label.transform.localPosition = new Vector3(labelXOffset, 18f);

        UpdateSprites();

        gameObject.SetActive(true);
        UpdateAnchors();
    }

    protected virtual void UpdateSprites()
    {
        // Depths of +200, +201 and +202 stack the back, arrow and label above the target in that
        // order.
        Back.depth = Target.depth + 200;
        Arrow.depth = Target.depth + 201;
        Label.depth = Target.depth + 202;
    }

    protected virtual void UpdateAnchors()
    {
        Label.UpdateAnchors();
        Back.UpdateAnchors();
    }

    protected virtual void SetupClippingSkip(int skipClipDepth)
    {
        // Values below 1 remove any panel added earlier, together with a Rigidbody on this object.
        // Values of 1 or more need a target.
        if (skipClipDepth < 1)
        {
            if (_selfPanel)
            {
                Destroy(_selfPanel);
                _selfPanel = null;
                Rigidbody rigidBody = GetComponent<Rigidbody>();
                if (rigidBody)
                {
                    Destroy(rigidBody);
                }
            }
            return;
        }

        // Without a target there is no depth to derive, so no panel is set up.
        if (!Target)
            return;

        if (!_selfPanel)
            _selfPanel = gameObject.AddComponent<UIPanel>();

        _selfPanel.depth = Target.depth + 200;
        // Always true at this point, because values below 1 returned earlier.
        _selfPanel.skipClipDepth = skipClipDepth != 0;
        // The panel is rebuilt, marked dirty and updated immediately instead of waiting for its
        // own update.
        _selfPanel.RebuildAllDrawCalls();
        _selfPanel.SetDirty();
        _selfPanel.Update();
    }
}
