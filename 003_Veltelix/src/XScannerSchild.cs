/// <summary>
/// Maps each read-only property to one literal key of Language.listId and returns the value stored
/// there through an explicit (string) cast. The class declares no fields, so any number of
/// instances return the same text. Every read performs the lookup again, which picks up changes
/// made to listId between reads. Property order carries no meaning. When a key holds a value of
/// another type, the cast throws InvalidCastException at the property being read, and that is where
/// a wrongly typed entry surfaces.
/// </summary>
public class XScannerSchild
{
	public string CompleteTasksInKvkRevenge => (string)Language.listId["id14265"];

	public string CompliteClanAchievements => (string)Language.listId["id14273"];

	public string GuardBeganProtectPossessions => (string)Language.listId["id14218"];

	public string GuardianPossessions_Btn => (string)Language.listId["id14224"];

	public string GuardianPossessions_Caption => (string)Language.listId["id14221"];

	public string GuardianPossessions_Text_Item => (string)Language.listId["id14223"];

	public string GuardianPossessions_Text1 => (string)Language.listId["id14222"];

	public string GuardianWillCeaseProtectingPossessions => (string)Language.listId["id14219"];

	public string GuardPayoff_Btn => (string)Language.listId["id13602"];

	public string GuardPayoff_Caption => (string)Language.listId["id13638"];

	public string LocationNotProtectedGuardPayoff => (string)Language.listId["id14267"];

	public string LocationNotSecure => (string)Language.listId["id14225"];

	public string LocationProtected => (string)Language.listId["id14230"];

	public string NeedGuard => (string)Language.listId["id14263"];

	public string PeaceTreatyHasExpiredNotNecessaryBuyGuard => (string)Language.listId["id13623"];

	public string SuccessfulBriberyOfGuard_Caption => (string)Language.listId["id13604"];

	public string SuccessfulBriberyOfGuard_ObtainedData => (string)Language.listId["id13605"];

	public string SuccessfulBriberyOfGuard_Text => (string)Language.listId["id13608"];

	public string SuccessfulBriberyOfGuard_TimePeaceTreatyStart => (string)Language.listId["id13606"];

	public string SuccessFulBriberyOfGuard_TimePeaceTreatyWillEnd => (string)Language.listId["id13607"];

	public string SuccessfulBriberyOfGuardDownloadsMovage_Text => (string)Language.listId["id14220"];

	public string SuccessfulScanned_Caption => (string)Language.listId["id14060"];

	public string ThisLocationProtectedGuardianPossessions => (string)Language.listId["id14226"];

	public string UnfortunatelyGuardWasntAbleFindThatOut => (string)Language.listId["id13624"];

	public string UseItemYouFindOurationPeaceTreatyJarlsTowns => (string)Language.listId["id13650"];

	public string UsingItemYouCanHowLongLocationProtected => (string)Language.listId["id14229"];

	public string ViewObscuredJarlhasUsedItemHideTheirHerosEquipment => (string)Language.listId["id13620"];

	public string YouCanFindOutWhenPeaceTreatyTownExpires => (string)Language.listId["id13649"];

	public string YouCanFindOutWhenSentinelCeasesDefendPossessions => (string)Language.listId["id14228"];

	public string YouCanGetMoreGuards => (string)Language.listId["id14264"];

	public string YouDontHaveDomainGuard => (string)Language.listId["id14262"];
}
