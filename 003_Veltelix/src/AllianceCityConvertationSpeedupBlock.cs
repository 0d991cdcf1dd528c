using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// The alliance city conversion into one result resource being sped up.
/// </summary>
public class AllianceCityConvertationSpeedupBlock : QueueSpeedupBlock
{
	private readonly AllianceResourceType _resultResourceType;

	public AllianceCityConvertationSpeedupBlock(AllianceResourceType resultResourceType)
	{
		_resultResourceType = resultResourceType;
	}

	protected override TimerData GetQueueData()
	{
		AllianceCityConversionData conversion;
		return CoreBase.Game.User.AllianceCity.Conversions.TryGetValue(_resultResourceType, out conversion) ? conversion : null;
	}
}
