/// <summary>
/// The tile view of a statistics category; StatisticGroupType names its groups of tiles.
/// </summary>
public class DetailStatistics : DynamicControl
{
	public enum StatisticGroupType
	{
	}
}
