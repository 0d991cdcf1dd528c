
/// <summary>
/// Loads the fixed locked-items header prefab and adds no behaviour.
/// </summary>
public class CouncilLockedItemsHeader : DynamicControl
{
    public CouncilLockedItemsHeader() : base("BuildingsPanel/Council/CouncilLockedItemsHeader") { }
}
