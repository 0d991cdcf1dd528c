/// <summary>
/// Static header control for the elder teleport conditions view.
/// </summary>
public class ElderTeleportConditionsHeader : DynamicControl
{
	public ElderTeleportConditionsHeader()
		: base("World/ElderTeleport/ElderTeleportConditionsHeader")
	{
	}
}
