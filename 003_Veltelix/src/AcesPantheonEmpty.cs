/// <summary>
/// Placeholder of a pantheon block that holds no ace of its type.
/// </summary>
public class AcesPantheonEmpty : WorldLocationTextBlock
{
	public AcesPantheonEmpty()
		: base(Language.PantheonAes.NoAesirToSummon, "Aces/AcesPantheonEmpty")
	{
	}
}
