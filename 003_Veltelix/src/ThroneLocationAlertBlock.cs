/// <summary>
/// Text block that uses the alert prefab when no other prefab is given.
/// </summary>
public class ThroneLocationAlertBlock : ThroneLocationTextBlock
{
    public ThroneLocationAlertBlock(string text, string prefab = null) : base(text, prefab ?? "World/Throne/ThroneLocationAlertBlock")
    {
    }
}
