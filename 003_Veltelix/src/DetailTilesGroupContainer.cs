/// <summary>
/// Groups the tiles of a detail statistics screen; the statistics helper makes it without a
/// prefab, so it is a plain control holding the tiles.
/// </summary>
public class DetailTilesGroupContainer : DynamicControl
{
	public DetailTilesGroupContainer(string prefabName)
		: base(prefabName)
	{
	}
}
