/// <summary>
/// Fixed-size dialog, 570 by 510, with a rename caption above a RenameHeroContent resolved from the
/// container.
/// </summary>
public class RenameHeroDialog : DynamicDialog
{
    public RenameHeroDialog() : base("EmptyDialogWithShading", new Point(570, 510))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl(Language.PalaceWarrior_Dialog.Connected_Win_Name_ChangeName, width: 570);
        AddChild(caption);

        AddChild(IoCSetup.Resolve<RenameHeroContent>());
    }
}
