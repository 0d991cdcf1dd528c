/*
 * Shaded compact dialog that shows an in-progress notice. CreateControls adds a closable attention
 * caption, sets DontCleanPanel and then calls the virtual AddProgressContent. Subclasses override
 * that method to put their own body on a modal background.
 */
using EZData;

public class InProcessDialog : CompactDialog
{
    #region Fields

    public const string IN_PROCESS_DATA = "inProcess";

    protected InProgressContent Content;

    #endregion Fields

    #region ClassMethods

    public InProcessDialog()
        : base("EmptyDialogWithShading")
    {
    }

    #endregion ClassMethods

    #region Methods

    protected override void CreateControls()
    {
        base.CreateControls();

        // Caption
        DialogCaptionControl captionControl = new DialogCaptionControl();
        captionControl.Text = Language.Message.Attention;
        captionControl.CloseButtonVisible = true;
        captionControl.CloseClicked += CaptionCloseClickedHandler;
        AddCompactControl(AddChild(captionControl));

        DontCleanPanel = true;

        AddProgressContent();
    }

    protected virtual void AddProgressContent()
    {
        // Bg
        ModalBackground bg = AddChild(new ModalBackground());

        AddCompactControl(bg.AddChild(IoCSetup.Resolve<InProgressContent>()));

        // Update is deferred by one frame, until after the content has been added.
        Helper.Wait1Frame(Update);
    }

    #endregion Methods

    #region HandlerMethods

    protected void CaptionCloseClickedHandler()
    {
        PanelManager.Back();
    }

    #endregion HandlerMethods
}
