namespace Data
{
	/// <summary>
	/// A hero or a counselor of the player (HeroData, CounselorData); HumanDataProvider.Create
	/// picks the provider by the class.
	/// </summary>
	public interface IHumanData
	{
	}
}
