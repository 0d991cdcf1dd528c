/*
 * Builds a shaded compact dialog: a caption, then a modal background holding a spacer of 11 and
 * the description block, which is created with the "substate" integer from the panel data. Each
 * part is registered through AddCompactControl.
 */
using UnityEngine;

internal class FantomDescriptionPanel : CompactDialog
{
    public FantomDescriptionPanel() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Message.Attention, null, 570)));

        ModalBackground background = AddChild<ModalBackground>();

        AddCompactControl(background.AddChild<FantomDescriptionBlock>(new FantomDescriptionBlock(Data.Get<int>("substate"))));

        AddCompactControl(background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11)));
    }
}
