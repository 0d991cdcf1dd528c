namespace Data
{
	/// <summary>
	/// A server countdown (TimerData, SimpleTimerData), as the managers' per-second clock checks
	/// it: Fired is set once the remaining time has run out.
	/// </summary>
	public interface ITimerData
	{
		double RemainingTime { get; }

		bool Fired { get; set; }
	}
}
