/// <summary>
/// The healing or resurrection running in the current city's hospital (the panel's queue key).
/// </summary>
public class HospitalSpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		return DataHelper.GetHospitalQueueData(CoreBase.Game.User.CurrentCityId, Data.QueueKey);
	}
}
