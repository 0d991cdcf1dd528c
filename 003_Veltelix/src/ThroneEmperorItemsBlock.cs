/// <summary>
/// Vertical container on the EmptyControl prefab that adds no children of its own beyond its base
/// controls.
/// </summary>
public class ThroneEmperorItemsBlock : VerticalDynamicContent
{
    public ThroneEmperorItemsBlock() : base("EmptyControl", 768)
    {
        _layoutType = LayoutType.Vertical;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
    }
}
