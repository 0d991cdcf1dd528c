/*
 * Vertical wrapper that, once its controls are created, adds one StorehouseArmorsBlockContent
 * built from the armor category filter given to the constructor.
 */
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class StorehouseArmorsBlock : VerticalDynamicContent
{
    private StorehouseArmorsBlockContent _content;
    private readonly ArmorCategory[] _armorsFilter;

    public StorehouseArmorsBlock(ArmorCategory[] armorsFilter) : base("EmptyControl", 768)
    {
        _layoutType = LayoutType.Vertical;
        _armorsFilter = armorsFilter;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _content = IoCSetup.Resolve<StorehouseArmorsBlockContent>(_armorsFilter);
        AddChild(_content);
    }
}
