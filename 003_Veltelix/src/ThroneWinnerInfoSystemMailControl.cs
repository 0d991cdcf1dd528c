/// <summary>
/// The message of the mail that names the throne's winner.
/// </summary>
public class ThroneWinnerInfoSystemMailControl : InfoSystemMailControl
{
	public ThroneWinnerInfoSystemMailControl(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "ThroneWinner/ThroneWinnerInfoBlock" : prefabName)
	{
	}
}
