using EZData;

/// <summary>
/// The caption of a world location's dialog: the location's name (or the given caption), a close
/// button and, in the player's kingdom, the bookmark button.
/// </summary>
public class LocationCaptionControl : DialogControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<bool> _privateBookmarkVisibleProperty = new Property<bool>();
	private readonly string _caption;

	public LocationCaptionControl(string caption, bool bookmarkVisible) : base("World/LocationCaptionControl")
	{
		_caption = caption;
		BookmarkVisible = bookmarkVisible;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<bool> BookmarkVisibleProperty { get { return _privateBookmarkVisibleProperty; } }
	public bool BookmarkVisible { get { return BookmarkVisibleProperty.GetValue(); } set { BookmarkVisibleProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var location = Data != null ? Data.WorldLocation : null;
		Text = _caption ?? (location != null && location.Data != null ? GetLocationName(location.Data) : string.Empty);
	}

	/// <summary>The name the caption shows: the owner with his clan's tag, else the location's own name or its kind's.</summary>
	public static string GetLocationName(Data.LocationData data)
	{
		if (data.User != null && data.User.Id != 0)
		{
			return DataHelper.GetUserNameWithAllianceTag(data.User);
		}
		return !string.IsNullOrEmpty(data.Name) ? data.Name : (string)Language.Locations.Name[(int)data.Type];
	}

	public void CloseClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}

	public void BookmarkClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowWorldLocationEditBookmarkDialog(Data.WorldLocation);
	}
}
