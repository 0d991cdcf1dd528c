/*
 * Captioned panel that places a wall content control, resolved with the AllianceData stored under
 * "alliance", inside a background control.
 */
using Data;

public class AllianceWallPanel : CaptionPanel
{
    public AllianceWallPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.AnotherAlliance_Information_Dialog.Tab_ClanWall;

        TopBorder();

        var bgControl = new BackgroundControl();
        AddChild(bgControl);

        var alliance = Data.Get<AllianceData>("alliance");
        bgControl.AddChild(IoCSetup.Resolve<AllianceWallPanelContent>(alliance));
    }

    /// <summary>
    /// Empty hook run before the background is added.
    /// </summary>
    protected virtual void TopBorder()
    {
    }
}
