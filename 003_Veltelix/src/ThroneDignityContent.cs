/// <summary>
/// Lays out a flexible-size panel body: the TopBorder hook adds nothing here, then a 17-unit top
/// spacer, then the resolved dignity list. Subclasses can override either hook.
/// </summary>
public class ThroneDignityContent : DynamicControl
{
    public ThroneDignityContent() : base("EmptyControlWithBackground")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;

        TopBorder();
        AddTopSpacing();
        AddChild<ThroneDignityListContent>(IoCSetup.Resolve<ThroneDignityListContent>());
    }

    /// <summary>
    /// Метод создания элементов сверху
    /// </summary>
    protected virtual void TopBorder()
    {
    }

    /// <summary>
    /// Метод создания верхнего отступа
    /// </summary>
    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(17));
    }
}
