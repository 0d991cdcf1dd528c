/*
 * Checks how ReportBonusItemValues settles a side's value when Info and Required values are mixed:
 * Required values add up and Info values are dropped, whatever order they arrive in. A side that
 * was never given a value reads back as null.
 */
using Assets.Core.Scripts.Helpers.ReportBonuses;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using Xunit;

public class ReportsTests
{
	[Fact]
	public void RequiredBonusWinsOverInfoWhateverTheOrder ()
	{
		var values = new ReportBonusItemValues ();
		values.AddValue (ReportBonus.Side.Self, 5, ReportBonusValueType.Info);
		values.AddValue (ReportBonus.Side.Self, 3, ReportBonusValueType.Info);
		values.AddValue (ReportBonus.Side.Self, 10, ReportBonusValueType.Required);
		values.AddValue (ReportBonus.Side.Self, 2, ReportBonusValueType.Info);
		values.AddValue (ReportBonus.Side.Self, 4, ReportBonusValueType.Required);
		// The expected 14 is 10 + 4, the two Required values. The Info values 5, 3 and 2 count for
		// nothing, even though some come before and between them.
		Assert.Equal (14f, (float)values.GetValue (ReportBonus.Side.Self).Value);
		Assert.Equal (ReportBonusValueType.Required, values.GetValue (ReportBonus.Side.Self).Value.Type);
		// the other side was never given a value
		Assert.Null (values.GetValue (ReportBonus.Side.Enemy));
	}
}
