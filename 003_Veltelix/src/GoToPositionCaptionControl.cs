/*
 * Caption variant on the "LocationCaption" prefab with a bindable bookmark toggle that
 * BookmarkClick flips. Every UpdateControls resets the title to the go-to-coordinates text and
 * clears the bookmark before running the base update.
 */
using EZData;

public class GoToPositionCaptionControl : DialogCaptionControl
{
    public GoToPositionCaptionControl()
        : base(null, "LocationCaption")
    {
    }

    public Property<bool> BookmarkProperty
    {
        get { return _privateBookmarkProperty; }
    }

    private readonly Property<bool> _privateBookmarkProperty = new Property<bool>();

    public bool Bookmark
    {
        get { return BookmarkProperty.GetValue(); }
        set { BookmarkProperty.SetValue(value); }
    }
    
    public void BookmarkClick()
    {
        Bookmark = !Bookmark;
    }

    protected override void UpdateControls()
    {
        Text = Language.Bookmarks_Dialog.GoToCoordinates;
        Bookmark = false;
        
        base.UpdateControls();
    }
}
