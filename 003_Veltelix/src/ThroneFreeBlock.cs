/// <summary>
/// Control that only loads the free throne prefab and holds no state.
/// </summary>
public class ThroneFreeBlock : DynamicControl
{
    public ThroneFreeBlock() : base("World/Throne/ThroneFreeBlock") { }
}
