/// <summary>
/// The message of a mail that brought an item.
/// </summary>
public class ItemRecieveSystemMailControl : InfoSystemMailControl
{
	public ItemRecieveSystemMailControl(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "ItemRecieveBlock" : prefabName)
	{
	}
}
