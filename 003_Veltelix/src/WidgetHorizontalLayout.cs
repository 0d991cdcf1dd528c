/*
 * Places UIWidgets left to right, from Start and from every Update in edit mode and play mode. A
 * width cache lets Update skip layout unless a widget's width has changed. Reposition adds up the
 * widths and gaps of the active widgets. In limited mode it either shares the leftover MaxWidth
 * among flexible widgets or shrinks the gaps to fit. PositionWidgets then walks the list from a
 * start point chosen by Pivot and sets each widget's x according to the widget's own pivot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class WidgetHorizontalLayout : MonoBehaviour
{
    [HideInInspector, SerializeField]
    public int[] Spacing;
    [HideInInspector, SerializeField]
    public int[] MinWidths;
    [HideInInspector, SerializeField]
    public bool IsMinWidths;
    [HideInInspector, SerializeField]
    public bool IsLimited;
    [HideInInspector, SerializeField]
    public int MaxWidth;
    [SerializeField, HideInInspector]
    public bool[] Flexible;
    [SerializeField, HideInInspector]
    public bool ReduceSpacing;
    [SerializeField, HideInInspector]
    public bool SkipDisabledWidget;

    public UIWidget[] List;
    public PivotType Pivot = PivotType.Center;

    /// <summary>
    /// Cached width per List slot, used to detect changes between frames; null slots hold 0.
    /// </summary>
    readonly List<int> _widths = new List<int>();

    void Start()
    {
        Reposition(true);
    }

    void Update()
    {
        Reposition(false);
    }

    /// <summary>
    /// Compares the cache against each widget's current width and skips null slots. A change in
    /// list length counts as a change.
    /// </summary>
    bool IsWidthsChange()
    {
        if (_widths.Count != List.Length)
            return true;

        for (int i = 0; i < List.Length; i++)
        {
            if (!List[i])
                continue;

            if (_widths[i] == List[i].width)
                continue;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds only when forced or when the list length has changed. A length mismatch also resets
    /// MinWidths to a zero-filled array of the new length, which discards every configured minimum.
    /// </summary>
    void InitWidths(bool force)
    {
        if (!force && _widths.Count == List.Length)
            return;

        if (MinWidths == null || MinWidths.Length != List.Length)
            MinWidths = new int[List.Length];

        _widths.Clear();

        for (int i = 0; i < List.Length; i++)
            _widths.Add(List[i] ? GetWidgetWidth(i) : 0);
    }

    /// <summary>
    /// Null slots are never active. When SkipDisabledWidget is off, any non-null widget counts,
    /// even if it is disabled.
    /// </summary>
    bool IsActiveWidget(int i)
    {
        if (!List[i])
            return false;

        if (!SkipDisabledWidget)
            return true;

        return List[i].isActiveAndEnabled;
    }

    public void Reposition(bool force = false)
    {
        if (List == null || List.Length == 0)
            return;

        InitWidths(force);

        if (!force && !IsWidthsChange())
            return;

        // Flexible sizing applies only when MaxWidth is positive and Flexible has exactly one flag
        // per list entry.
        bool isLimited = IsLimited && MaxWidth > 0 && Flexible != null && Flexible.Length == List.Length;
        int totalWidth = 0;
        int flexibleWidgetQuantity = 0;
        int spacing = 0;
        bool isFirstActiveWidget = true;
        for (int i = 0; i < List.Length; i++)
        {
            int width = GetWidgetWidth(i);
            _widths[i] = width;
            if (!IsActiveWidget(i))
                continue;

            if (i > 0)
            {
                int sp = GetSpacing(i - 1, isFirstActiveWidget);
                totalWidth += sp;
                // All counted gaps are summed so the spacing reduction below scales them together.
                spacing += sp;
            }

            if (isLimited && Flexible[i])
                flexibleWidgetQuantity++;
            else
            {
                totalWidth += width;
                isFirstActiveWidget = false;
            }
        }

        // Holds the fixed widths plus all counted gaps; flexible widgets contribute nothing here.
        int totalSizeExceptFlexibleWidgets = totalWidth;

        int flexibleWidgetWidth = 0;
        double spacingFactor = 1;
        if (isLimited && flexibleWidgetQuantity != 0)
        {
            totalWidth = MaxWidth;
            // Example: with MaxWidth 500, fixed content of 300 and two flexible widgets, each
            // flexible widget becomes 100 wide. The integer division drops any remainder pixels.
            flexibleWidgetWidth = (MaxWidth - totalSizeExceptFlexibleWidgets) / flexibleWidgetQuantity;

            if (totalWidth <= totalSizeExceptFlexibleWidgets && flexibleWidgetQuantity > 0)
                CoreBase.LogWarning("WidgetHorizontalLayout: problems with flexible widgets");
        }
        else if (IsLimited && ReduceSpacing && totalWidth > MaxWidth && spacing > 0)
        {
            totalWidth = MaxWidth;
            // Gaps shrink by one shared factor so the row fits MaxWidth. Example: widths of 300
            // plus gaps of 40 give 340; with MaxWidth 320 the factor is (320 + 40 − 340) / 40 =
            // 0.5, so the gaps total 20. The factor is floored at 0, so gaps never go negative.
            spacingFactor = Math.Max(0, (double)(MaxWidth + spacing - totalSizeExceptFlexibleWidgets) / spacing);
        }

        PositionWidgets(totalWidth, flexibleWidgetWidth, spacingFactor);
    }

    void PositionWidgets(int width, int flexibleWidgetWidth, double spacingFactor)
    {
        bool isFlexible = flexibleWidgetWidth != 0;

        // Start is the row's left edge relative to this transform. Center puts it at minus half
        // the width, Left at 0, and Right at minus the width. For example, a 320-wide centred row
        // starts at −160.
        int start = -width / 2;
        if (Pivot == PivotType.Left)
            start = 0;
        else if (Pivot == PivotType.Right)
            start = -width;

        bool isFirstActiveWidget = true;
        for (int i = 0; i < List.Length; i++)
        {
            if (!IsActiveWidget(i))
                continue;

            int widgetWidth = GetWidgetWidth(i);

            if (isFlexible && Flexible[i])
            {
                widgetWidth = flexibleWidgetWidth;
                List[i].width = widgetWidth;
            }

            UIWidget widget = List[i];

            if (!widget)
                continue;

            // Scaled gaps are truncated to whole pixels, so several small gaps can lose a little
            // width in total.
            if (i > 0)
                start += (int)(GetSpacing(i - 1, isFirstActiveWidget) * spacingFactor);

            Vector3 pos = widget.transform.localPosition;
            // The widget's own pivot decides where x lands. A left pivot gets the slot start, a
            // centre pivot gets start plus half the width, and a right pivot gets start plus the
            // full width.
            switch (widget.pivot)
            {
                case UIWidget.Pivot.TopLeft:
                case UIWidget.Pivot.Left:
                case UIWidget.Pivot.BottomLeft:
                    pos.x = start;
                    break;
                case UIWidget.Pivot.Top:
                case UIWidget.Pivot.Center:
                case UIWidget.Pivot.Bottom:
                    pos.x = start + widgetWidth / 2;
                    break;
                case UIWidget.Pivot.TopRight:
                case UIWidget.Pivot.Right:
                case UIWidget.Pivot.BottomRight:
                    pos.x = start + widgetWidth;
                    break;
            }

            pos.x = Mathf.Round(pos.x);

            widget.transform.localPosition = pos;

            start += widgetWidth;
            isFirstActiveWidget = false;
        }
    }

    int GetWidgetWidth(int i)
    {
        if( List == null || MinWidths == null )
            return 0;
        
        if (i >= List.Length || i > MinWidths.Length - 1)
            return 0;

        if (!IsActiveWidget(i))
            return 0;

        // A positive minimum overrides a smaller actual width; for example, a minimum of 80 on a
        // 60-wide widget yields 80.
        if (MinWidths[i] > 0 && MinWidths[i] > List[i].width)
            return MinWidths[i];

        return List[i].width;
    }

    /// <summary>
    /// The gap before widget i+1 is Spacing[i]. It counts only when widget i+1 is active. Before
    /// the first active widget it also requires widget i to be active, so hidden leading widgets
    /// add no gap.
    /// </summary>
    int GetSpacing(int i, bool isFirst)
    {
        if (Spacing == null)
            return 0;

        if (i < 0 || i >= Spacing.Length)
            return 0;

        if (!IsActiveWidget(i + 1))
            return 0;

        if (isFirst && !IsActiveWidget(i))
            return 0;

        return Spacing[i];
    }

    public enum PivotType
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
