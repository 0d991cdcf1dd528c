namespace Data
{
	/// <summary>
	/// A server countdown (TimerData, SimpleTimerData).
	/// </summary>
	public interface ITimerData
	{
		double RemainingTime { get; }
	}
}
