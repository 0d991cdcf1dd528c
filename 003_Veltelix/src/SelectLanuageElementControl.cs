/// <summary>
/// Tile for one language in the alliance search's language filter.
/// </summary>
public class SelectLanuageElementControl : SearchFilterElementControl
{
	public SelectLanuageElementControl(SearchModel model, bool isTileActive)
		: base(model, isTileActive)
	{
	}
}
