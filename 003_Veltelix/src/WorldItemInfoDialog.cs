/// <summary>
/// Dialog that stacks a caption titled "Information", then a modal background holding a resolved
/// WorldItemInfoControl between two 22-unit spacers. Each piece is registered with
/// AddCompactControl. The spacer methods are virtual so subclasses can change the padding.
/// </summary>
public class WorldItemInfoDialog : CompactDialog
{
    public WorldItemInfoDialog() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Common.Information, null, 570)));
        var bg = AddChild<ModalBackground>(new ModalBackground());
        AddTopSpacing(bg);
        AddCompactControl(bg.AddChild<WorldItemInfoControl>(IoCSetup.Resolve<WorldItemInfoControl>()));
        AddBottomSpacing(bg);
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(22)));
    }

    protected virtual void AddTopSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(22)));
    }
}
