using System.Text;
using Data;

/// <summary>
/// The warriors of a reinforcement, one line per kind of unit.
/// </summary>
public class ReinforceArmyUnitsBlock : WorldLocationTextBlock
{
	public ReinforceArmyUnitsBlock(ReinforceData reinforce) : base(FormatUnits(reinforce), "Embassy/ReinforceArmyUnitsBlock")
	{
	}

	private static string FormatUnits(ReinforceData reinforce)
	{
		var text = new StringBuilder();
		foreach (BattleUnitData unit in reinforce.Units)
		{
			text.Append(DataHelper.GetUnitName(unit.Id)).Append(' ').Append(Helper.FormatNumberWithSeparator(unit.Total)).Append('\n');
		}
		return text.ToString().TrimEnd('\n');
	}
}
