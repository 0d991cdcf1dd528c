/// <summary>
/// The hint that no kingdom has scored yet, shown after a day or the war is over with no points.
/// </summary>
public class KingdomsCompetitionZeroValuesHintBlock : DynamicControl
{
	public KingdomsCompetitionZeroValuesHintBlock() : base("Competitions/Kingdom/KingdomsCompetitionZeroValuesHintBlock")
	{
	}

	public void TryShow()
	{
		Visible = true;
	}

	/// <summary>
	/// The hint's close button.
	/// </summary>
	public void CloseClick()
	{
		Visible = false;
	}
}
