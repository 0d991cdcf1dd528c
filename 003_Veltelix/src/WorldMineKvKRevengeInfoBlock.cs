/// <summary>
/// What a revenge location of the war between kingdoms gives.
/// </summary>
public class WorldMineKvKRevengeInfoBlock : WorldLocationTextBlock
{
	public WorldMineKvKRevengeInfoBlock() : base(Language.Locations_Dialog.InfoGoldOfGodsMine_Text, "World/KingdomsBattle/WorldMineKvKRevengeInfoBlock")
	{
	}
}
