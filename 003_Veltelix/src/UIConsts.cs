/// <summary>
/// Sizes and colours the screens share, and the tier number shown on a unit.
/// </summary>
public class UIConsts
{
	public static readonly UIConsts Instance = new UIConsts();

	public int ConnectionErrorDialogHeight = 400;

	public string UserInfoControlAllianceTextColor = "FFF5BB";

	public string UserInfoControlAllianceColor = "FFE49C";

	public string GetTierNumberString(DictionaryInfo.Unit unit)
	{
		return ((int)unit.Tier).ToString();
	}
}
