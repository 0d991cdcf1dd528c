/// <summary>
/// "Show the full list" at the end of a competition's rating.
/// </summary>
public class CompetitionLoadMoreControl : LoadMoreControl
{
	public CompetitionLoadMoreControl() : base(Language.Mail_Dialog.ShowFullList, Language.Mail_Dialog.LoadingMessages)
	{
	}
}
