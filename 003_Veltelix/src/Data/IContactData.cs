namespace Data
{
	public interface IContactData
	{
	}
}
