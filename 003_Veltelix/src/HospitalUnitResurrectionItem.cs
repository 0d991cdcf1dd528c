using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// A fallen unit's row in the hospital's resurrection tab.
/// </summary>
public class HospitalUnitResurrectionItem : HospitalUnitItemBase
{
	public HospitalUnitResurrectionItem(UnitId unitId, long count)
		: base(unitId, count, "BuildingsPanel/Hospital/HospitalUnitResurrectionItem")
	{
	}
}
