
/// <summary>
/// Loads a fixed council prefab and adds no bindings or behaviour.
/// </summary>
public class CouncilListItemBlob : DynamicControl
{
    public CouncilListItemBlob() : base("BuildingsPanel/Council/CouncilListItemBlob") { }
}
