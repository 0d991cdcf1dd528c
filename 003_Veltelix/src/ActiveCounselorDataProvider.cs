/// <summary>
/// Supplies counselor data from the current city's active counselor, re-read on every access,
/// through one shared instance resolved lazily from the container.
/// </summary>
public class ActiveCounselorDataProvider : CounselorDataProviderBase
{
	#region Properties
	private static ActiveCounselorDataProvider _instance;

	public static ActiveCounselorDataProvider Instance 
	{
		get { return _instance ?? (_instance = IoCSetup.Resolve<ActiveCounselorDataProvider>()); }
	}

	protected override Data.CounselorData CounselorData { get { return CoreBase.Game.User.CurrentCity.ActiveCounselor; } }
	#endregion
}
