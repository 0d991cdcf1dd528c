/*
 * Builds a shaded dialog with a caption on top and the alliance player block below it.
 * CreateControls adds the caption first and then the block, so the caption always sits above the
 * block.
 */
using UnityEngine;
using Data;

public class ChatAlliancePlayerDialog : DynamicDialog
{
    private DialogCaptionControl caption;
    private ChatAlliancePlayerBlock block; 

	public ChatAlliancePlayerDialog() : base("EmptyDialogWithShading") {}

	public override Point PreferableSize
	{
		get { return new Point(569, 642); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
        CreateDialogCaprion();
        CreatePlayerBlock();
	}

    private void CreatePlayerBlock()
    {
        // Passes the dialog's own Data on unchanged, so that data must hold the "ChatData" and
        // "ChatContoll" entries the information block reads.
        block = new ChatAlliancePlayerBlock(Data);
        AddChild(block);
    }

    protected virtual void CreateDialogCaprion()
    {
        caption = new DialogCaptionControl(null, null);
        caption.Text = Language.Chat_Dialog.Connected_Win_Name;
        AddChild(caption);
    }
}
