/// <summary>
/// The text under an empty cell next to a place of power: what the place of power is.
/// </summary>
public class WonderLocationTextBlock : WorldLocationTextBlock
{
	public WonderLocationTextBlock() : base(Language.PlaceOfPower_Title_Dialog.PlaceOfPowerMostImportantLocationInCenterOfEachKingdomLeaderOfAClanThatOwnsAPlaceOfPowerItIsKonung)
	{
	}
}
