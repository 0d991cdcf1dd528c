/// <summary>
/// Fixed-size dialog, 570 by 510, that shows a caption above a MoreBookmarksContent block and holds
/// no state of its own.
/// </summary>
public class MoreBookmarksDialog : DynamicDialog
{
    public MoreBookmarksDialog() :
        base("EmptyDialogWithShading", new Point(570, 510))
    {
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl(Language.OnslaughtMoreDetailed_Dialog.Connected_Win_Name_DeblockSlot, width: 570);
        AddChild(caption);

        MoreBookmarksContent content = new MoreBookmarksContent();
        AddChild(content);
    }
}
