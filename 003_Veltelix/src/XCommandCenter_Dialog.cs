/// <summary>
/// Exposes the command-center dialog's captions and messages as read-only string properties, each
/// looking up a fixed key in the shared Language.listId table. Nothing is cached: every get repeats
/// the lookup and the cast, so a caller sees whatever text the table holds at that moment. A stored
/// value that is not a string makes the cast throw InvalidCastException, while a null value comes
/// back as null.
/// </summary>
public class XCommandCenter_Dialog
{
	/// <summary>
	/// The instance keeps no state of its own, so any number of instances return identical text for
	/// the same table contents.
	/// </summary>
	public XCommandCenter_Dialog()
	{
	}

	/// <summary>
	/// The garrison and march counts use separate keys, so their texts are read independently of
	/// each other.
	/// </summary>
	public string CommonCountUnitsInGarrison => (string)Language.listId["id8165"];

	public string CommonCountUnitsInMarch => (string)Language.listId["id8164"];

	public string Connected_Win_Name_CancelMarch => (string)Language.listId["id3312"];

	public string GarrisonsIsForcesEngagedInResourceProductionInLocationsOrSentInReinforcementToOtherPlayers => (string)Language.listId["id2746"];

	public string HereAreDisplayedReinforcementsSentToYouByOtherJarlsAtThisMomentNoReinforcement => (string)Language.listId["id2852"];

	public string HereIsCompleteInformationOnNumberOfForcesInYourCityTakingIntoAccountReceivedReinforcements => (string)Language.listId["id2619"];

	public string NoForces => (string)Language.listId["id3311"];

	public string NoGarrisons => (string)Language.listId["id6315"];

	public string NoMarches => (string)Language.listId["id6314"];

	public string NumberOfForces => (string)Language.listId["id2749"];

	public string OnslaughtOnTownOfJarlN => (string)Language.listId["id6249"];

	public string OwnerOfCity => (string)Language.listId["id2748"];

	public string PlayerAttackedInvaders => (string)Language.listId["id7962"];

	public string PlayerHas => (string)Language.listId["id3315"];

	public string PlayerSentYouReinforcement => (string)Language.listId["id2661"];

	public string PlayerSentYouResources => (string)Language.listId["id2662"];

	public string ProductionIsPerformed => (string)Language.listId["id2747"];

	public string ReceivedReinforcements => (string)Language.listId["id2653"];

	public string SentReinforcements => (string)Language.listId["id1804"];

	public string Tab_ForcesInCity => (string)Language.listId["id2616"];

	public string Tab_Garrisons => (string)Language.listId["id2618"];

	public string Tab_Info => (string)Language.listId["id2615"];

	public string Tab_Marches => (string)Language.listId["id2617"];

	public string TabMarchesAllowsYouToLookThroughInformationAboutAllActiveMarches => (string)Language.listId["id2654"];

	public string Town => (string)Language.listId["id6082"];

	public string TroopReturnsFromCityOfPlayer => (string)Language.listId["id2659"];

	public string TroopWillReachTargetOfMarchWhithin => (string)Language.listId["id3313"];

	/// <summary>
	/// This property and the next have nearly the same names but read different keys, so the text a
	/// caller gets depends on which one it names.
	/// </summary>
	public string WithHelpOfItemNYouAtAnyMomentCanCancelMarch => (string)Language.listId["id3314"];

	public string WithHelpOfItemNYouAtAnyTimeCanCancelMarch => (string)Language.listId["id8189"];

	public string YouAreAttackedByPlayer => (string)Language.listId["id2660"];

	public string YouAttackCityOfPlayer => (string)Language.listId["id2655"];

	public string YouCanRecallTroopsAsReinforcements => (string)Language.listId["id12150"];

	public string YourForces => (string)Language.listId["id2652"];

	public string YouSentEspionageToCityOfPlayer => (string)Language.listId["id2658"];

	public string YouSentReinforcementsToPlayer => (string)Language.listId["id2657"];

	public string YouSentResourcesToPlayer => (string)Language.listId["id2656"];

	/// <summary>
	/// No property writes to the table or checks for its key, so each one relies on the table
	/// already holding that key when it is read.
	/// </summary>
	public string YouSureYouWantToReturnWarriorsBackToCity => (string)Language.listId["id3317"];
}
