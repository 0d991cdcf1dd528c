/*
 * A captioned panel that sets DontCleanPanel, takes its caption from the bookmarks language
 * strings and holds one BookmarksContent child.
 */
using UnityEngine;

public class BookmarksPanel : CaptionPanel
{
    public BookmarksPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DontCleanPanel = true;
        Caption = Language.Bookmarks_Dialog.Bookmarks;

        AddChild(new BookmarksContent());
    }
}
