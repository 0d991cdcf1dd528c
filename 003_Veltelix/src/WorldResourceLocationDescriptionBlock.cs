/// <summary>
/// The description and level of a resource location.
/// </summary>
public class WorldResourceLocationDescriptionBlock : WorldLocationDescriptionBlock
{
	public WorldResourceLocationDescriptionBlock() : base("World/LocationDescriptionBlock")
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
