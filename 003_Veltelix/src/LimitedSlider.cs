/*
 * Caps a slider's value at mMaxValue, in the range 0..1, and can mark that cap with
 * mLimitedSprite. Every value set is clamped. Changing maxValue re-clamps the current value and
 * moves the marker, and start-up and ForceUpdate also move it. The marker is hidden when the cap
 * is 1 or more or there is no foreground. Otherwise it is placed either along the foreground's
 * width or, with mExtLimiterPosition, between the border-inset edges of the foreground, background
 * or this widget.
 */
using UnityEngine;

public class LimitedSlider : UISlider
{
    [SerializeField] private UISprite mLimitedSprite;

    [SerializeField] private Vector3 mLimitedOffset;

    [SerializeField] private bool mExtLimiterPosition;

    [HideInInspector]
    [SerializeField]
    [Range(0f, 1f)]
    private float mMaxValue = 1f;

    protected override void OnStart()
    {
        base.OnStart();
        UpdateLimitedPosition();
    }

    public override float value
    {
        get
        {
            return base.value;
        }
        set
        {
            // With mMaxValue 0.6, setting 0.9 stores 0.6 and setting -0.2 stores 0.
            base.value = Mathf.Clamp(value, 0f, mMaxValue);
        }
    }

    public virtual float maxValue
    {
        get
        {
            return mMaxValue;
        }
        set
        {
            mMaxValue = value;
            // Reassigning the value runs the setter, so a lower cap pulls the value down. For
            // example, value 0.8 with a new cap of 0.5 becomes 0.5.
            this.value = this.value;
            UpdateLimitedPosition();
        }
    }

    public override void ForceUpdate()
    {
        base.ForceUpdate();
        UpdateLimitedPosition();
    }

    private void UpdateLimitedPosition()
    {
        if (!mLimitedSprite)
        {
            return;
        }

        if ((maxValue >= 1f) || (mFG == null))
        {
            mLimitedSprite.gameObject.SetActive(false);
            return;
        }

        mLimitedSprite.gameObject.SetActive(true);

        if (mExtLimiterPosition)
        {
            UpdateLimiter();
        }
        else
        {
            // Builds a local point at left + width * cap on x and at the vertical middle on y,
            // each minus the foreground's local offset, then converts it to world space. For
            // example, left -100, width 200 and cap 0.25 give x = -50 before the offset.
            mLimitedSprite.transform.position = mFG.transform.TransformPoint(new Vector3(mFG.left + (mFG.width * mMaxValue) - mFG.transform.localPosition.x, mFG.top - (mFG.height / 2) - mFG.transform.localPosition.y, 0f));
            // The inspector offset and the base slider's thumbOffset are added in local space
            // after the world placement.
            mLimitedSprite.transform.localPosition += mLimitedOffset + thumbOffset;
        }
    }

    private void UpdateLimiter()
    {
        Vector3[] corners = GetCornersForLimiter();

        if (corners == null)
        {
            return;
        }

        if (isHorizontal)
        {
            Vector3 posTop = Vector3.Lerp(corners[0], corners[1], 0.5f);
            Vector3 posBottom = Vector3.Lerp(corners[2], corners[3], 0.5f);

            // Corners 0-1 and 2-3 form the left and right edges in NGUI corner order, so this
            // lerps left to right by the cap, or by 1 - cap when inverted. Vertical sliders leave
            // the marker where it was.
            Vector3 worldPos = Vector3.Lerp(posTop, posBottom, isInverted ? (1f - maxValue) : maxValue);
            SetLimiterPosition(worldPos);
        }
    }

    private Vector3[] GetCornersForLimiter()
    {
        UIWidget widget = null;

        // This widget's own bounds are needed only when there is no foreground and no background,
        // or when UseSelfBounds is set. The method returns null if this widget is missing.
        if (((mFG == null) && (mBG == null)) || UseSelfBounds)
        {
            widget = GetComponent<UIWidget>();
            if (!widget)
            {
                return null;
            }
        }

        Vector3[] worldPosWidgetCorners;
        Vector4 border;
        Transform cachedTransform;
        if ((mFG != null) && !UseSelfBounds)
        {
            // Corners start in the chosen widget's local space and become world positions only
            // after the border inset and the loop below.
            worldPosWidgetCorners = mFG.localCorners;
            border = mFG.border;
            cachedTransform = mFG.cachedTransform;
        }
        else if ((mBG != null) && !UseSelfBounds)
        {
            worldPosWidgetCorners = mBG.localCorners;
            border = mBG.border;
            cachedTransform = mBG.cachedTransform;
        }
        else
        {
            worldPosWidgetCorners = widget.localCorners;
            border = widget.border;
            cachedTransform = widget.cachedTransform;
        }

        // The border (left, bottom, right, top) insets the corners. For example, a border of (10,
        // 4, 10, 4) on a 200-wide widget leaves a 180-wide span.
        worldPosWidgetCorners[0].x += border.x;
        worldPosWidgetCorners[1].x += border.x;
        worldPosWidgetCorners[2].x -= border.z;
        worldPosWidgetCorners[3].x -= border.z;

        worldPosWidgetCorners[0].y += border.y;
        worldPosWidgetCorners[1].y -= border.w;
        worldPosWidgetCorners[2].y -= border.w;
        worldPosWidgetCorners[3].y += border.y;

        for (int i = 0; i < 4; i++)
        {
            worldPosWidgetCorners[i] = cachedTransform.TransformPoint(worldPosWidgetCorners[i]);
        }

        return worldPosWidgetCorners;
    }

    private void SetLimiterPosition(Vector3 worldPos)
    {
        Transform parent = mLimitedSprite.transform.parent;
        if (parent != null)
        {
            worldPos = parent.InverseTransformPoint(worldPos);
            // In the parent's space the point is rounded to whole units with z set to 0, and
            // assignment is skipped when the position is already nearly equal.
            worldPos.x = Mathf.Round(worldPos.x);
            worldPos.y = Mathf.Round(worldPos.y);
            worldPos.z = 0f;

            if (!NGUIMath.IsEqual(worldPos, mLimitedSprite.transform.localPosition))
            {
                mLimitedSprite.transform.localPosition = worldPos;
            }
        }
        else
        {
            if (!NGUIMath.IsEqual(worldPos, mLimitedSprite.transform.position))
            {
                mLimitedSprite.transform.position = worldPos;
            }
        }

        // mLimitedOffset is added in local space after placement.
        mLimitedSprite.transform.localPosition += mLimitedOffset;
    }
}
