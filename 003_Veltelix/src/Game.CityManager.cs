public partial class Game
{
	public CityManager CityManager { get; private set; }

	partial void CreateCityManager()
	{
		CityManager = new CityManager();
		// Of the managers built in these parts, only this one gets Init right after construction.
		CityManager.Init();
	}
}
