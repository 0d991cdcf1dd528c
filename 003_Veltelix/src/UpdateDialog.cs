/// <summary>
/// Topmost shaded dialog hosting UpdateContent under a caption with no close button, so the user
/// leaves through the content's buttons. CreateControls sets the static IsOpened to true, and
/// UpdateContent's clicks clear it. IsNotUpdateClicked is set when the user declines. The caption,
/// background and spacing steps are virtual so subclasses can replace them.
/// </summary>
public class UpdateDialog : CompactDialog
{
	public static bool IsOpened = false;

	public static bool IsNotUpdateClicked;

    public UpdateDialog() : base("EmptyDialogWithShading")
	{
        this.Topmost = true;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
		IsOpened = true;

        AddDialogCaption();
        DynamicControl bg = AddBackgroundControl();

        AddCompactControl(bg.AddChild<UpdateContent>(IoCSetup.Resolve <UpdateContent>()));
        AddBottomSpacing(bg);
    }

    protected virtual void AddDialogCaption()
    {
        DialogCaptionControl captionControl = new DialogCaptionControl(LanguageDefaults.Update.Caption, null, 570);
        AddCompactControl(AddChild(captionControl));
		captionControl.CloseButtonVisible = false;
    }

    protected virtual DynamicControl AddBackgroundControl()
    {
        return AddChild(new AlertBackgroundControl(19));
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(13)));
        AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(12)));
    }
}
