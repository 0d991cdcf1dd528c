/*
 * Stacks UIWidgets downward from y = 0, with spacing and optional flexible heights limited by
 * MaxHeight. Start attaches or reuses an EnableEventSender on every widget, and enabling or
 * disabling a child forces a full relayout. Update only keeps the height cache sized to the list,
 * so layout runs solely on forced calls: from Start, from those events, or from external callers.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class WidgetVerticalLayout : MonoBehaviour
{
    [HideInInspector, SerializeField]
    public int[] Spacing;
    [HideInInspector, SerializeField]
    public int[] MinHeights;
    [HideInInspector, SerializeField]
    public bool IsMinHeights;
    [HideInInspector, SerializeField]
    public bool IsLimited;
    [HideInInspector, SerializeField]
    public int MaxHeight;
    [HideInInspector, SerializeField]
    public bool[] Flexible;
    [HideInInspector, SerializeField]
    public bool SkipDisabledWidget;

    public UIWidget[] List;

    /// <summary>
    /// One sender per List slot, filled in Start; IsActiveWidget reads their state while the array
    /// length matches the list.
    /// </summary>
    EnableEventSender[] _senders;


    void Start()
    {
        // Every entry in List is dereferenced here, so each slot must hold a widget when Start
        // runs.
        _senders = new EnableEventSender[List.Length];

        for (int i = 0; i < List.Length; i++)
        {
            _senders[i] = List[i].GetComponent<EnableEventSender>();
            if (_senders[i] == null)
                _senders[i] = List[i].gameObject.AddComponent<EnableEventSender>();

            _senders[i].OnEnabled += ChangeChildEnableHandler;
            _senders[i].OnDisabled += ChangeChildEnableHandler;
        }

        Reposition(true);
    }

    void Update()
    {
        Reposition(false);
    }

    void OnDestroy()
    {
        // Guards against Start never having run, in which case no handlers were subscribed.
        if (_senders == null)
            return;

        for (int i = 0; i < _senders.Length; i++)
        {
            _senders[i].OnEnabled -= ChangeChildEnableHandler;
            _senders[i].OnDisabled -= ChangeChildEnableHandler;
        }
    }

    readonly List<int> _heights = new List<int>();

    void InitHeights(bool force)
    {
        if (!force && _heights.Count == List.Length)
            return;

        if (MinHeights == null || MinHeights.Length != List.Length)
            MinHeights = new int[List.Length];

        _heights.Clear();

        for (int i = 0; i < List.Length; i++)
        {
            // Filling stops at the first null slot, leaving the cache shorter than the list.
            if (List[i] == null)
                return;

            _heights.Add(GetWidgetHeight(i));
        }
    }

    /// <summary>
    /// When SkipDisabledWidget is off, every slot counts as active. Otherwise the sender's
    /// IsEnabled flag is used if the senders match the list, and the widget's isActiveAndEnabled is
    /// used if they do not.
    /// </summary>
    bool IsActiveWidget(int i)
    {
        if (!SkipDisabledWidget)
            return true;

        if( _senders != null && _senders.Length == List.Length )
            return _senders[i].IsEnabled;
        else
            return List[i].isActiveAndEnabled;
    }

    protected void ChangeChildEnableHandler()
    {
        Reposition(true);
    }

    public void Reposition(bool force = false)
    {
        if (List == null || List.Length == 0)
            return;

        InitHeights(force);

        // Non-forced calls end here, so per-frame Update never changes positions.
        if (!force)
            return;

        bool isLimited = IsLimited && MaxHeight > 0 && Flexible != null && Flexible.Length == List.Length;
        int totalHeight = 0;
        int flexibleWidgetQuantity = 0;
        for (int i = 0; i < List.Length; i++)
        {
            int height = GetWidgetHeight(i);
            _heights[i] = height;
            if (!IsActiveWidget(i))
                continue;

            if (i > 0)
                totalHeight += GetSpacing(i - 1);

            if (isLimited && Flexible[i])
                flexibleWidgetQuantity++;
            else
                totalHeight += height;
        }

        int totalSizeExceptFlexibleWidgets = totalHeight;

        int flexibleWidgetHeight = 0;
        if (isLimited && flexibleWidgetQuantity != 0)
        {
            totalHeight = MaxHeight;
            // Example: with MaxHeight 400, fixed content of 250 and three flexible widgets, each
            // flexible widget gets 50 pixels. The integer division drops any remainder.
            flexibleWidgetHeight = (MaxHeight - totalSizeExceptFlexibleWidgets) / flexibleWidgetQuantity;

            if (totalHeight <= totalSizeExceptFlexibleWidgets && flexibleWidgetQuantity > 0)
                CoreBase.LogWarning("WidgetVerticalLayout: problems with flexible widgets");
        }

        PositionWidgets(totalHeight, flexibleWidgetHeight);
    }

    void PositionWidgets(int height,  int flexibleWidgetHeight)
    {
        bool isFlexible = flexibleWidgetHeight != 0;

        int start = 0;
        for (int i = 0; i < List.Length; i++)
        {
            if (!IsActiveWidget(i))
                continue;

            int widgetHeight = GetWidgetHeight(i);

            if (isFlexible && Flexible[i])
            {
                widgetHeight = flexibleWidgetHeight;
                List[i].height = widgetHeight;
            }

            UIWidget widget = List[i];

            if (!widget)
                continue;

            Vector3 pos = widget.transform.localPosition;
            // Each widget's y is set to the running start minus its own height, rounded. Example:
            // with heights 40 and 60 and a gap of 10, the first widget gets y = −40 and the second
            // y = −110.
            pos.y = Mathf.Round(start - widgetHeight);

            widget.transform.localPosition = pos;
            start -= widgetHeight;
            // Spacing is read directly here, so a null Spacing array must not reach this line.
            if (i < Spacing.Length)
                start -= GetSpacing(i);
        }
    }

    int GetWidgetHeight(int i)
    {
        if (List == null || MinHeights == null)
            return 0;

        if (i >= List.Length || i > MinHeights.Length - 1)
            return 0;

        if (!IsActiveWidget(i))
            return 0;

        if (MinHeights[i] > 0 && MinHeights[i] > List[i].height)
            return MinHeights[i];

        return List[i].height;
    }

    int GetSpacing(int i)
    {
        if (Spacing == null)
            return 0;

        if (i < 0 || i >= Spacing.Length)
            return 0;

        return Spacing[i];
    }
}
