/// <summary>
/// Maps each read-only property to one literal key in Language.listId and returns the value stored
/// there, cast to string. The class declares no fields, so instances are interchangeable. Every
/// read repeats the lookup, which means a property reflects listId as it is at that moment, and the
/// properties can be read in any order. If a key holds a value of another type, the explicit
/// (string) cast throws InvalidCastException, so a wrongly typed entry surfaces at the property
/// that reads it. To add a label, add one more property with its key, written in the same one-line
/// form.
/// </summary>
public class XRewardForBuildingsImprovement
{
	public string CapacityOfLazaret => (string)Language.listId["id2259"];

	public string CraftSpeed => (string)Language.listId["id1002"];

	public string DecreaseOfMarketFee => (string)Language.listId["id1004"];

	public string DefenceCityBonus => (string)Language.listId["id1001"];

	public string Dominance => (string)Language.listId["id13570"];

	public string FoodCapacity => (string)Language.listId["id1007"];

	public string FoodProductionHour => (string)Language.listId["id1006"];

	public string HeroXp => (string)Language.listId["id990"];

	public string HeroXpGainBonus => (string)Language.listId["id1017"];

	public string IncreasedRadarRange => (string)Language.listId["id996"];

	public string IncreasedTransformationSpeed => (string)Language.listId["id13758"];

	public string MarchesNumber => (string)Language.listId["id994"];

	public string MaximumAleReceived => (string)Language.listId["id13272"];

	public string MaximumPlatesReceived => (string)Language.listId["id13275"];

	public string MaximumSteelReceived => (string)Language.listId["id13274"];

	public string MaximumThoriarsReceived => (string)Language.listId["id13276"];

	public string MaximumTimberReceived => (string)Language.listId["id13273"];

	public string MaxNumberOfReinforce => (string)Language.listId["id995"];

	public string MaxSizeOfResourcesHe => (string)Language.listId["id1003"];

	public string MetalCapacity => (string)Language.listId["id1013"];

	public string MetalProductionHour => (string)Language.listId["id1012"];

	public string NumberOfSoldiersInAssault => (string)Language.listId["id6313"];

	public string NumberOfUnitsInTrain => (string)Language.listId["id1005"];

	public string NumberResourcesSent => (string)Language.listId["id13271"];

	public string Power => (string)Language.listId["id991"];

	public string ReducedTransformationCost => (string)Language.listId["id13759"];

	public string ResearchSpeed => (string)Language.listId["id992"];

	public string ResourceCapacityFood => (string)Language.listId["id997"];

	public string ResourceCapacityMetall => (string)Language.listId["id1000"];

	public string ResourceCapacityStone => (string)Language.listId["id999"];

	public string ResourceCapacityWood => (string)Language.listId["id998"];

	public string SilverCapacity => (string)Language.listId["id1016"];

	public string SilverProductionHour => (string)Language.listId["id1015"];

	public string SpeedCombiningRunes => (string)Language.listId["id14605"];

	public string SpeedOfCaravans => (string)Language.listId["id3295"];

	public string SpeedOfRecovery => (string)Language.listId["id2260"];

	public string StoneCapacity => (string)Language.listId["id1011"];

	public string StoneProductionHour => (string)Language.listId["id1010"];

	public string UnitsInMarch => (string)Language.listId["id993"];

	public string UnitsTrainingSpeedUp => (string)Language.listId["id1014"];

	public string WoodCapacity => (string)Language.listId["id1009"];

	public string WoodProductionHour => (string)Language.listId["id1008"];
}
