using Data;
using EZData;

/// <summary>
/// Adding or changing the bookmark of the panel's map point: its comment and colour (type), named as the
/// location's caption; the remove button drops an existing one. Past the player's bookmark places none is added.
/// </summary>
public class LocationEditBookmarkBlock : DynamicControl
{
	private readonly Property<string> _privateCommentProperty = new Property<string>();
	private readonly Property<int> _privateTypeProperty = new Property<int>();
	private readonly Property<bool> _privateCanRemoveProperty = new Property<bool>();
	private BookmarkData _bookmark;

	public LocationEditBookmarkBlock() : base("World/LocationEditBookmarkBlock")
	{
	}

	public Property<string> CommentProperty { get { return _privateCommentProperty; } }
	public string Comment { get { return CommentProperty.GetValue(); } set { CommentProperty.SetValue(value); } }

	/// <summary>The bookmark's colour.</summary>
	public Property<int> TypeProperty { get { return _privateTypeProperty; } }
	public int Type { get { return TypeProperty.GetValue(); } set { TypeProperty.SetValue(value); } }

	public Property<bool> CanRemoveProperty { get { return _privateCanRemoveProperty; } }
	public bool CanRemove { get { return CanRemoveProperty.GetValue(); } set { CanRemoveProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		_bookmark = DataHelper.GetBookmark(Data.WorldLocationPoint);
		Comment = _bookmark != null ? _bookmark.Description : string.Empty;
		Type = _bookmark != null ? _bookmark.Type : 0;
		CanRemove = _bookmark != null;
	}

	public void SaveClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (_bookmark != null)
		{
			CoreBase.Server.User.UpdateBookmark(_bookmark.Key, Type, Comment ?? string.Empty);
		}
		else if (CoreBase.Game.User.Bookmarks.Count >= CoreBase.Game.User.BookmarkQuantity)
		{
			// Every place is taken: the dialog of the item that adds more opens instead.
			PanelManager.Back();
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MoreBookmarksDialog>(), new PanelData { CityId = CoreBase.Game.User.CurrentCityId });
			return;
		}
		else
		{
			var location = Data.WorldLocation;
			string name = location != null && location.Data != null ? LocationCaptionControl.GetLocationName(location.Data) : string.Empty;
			CoreBase.Server.User.AddBookmark(Data.WorldLocationPoint, Type, name ?? string.Empty, Comment ?? string.Empty);
		}
		PanelManager.Back();
	}

	public void RemoveClick()
	{
		if (_bookmark != null)
		{
			PanelManager.ShowRemoveBookmark(_bookmark.Key);
		}
	}
}
