
/// <summary>
/// Replaces the body of InProcessDialog with an AceInProcessDialogContent on a modal background,
/// keeps the base caption and close handling, and runs Update one frame later.
/// </summary>
public class AceInProcessDialog : InProcessDialog
{
    #region ClassMethods

    public AceInProcessDialog()
    {
    } 

    #endregion ClassMethods

    #region Methods

    protected override void AddProgressContent()
    {
        // Bg
        ModalBackground bg = AddChild(new ModalBackground());

        AddCompactControl(bg.AddChild(IoCSetup.Resolve<AceInProcessDialogContent>()));

        Helper.Wait1Frame(Update);
    }

    #endregion Methods
}
