/// <summary>
/// The list of the bonuses of the winner's title; the mail adds one item a bonus.
/// </summary>
public class ThroneWinnerDignityBonusesSystemMailControl : SystemCommonBlock
{
	public ThroneWinnerDignityBonusesSystemMailControl() : base("ThroneWinner/ThroneWinnerDignityBonusesSystemMailControl")
	{
	}
}
