/// <summary>
/// The monster cannot be attacked: the items it needs are missing.
/// </summary>
public class WorldMonsterLocationErrorBlock : WorldLocationTextBlock
{
	public WorldMonsterLocationErrorBlock() : base(Language.Locations_Dialog.RequiredItemsIsMissing, "World/Monsters/WorldMonsterLocationErrorBlock")
	{
	}
}
