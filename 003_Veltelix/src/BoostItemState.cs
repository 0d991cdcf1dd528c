/// <summary>
/// State of a boost tile (BaseItem.State) beyond the ItemConst.State ones: the tile in the
/// favourites list, which shows the favourite button.
/// </summary>
public static class BoostItemState
{
	public const int FavoriteButton = BaseItem.ALLIANCE_SPEEDUP_STATE + 1;
}
