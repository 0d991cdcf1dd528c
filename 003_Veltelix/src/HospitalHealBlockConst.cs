/// <summary>
/// NGUI-style bracketed color tags used for hospital heal text.
/// </summary>
public class HospitalHealBlockConst
{
	public const string CostOfRecoveryColor = "[E4BB5A]";
	public const string SelectedUnitsColor = "[FFE49C]";
}
