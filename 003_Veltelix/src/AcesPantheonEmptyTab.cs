/// <summary>
/// Shown in the aces list while the city has no pantheon yet.
/// </summary>
public class AcesPantheonEmptyTab : WorldLocationTextBlock
{
	public AcesPantheonEmptyTab()
		: base(Language.PantheonAes.YouWillKnowAboutAesirAndWarOfAesirAfterConstructionEnds, "Aces/AcesPantheonEmptyTab")
	{
	}
}
