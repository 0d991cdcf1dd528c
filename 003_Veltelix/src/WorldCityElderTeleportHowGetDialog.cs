/*
 * A dialog explaining how to get the teleport item. It adds a caption and a background, then,
 * inside the background, a top spacing, the problem content and a bottom spacing. UpdateControls
 * is called after all children are added.
 */
using UnityEngine;
using EZData;
using System.Runtime.CompilerServices;
using Braredex.Vikings.Server.API;

public class WorldCityElderTeleportHowGetDialog : CompactDialog
{
    private DialogCaptionControl _caption;

    public WorldCityElderTeleportHowGetDialog() : base(null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _caption = new DialogCaptionControl(Language.Common.HowGetStoneBtn, null, 570);
        AddCompactControl(AddChild<DialogCaptionControl>(_caption, -1));
        ElderTeleportDialogBackground elderTeleportDialogBackground = AddChild<ElderTeleportDialogBackground>(IoCSetup.Resolve<ElderTeleportDialogBackground>(new object[0]), -1);
        AddCompactControl(elderTeleportDialogBackground.AddChild<DynamicControl>(TopSpacing(), -1));
        DynamicControl entryControl = AddCompactControl(elderTeleportDialogBackground.AddChild<ElderTeleportProblemDialogContent>(IoCSetup.Resolve<ElderTeleportProblemDialogContent>(new object[0]), -1));
        AddCompactControl(elderTeleportDialogBackground.AddChild<DynamicControl>(BottompSpacing(), -1));
        UpdateControls();
    }

    /// <summary>
    /// The spacings are returned as controls rather than added here, so a subclass can replace them
    /// with any control.
    /// </summary>
    protected virtual DynamicControl TopSpacing()
    {
        return new VBorderSpacingControl(10);
    }

    protected virtual DynamicControl BottompSpacing()
    {
        return new VBorderSpacingControl(10);
    }
}
