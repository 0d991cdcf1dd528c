/// <summary>
/// The message of a withdrawal mail, with its details.
/// </summary>
public class InfoDetalSystemMailControl : InfoSystemMailControl
{
	public InfoDetalSystemMailControl(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "InfoDetalBlock" : prefabName)
	{
	}
}
