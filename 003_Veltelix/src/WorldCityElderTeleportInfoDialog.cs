/*
 * A cost info dialog with a caption and a background that holds a top spacing and the static info
 * content, whose button closes the panel. The teleport block opens it with null data, and nothing
 * here reads Data.
 */
using EZData;

public class WorldCityElderTeleportInfoDialog : CompactDialog
{
    private DialogCaptionControl _caption;

    public WorldCityElderTeleportInfoDialog() : base(null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _caption = new DialogCaptionControl(Language.TeleportToOldKingdoms_Dialog.CostRelocationCaption, null, 570);
        AddCompactControl(AddChild<DialogCaptionControl>(_caption, -1));
        ElderTeleportDialogBackground elderTeleportDialogBackground = AddChild<ElderTeleportDialogBackground>(IoCSetup.Resolve<ElderTeleportDialogBackground>(new object[]
        {

        }), -1);
        AddCompactControl(elderTeleportDialogBackground.AddChild<DynamicControl>(TopSpacing(), -1));
        AddCompactControl(elderTeleportDialogBackground.AddChild<ElderTeleportInfoDialogContent>(IoCSetup.Resolve<ElderTeleportInfoDialogContent>(new object[0]), -1));
    }

    /// <summary>
    /// Top spacing of 13 units above the info content. Subclasses can override it.
    /// </summary>
    protected virtual DynamicControl TopSpacing()
    {
        return new VBorderSpacingControl(13);
    }
}
