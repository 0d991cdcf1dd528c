using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// A wounded unit's row in the hospital's healing tab; its kill action opens the dialog that
/// dismisses the unit's wounded.
/// </summary>
public class HospitalUnitItem : HospitalUnitItemBase
{
	public HospitalUnitItem(UnitId unitId, long count)
		: base(unitId, count, "BuildingsPanel/Hospital/HospitalUnitItem")
	{
	}

	/// <summary>
	/// Opens the kill dialog with the row's unit and the count of its wounded (the row's maximum
	/// also holds those a running heal has taken).
	/// </summary>
	public void KillClick()
	{
		long count;
		if (!CoreBase.Game.User.RecoveryUnits.TryGetValue(UnitId, out count))
			return;
		var data = new PanelData { CityId = Data.CityId };
		data.Set("unitId", UnitId);
		data.Set("count", count);
		PanelManager.Instance.OpenPanel(typeof(HospitalKillDialog), data);
	}
}
