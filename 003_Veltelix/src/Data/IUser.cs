namespace Data
{
	/// <summary>
	/// A player as the screens show him: the local User and a UserData from the server both are
	/// one.
	/// </summary>
	public interface IUser
	{
		int Id { get; }

		string Name { get; }

		string Photo { get; }

		int CityLevel { get; }

		double PowerTotal { get; }

		AllianceData Alliance { get; }
	}
}
