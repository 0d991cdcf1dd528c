namespace Data
{
	public interface IHumanData
	{
	}
}
