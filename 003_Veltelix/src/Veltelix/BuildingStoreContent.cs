/*
 * Replaces the store content's top border with a 12-unit spacing control.
 */
namespace Veltelix {
public class BuildingStoreContent : global::BuildingStoreContent
{
    protected override void AddTopBorder()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(12));
    }
}
}
