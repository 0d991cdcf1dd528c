namespace Data
{
	public interface ITimerData
	{
	}
}
