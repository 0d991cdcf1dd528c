public partial class Game
{
	/// <summary>
	/// Private setter: outside Game the manager can be read but never replaced.
	/// </summary>
	public AllianceCityConversionManager AllianceCityConversionManager { get; private set; }

	partial void CreateAllianceCityConversionManager()
	{
		AllianceCityConversionManager = new AllianceCityConversionManager();
	}
}
