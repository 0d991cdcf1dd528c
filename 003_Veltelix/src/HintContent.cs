using EZData;
using UnityEngine;

/// <summary>
/// The hint itself: a bubble with the target's text over the hint's parent object, above the
/// target, with its arrow pointing down at it.
/// </summary>
public class HintContent : DynamicControl
{
    public const int DefaultWidth = 400;

    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<Vector3> _privateArrowPositionProperty = new Property<Vector3>();

    public HintContent(int depth, HintTarget model) : base("Hint/HintContent")
    {
        _depth = depth;
        Model = model;
        Text = model.Text;
    }

    public HintTarget Model { get; private set; }

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    /// <summary>
    /// Where the arrow sits in the bubble (x over the target).
    /// </summary>
    public Property<Vector3> ArrowPositionProperty { get { return _privateArrowPositionProperty; } }
    public Vector3 ArrowPosition
    {
        get { return ArrowPositionProperty.GetValue(); }
        set { ArrowPositionProperty.SetValue(value); }
    }

    /// <summary>
    /// Builds the bubble under the parent object and places it over the target.
    /// </summary>
    public void Show(GameObject parent)
    {
        InitializeResource();
        if (!Instance)
        {
            return;
        }
        Helper.AttachToParent(Instance.transform, parent.transform);
        Instance.SetActive(true);
        CreateControls();
        IsCreated = true;
        Place(parent.transform);
    }

    /// <summary>
    /// How far the arrow's tip is below the bubble's bottom edge.
    /// </summary>
    protected virtual int GetArrowYOffset()
    {
        return 0;
    }

    private void Place(Transform parent)
    {
        UIWidget widget = UIWidget;
        if (!widget)
        {
            return;
        }
        if (Model.Width > 0)
        {
            widget.width = Model.Width;
        }
        else if (widget.width < DefaultWidth)
        {
            widget.width = DefaultWidth;
        }
        Vector3 targetPosition = Model.Target ? parent.InverseTransformPoint(Model.Target.transform.position) : Vector3.zero;
        targetPosition += Model.Offset;
        // The bubble's bottom edge is over the target, its arrow GetArrowYOffset below that edge.
        int x = Mathf.RoundToInt(targetPosition.x) - widget.width / 2;
        int y = Mathf.RoundToInt(targetPosition.y) - GetArrowYOffset() + widget.height;
        SetPositionAndRect(x, y, -1, -1, false);
        ArrowPosition = new Vector3(0, -widget.height / 2f + GetArrowYOffset(), 0);
    }
}
