/*
 * Dialog for adding or editing the bookmark at Data.WorldLocationPoint. The caption says edit when
 * a bookmark already exists at that point and add otherwise. Below it sits an alert background
 * holding the edit block, resolved through IoC, between overridable top and bottom spacers.
 */
using Data;
using static Language;

public class WorldLocationEditBookmarkDialog : CompactDialog
{
	public WorldLocationEditBookmarkDialog() : base(null)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// A null result means no bookmark exists yet at this point.
		var bookmark = DataHelper.GetBookmark(Data.WorldLocationPoint);

		AddCompactControl(AddChild<DialogCaptionControl>(IoCSetup.Resolve<DialogCaptionControl>(bookmark != null
			? Bookmarks_Dialog.EditBookmark
			: Bookmarks_Dialog.ToAddBookmark)));

		var bg = AddChild<AlertBackgroundControl>(new AlertBackgroundControl());
		AddTopSpacing(bg);
		AddCompactControl(bg.AddChild<LocationEditBookmarkBlock>(IoCSetup.Resolve<LocationEditBookmarkBlock>()));
		AddBottonSpacing(bg);
	}

	/// <summary>
	/// Default gap of 11 units above the edit block.
	/// </summary>
	protected virtual void AddTopSpacing(DynamicControl bg)
	{
		AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11)));
	}

	protected virtual void AddBottonSpacing(DynamicControl bg)
	{
		// Default gap of 12 units below the edit block.
		AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12)));
	}
}
