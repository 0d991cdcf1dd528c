using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// A wounded unit's row in the hospital's healing tab.
/// </summary>
public class HospitalUnitItem : HospitalUnitItemBase
{
	public HospitalUnitItem(UnitId unitId, long count)
		: base(unitId, count, "BuildingsPanel/Hospital/HospitalUnitItem")
	{
	}
}
