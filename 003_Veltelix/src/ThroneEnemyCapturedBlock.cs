/// <summary>
/// Control that only loads the enemy-captured throne prefab and holds no state.
/// </summary>
public class ThroneEnemyCapturedBlock : DynamicControl
{
    public ThroneEnemyCapturedBlock() : base("World/Throne/ThroneEnemyCapturedBlock") { }
}
