namespace Data
{
	public interface IUnitData
	{
	}
}
