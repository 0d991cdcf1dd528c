/// <summary>
/// The description of an alliance city on the world map.
/// </summary>
public class WorldAllianceCityLocationDescriptionBlock : WorldLocationDescriptionBlock
{
	public WorldAllianceCityLocationDescriptionBlock() : base("World/AllianceCity/WorldAllianceCityLocationDescriptionBlock")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Description = Language.ClanCity.DescriptionClanCity;
		Level = string.Format(Language.Locations_Dialog.Level, Data.WorldLocation.Data.Level);
	}
}
