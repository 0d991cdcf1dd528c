/// <summary>
/// A condition row of the alliance city's founding dialog in its short form; the first row's
/// background grows with every row added under it.
/// </summary>
public class AllianceCityShortConditionControl : AllianceCityConditionControl
{
	/// <summary>Height one row adds to the background.</summary>
	public const int RowHeight = 40;

	public AllianceCityShortConditionControl(string icon, string label, long count, long required, EmptyHandler info = null)
		: base("AllianceCity/AllianceCityShortConditionControl", icon, label, count, required, info)
	{
	}

	public int BackgroundHeight { get; private set; }

	public void AddBackgroundHeight()
	{
		BackgroundHeight += RowHeight;
	}
}
