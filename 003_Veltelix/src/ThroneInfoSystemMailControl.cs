/// <summary>
/// The message of a throne or wonder system mail.
/// </summary>
public class ThroneInfoSystemMailControl : InfoSystemMailControl
{
	public ThroneInfoSystemMailControl(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "ThroneInfoBlock" : prefabName)
	{
	}
}
