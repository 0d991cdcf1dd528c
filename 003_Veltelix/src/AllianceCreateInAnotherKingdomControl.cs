/// <summary>
/// Founding a clan is not possible while the player's city stands in another kingdom.
/// </summary>
public class AllianceCreateInAnotherKingdomControl : WorldLocationTextBlock
{
	public AllianceCreateInAnotherKingdomControl() : base(Language.Alliance_PlayerNotIn_Dialog.YouCanCreateYourOwnClan, "AlliancePanel/AllianceCreateInAnotherKingdomControl")
	{
	}
}
