/*
 * When the controls are created, each bookmark becomes one row labelled "name (Z: X, Y)". Clicking
 * a row plays the click sound, closes every panel and moves the kingdom view to the bookmark's
 * point.
 */
using Data;

/// <summary>
/// The player's map bookmarks; pressing one goes to its place on the map.
/// </summary>
public class BookmarksContent : DynamicControl
{
	private Scroll _scroll;

	public BookmarksContent() : base("EmptyControlWithBackground")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new VBorderSpacingControl(14));
		_scroll = AddChild(new Scroll());
		foreach (BookmarkData bookmark in CoreBase.Game.User.Bookmarks.Values)
		{
			var item = _scroll.AddChild(new WorldLocationTextBlock(string.Format("{0} ({1}: {2}, {3})", bookmark.Name, bookmark.Point.Z, bookmark.Point.X, bookmark.Point.Y), "Bookmarks/BookmarkItem"));
			// Each row's handler captures the bookmark of its own iteration.
			item.Clicked += () => GoTo(bookmark);
		}
	}

	private void GoTo(BookmarkData bookmark)
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// All panels close before navigation, so the map is left uncovered.
		PanelManager.CloseAll(true);
		CoreBase.Game.KingdomManager.NavigateToLocation(bookmark.Point);
	}
}
