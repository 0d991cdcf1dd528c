/*
 * Builds the not-enough-energy dialog: a caption from the provider's text, then a modal background
 * holding a top spacer, a NotEnoughPowerBlock and a bottom spacer. The spacers are added through
 * virtual methods so subclasses can change them.
 */
using static Language;

using Data;
using UnityEngine;

using EZData;


class NotEnoughPowerPanel : CompactDialog
{
    public NotEnoughPowerPanel() :
        base("EmptyDialogWithShading")
    { }


    /// <summary>
    /// Adds a 17-unit spacer above the block; subclasses may override it to change the top spacing.
    /// </summary>
    protected virtual void AddTopBorder(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(17)));
    }

    protected virtual void AddBottomBorder(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(20)));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        HumanDataProvider provider = Data.HumanProvider;

        AddCompactControl(AddChild(new DialogCaptionControl(provider.TextProvider.MonsterNotEnoughEnergyCaption)));

        ModalBackground modalBg = AddChild(new ModalBackground());

        AddTopBorder(modalBg);

        // Must stay a grandchild of this panel, because the block closes itself through
        // Parent.Parent.
        AddCompactControl(modalBg.AddChild(new NotEnoughPowerBlock()));

        AddBottomBorder(modalBg);
    }
}
