/*
 * Checks two static helpers of AllianceCityConvertor with xUnit. The first test checks that
 * ConvertResultCounting undoes ConvertCounting when both get the same arguments, and that the last
 * argument, a rate bonus, lowers the cost. The second test checks how a resource type maps to its
 * four bonus types.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;

public class AllianceCityConvertorTests
{
	[Fact]
	public void CostAndYieldUseTheSameRate ()
	{
		// rate 2, no bonus, factors 4 and 2, halfway through the window: 2 / 3 a unit, 10% cheaper.
		Assert.Equal (18, AllianceCityConvertor.ConvertCounting (30, 5, 10, 0, 2, 4, 2, 1, 0.1, 0));
		// The same nine trailing arguments send the 18 back to the 30, so the cost and the yield
		// must share one rate.
		Assert.Equal (30, AllianceCityConvertor.ConvertResultCounting (18, 5, 10, 0, 2, 4, 2, 1, 0.1, 0));
		// a 50% rate bonus halves the cost
		Assert.Equal (9, AllianceCityConvertor.ConvertCounting (30, 5, 10, 0, 2, 4, 2, 1, 0.1, 50));
	}

	[Fact]
	public void BonusTypesOnlyForExtResources ()
	{
		AllianceCityConvertor.GetBonusTypes (AllianceResourceType.WoodExt, out var speed, out var speed2, out var price, out var max);
		Assert.Equal (AllianceBonusType.ResearchWoodSpeedConversion, speed);
		Assert.Equal (AllianceBonusType.ResearchWoodSpeedConversion2, speed2);
		Assert.Equal (AllianceBonusType.ResearchWoodDecreaseCostConversion, price);
		Assert.Equal (AllianceBonusType.ResearchWoodMaxConversion, max);
		// -1 is not a defined member of the enum, so it gets Undefined; the test checks only speed
		// and max.
		AllianceCityConvertor.GetBonusTypes ((AllianceResourceType) (-1), out speed, out speed2, out price, out max);
		Assert.Equal (AllianceBonusType.Undefined, speed);
		Assert.Equal (AllianceBonusType.Undefined, max);
	}
}
