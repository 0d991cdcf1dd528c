/// <summary>
/// Shaded dialog, 568 by 545 unless a size is given, that holds an attention caption with a close
/// button above the counselor experience alert content resolved through IoC.
/// </summary>
public class CounselorAddExpAlertDialog : DynamicDialog
{
    public CounselorAddExpAlertDialog() : base("EmptyDialogWithShading", new Point(568, 545))
    {
    }
    
    public CounselorAddExpAlertDialog(int width, int height) : base("EmptyDialogWithShading", new Point(width, height))
    {
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
	
		AddChild(new DialogCaptionControl(null, null, 570) {Text = Language.Message.Attention, CloseButtonVisible = true});
		AddChild(IoCSetup.Resolve<CounselorAddExpAlertContent>());
    }
}
