/// <summary>
/// Wraps one fixed counselor record; Create hands back the shared ActiveCounselorDataProvider when
/// given the current city's active counselor, otherwise a container-resolved wrapper, or null for
/// null input unless the active counselor is itself null.
/// </summary>
public class CounselorDataProvider : CounselorDataProviderBase
{
	#region Properties

	private readonly Data.CounselorData _counselorData;
	protected override Data.CounselorData CounselorData { get { return _counselorData; } }
	#endregion

	#region Constructor
	public CounselorDataProvider(Data.CounselorData counselorData)
	{
		_counselorData = counselorData;
	}
	#endregion

	public static CounselorDataProviderBase Create(Data.CounselorData counselorData)
	{
		if (counselorData == CoreBase.Game.User.CurrentCity.ActiveCounselor)
		{
			return ActiveCounselorDataProvider.Instance;
		}
		return counselorData != null ? IoCSetup.Resolve<CounselorDataProvider>(counselorData) : null;
	}
}
