/// <summary>
/// The description and level of a monster's location.
/// </summary>
public class WorldMonsterLocationDescriptionBlock : WorldLocationDescriptionBlock
{
	public WorldMonsterLocationDescriptionBlock() : base("World/Monsters/WorldMonsterLocationDescriptionBlock")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var location = Data.WorldLocation.Data;
		Description = (string)Language.Locations.Description[(int)location.Type];
		Level = string.Format(Language.Locations_Dialog.Level, location.Level);
	}
}
