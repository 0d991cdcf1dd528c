/// <summary>
/// The message of a clan management mail, with the clan to view (PanelData "alliance_id").
/// </summary>
public class InfoViewSystemMailControl : InfoSystemMailControl
{
	public InfoViewSystemMailControl(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "InfoViewBlock" : prefabName)
	{
	}
}
