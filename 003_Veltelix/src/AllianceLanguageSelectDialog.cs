/*
 * A 570×638 shaded dialog that shows a caption from its Data and hosts the language list, handing
 * on the "action" callback from Data. It listens for alliance changes from creation until Clean.
 */
using System;

public class AllianceLanguageSelectDialog : DynamicDialog
{
    public AllianceLanguageSelectDialog()
        : base("EmptyDialogWithShading", new Point(570, 638))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var captionControl = new DialogCaptionControl(null, null, 570);
        captionControl.Text = Data.Get<string>("caption");
        captionControl.CloseButtonVisible = false;
        AddChild(captionControl);

        var action = Data.Get<Action<string>>("action");

        var content = new AllianceLanguageSelectContent(action);
        AddChild(content);

        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChanged;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChanged;
    }

    void AllianceChanged(UpdateTypes type)
    {
        // The dialog closes itself as soon as the user belongs to an alliance.
        if (CoreBase.Game.User.Alliance != null)
            PanelManager.Back();
    }
}
