using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// The march being sped up (QueueKey of the panel data); raises DirectionEvent whenever the
/// march's direction changes, so the panel can show mining or fighting instead.
/// </summary>
public class MarchSpeedupBlock : QueueSpeedupBlock
{
	private MarchDirection _direction;

	public event ParameterHandler<MarchDirection> DirectionEvent;

	protected override TimerData GetQueueData()
	{
		MarchData march = DataHelper.GetMarchData(Data.CityId, Data.QueueKey);
		if (march != null && march.Direction != _direction)
		{
			_direction = march.Direction;
			if (DirectionEvent != null)
			{
				DirectionEvent(_direction);
			}
		}
		return march;
	}
}
