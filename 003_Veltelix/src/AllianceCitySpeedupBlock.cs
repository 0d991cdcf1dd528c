using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The construction of the alliance city being sped up; nothing shows once the city is no longer
/// under construction.
/// </summary>
public class AllianceCitySpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		var city = CoreBase.Game.User.AllianceCity;
		return city.Status == AllianceCityStatus.Construction ? city.Data : null;
	}
}
