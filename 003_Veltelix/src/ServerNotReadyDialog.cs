/// <summary>
/// Topmost error dialog with no visible close button that shows the server-not-ready content on an
/// alert background. It sets ConnectionErrorDialog.IsExist while it is shown and clears it in
/// Clean.
/// </summary>
public class ServerNotReadyDialog : DynamicDialog
{
    protected DialogCaptionControl _caption;
    protected DynamicControl _background;

    /// <summary>
    /// A height of zero or less falls back to the configured connection-error dialog height.
    /// </summary>
    public ServerNotReadyDialog(int dialogHeight = 0)
        : base("EmptyDialogWithShading", new Point(570, dialogHeight > 0 ? dialogHeight : UIConsts.Instance.ConnectionErrorDialogHeight))
    {
        Topmost = true;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _caption = new DialogCaptionControl(GetCaptionText(), width: 570);

        _caption.CloseClicked += () => { };
        AddChild(_caption);
        
        _caption.CloseButtonVisible = false;        
        
        _background = AddChild(new AlertBackgroundControl());
        
        _background.AddChild(IoCSetup.Resolve<ServerNotReadyContent>());
        AddBgBottomSpacing(_background);
        // The flag is raised only once the content is in place, and it is lowered after the base
        // clean.
        ConnectionErrorDialog.IsExist = true;
    }

    protected virtual string GetCaptionText()
    {
        return Language.Message.ErrorConnection;
    }

    protected virtual void AddBgBottomSpacing(DynamicControl control)
    {
        control.AddChild(new VBottomBorderSpacingControl(12));
    }

    public override void Clean()
    {
        base.Clean();
        ConnectionErrorDialog.IsExist = false;
    }

}
