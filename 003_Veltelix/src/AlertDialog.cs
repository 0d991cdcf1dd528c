using System;

/// <summary>
/// The question or message PanelManager opens: a caption, the text and the yes and no buttons
/// (AlertContentElements), as tall as its content. The caption's close button (with
/// "showCloseXButton") goes back and then runs "closeAction"; with a "parentControl" the dialog
/// goes back when that control is cleaned.
/// </summary>
public class AlertDialog : CompactDialog
{
    private DynamicControl _parentControl;

    public AlertDialog() : base("EmptyDialogWithShading")
    {
    }

    public DialogCaptionControl CaptionControl { get; private set; }

    public AlertContentElements Content { get; private set; }

    /// <summary>
    /// The caption and the text, read where the dialog is read (the buttons are Content's).
    /// </summary>
    public EZData.Property<string> CaptionProperty
    {
        get { return CaptionControl != null ? CaptionControl.TextProperty : null; }
    }

    public EZData.Property<string> TextProperty
    {
        get { return Content != null ? Content.TextProperty : null; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CaptionControl = new DialogCaptionControl(Data.Get<string>("caption"), null, 570);
        CaptionControl.CloseButtonVisible = Data.Get<bool>("showCloseXButton");
        CaptionControl.CloseClicked += CloseClickedHandler;
        AddCompactControl(AddChild(CaptionControl));

        var background = AddChild(new AlertBackgroundControl(19));
        AddCompactControl(background.AddChild(new VBorderSpacingControl(11)));
        Content = IoCSetup.Resolve<AlertContentElements>();
        AddCompactControl(background.AddChild(Content));
        AddCompactControl(background.AddChild(new VBorderSpacingControl(13)));
        AddCompactControl(background.AddChild(new VBottomBorderSpacingControl(12)));

        _parentControl = Data.Get<DynamicControl>("parentControl");
        if (_parentControl != null)
        {
            _parentControl.Cleaned += ParentControlCleanedHandler;
        }
    }

    public override void Clean()
    {
        if (_parentControl != null)
        {
            _parentControl.Cleaned -= ParentControlCleanedHandler;
            _parentControl = null;
        }
        base.Clean();
    }

    private void CloseClickedHandler()
    {
        SoundManager.Instance.PlaySoundByName("window_close", string.Empty);
        PanelManager.Back();
        Action closeAction = Data.Get<Action>("closeAction");
        if (closeAction != null)
        {
            closeAction();
        }
    }

    private void ParentControlCleanedHandler()
    {
        PanelManager.Back();
    }
}
