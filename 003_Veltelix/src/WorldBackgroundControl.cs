/// <summary>
/// The framed background of the world map's location dialogs; their blocks stack inside it.
/// </summary>
public class WorldBackgroundControl : BackgroundControl
{
	public WorldBackgroundControl() : base(0, "World/WorldBackground")
	{
	}
}
