namespace Data
{
	public interface IUser
	{
	}
}
