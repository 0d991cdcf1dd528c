/// <summary>
/// The healing running in the current city's hospital.
/// </summary>
public class HospitalSpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		return DataHelper.GetRecoveryQueueData(CoreBase.Game.User.CurrentCityId);
	}
}
