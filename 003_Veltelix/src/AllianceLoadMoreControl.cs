/// <summary>
/// "Show more clans" at the end of the clan list.
/// </summary>
public class AllianceLoadMoreControl : LoadMoreControl
{
	public AllianceLoadMoreControl() : base(Language.Alliance_PlayerIn_Dialog.ShowMoreClans, Language.Mail_Dialog.LoadingMessages)
	{
	}
}
