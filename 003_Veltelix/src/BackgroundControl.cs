/*
 * Background control with flexible width and height whose inner content node keeps an equal
 * padding on both sides: every rect change resizes the content width to match.
 */
using UnityEngine;

/// <summary>
/// контрол для отображения пустого диалога - заголовок и квадрат под контент
/// </summary>
public class BackgroundControl : DynamicControl
{
    private readonly int _paddings;

    public BackgroundControl() : this(0) { }
    public BackgroundControl(int padding, string prefabName = null)
        : base(string.IsNullOrEmpty(prefabName) ? "BackgroundControl" : prefabName)
    {
        _paddings = padding;

        IsFlexibleHeight = IsFlexibleWidth = true;
        RequireContextBinding = false;
    }

    public override Transform ContentTransform
    {
        get { return Find("content"); }
    }

    protected override void RectChanged()
    {
        base.RectChanged();

        UIWidget contentWidget = ContentTransform.GetComponent<UIWidget>();
        // Example: a width of 600 with a padding of 20 gives a content width of 560.
        contentWidget.width = UIWidget.width - 2*_paddings;
    }
}
