/// <summary>
/// The troops guarding a place of power other than the kingdom's own: the same counts as the
/// throne's, in the place of power's layout.
/// </summary>
public class WonderCommonUnitsContent : ThroneCommonUnitsContent
{
	public WonderCommonUnitsContent()
	{
		PrefabName = "WorldWonder/WonderCommonUnitsContent";
	}
}
