/// <summary>
/// A block of the VIP screen; the screen refreshes each of its blocks when the VIP status changes.
/// </summary>
public abstract class VipAccountBaseBlock : DynamicControl
{
	protected VipAccountBaseBlock(string prefabName) : base(prefabName)
	{
	}

	public abstract void UpdateBlock();
}
