/// <summary>
/// A town bonus statistics row: which bonuses it lists.
/// </summary>
public class TownBonusStatisticsItem
{
	public enum BonusType
	{
		Buildings,
		Research
	}
}
