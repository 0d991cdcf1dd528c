/// <summary>
/// The bookmark flag over a bookmarked location; its sprite is the bookmark type.
/// </summary>
public class LocationUIBookmark : LocationUIBase
{
	public UISprite Icon;

	public int BookmarkType { get; private set; }

	public void SetBookmark(int bookmarkType)
	{
		BookmarkType = bookmarkType;
		if (Icon != null)
		{
			Icon.spriteName = "bookmark_" + bookmarkType;
		}
	}
}
