/*
 * A shaded dialog with a caption and a resolved content control for writing an alliance wall
 * message. The content exposes bindable string properties for hint text, input and button labels,
 * and fills them in CreateControls. On send it checks the input, posts it to the alliance id
 * stored in Data and closes with PanelManager.Back. A failed check opens an alert and leaves the
 * dialog open.
 */
using EZData;

public class AllianceWallWriteMessageDialog : DynamicDialog
{
    public AllianceWallWriteMessageDialog() : base("EmptyDialogWithShading", new Point(570, 506))
    {
    }

    public AllianceWallWriteMessageDialog(int width, int height)
        : base("EmptyDialogWithShading", new Point(width, height))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The caption width stays 570 even when the second constructor is given another width.
        var captionControl = new DialogCaptionControl(width: 570);
        captionControl.Text = Data.Get<string>("caption");
        captionControl.CloseButtonVisible = true;
        AddChild(captionControl);

        AddChild(IoCSetup.Resolve<AllianceWallWriteMessageDialogContent>());
    }
}

public class AllianceWallWriteMessageDialogContent : DynamicControl
{
    public AllianceWallWriteMessageDialogContent() : base("AlliancePanel/AllianceWallWriteMessageDialog")
    {
    }

    /// <summary>
    /// Each pair below is a Property backing field plus a plain get/set wrapper over GetValue and
    /// SetValue.
    /// </summary>
    private readonly Property<string> _privateShortMessageProperty = new Property<string>();

    public Property<string> ShortMessageProperty
    {
        get { return _privateShortMessageProperty; }
    }

    public string ShortMessage
    {
        get { return ShortMessageProperty.GetValue(); }
        set { ShortMessageProperty.SetValue(value); }
    }

    private readonly Property<string> _privateMessageInputProperty = new Property<string>();

    public Property<string> MessageInputProperty
    {
        get { return _privateMessageInputProperty; }
    }

    public string MessageInput
    {
        get { return MessageInputProperty.GetValue(); }
        set { MessageInputProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSendButtonTextProperty = new Property<string>();

    public Property<string> SendButtonTextProperty
    {
        get { return _privateSendButtonTextProperty; }
    }

    public string SendButtonText
    {
        get { return SendButtonTextProperty.GetValue(); }
        set { SendButtonTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();

    public Property<string> CloseButtonTextProperty
    {
        get { return _privateCloseButtonTextProperty; }
    }

    public string CloseButtonText
    {
        get { return CloseButtonTextProperty.GetValue(); }
        set { CloseButtonTextProperty.SetValue(value); }
    }

    public void SendButtonClick()
    {
        // Checks run in order: empty, over 150 characters, whitespace only, then any unaccepted
        // character; the first failure alerts and returns.
        if (MessageInput.Length == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.EnterTextOfMessage, PanelManager.Back,
                Language.Common.Close);
            return;
        }

        // For example, a 151-character message stops here, while exactly 150 passes.
        if (MessageInput.Length > 150)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                string.Format(Language.Alliance_PlayerIn_Dialog.MaxLengthOfMessage150Symbols, 150),
                PanelManager.Back,
                Language.Common.Close);
            return;
        }

        var pipes = MessageInput;
        // A value such as three spaces passes both length checks but is rejected here.
        if (string.IsNullOrEmpty(pipes.Trim()))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.EnterTextOfMessage,
               PanelManager.Back,
               Language.Common.Close);
            return;
        }

        for (var i = 0; i < MessageInput.Length; i++)
        {
            var c = MessageInput[i];
            if (c.IsAcceptableSymbolForText())
                continue;

            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouEnteredInvalidSymbol,
                PanelManager.Back,
                Language.Common.Close);
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");
        var allianceId = Data.Get<int>("allianceId");
        CoreBase.Server.Alliance.WallAddMessage(allianceId, MessageInput);
        // The wall list is requested again only when the user has no alliance, has alliance id 0,
        // or belongs to a different alliance from the one posted to.
        if (CoreBase.Game.User.Alliance == null || CoreBase.Game.User.Alliance.Id == 0 || CoreBase.Game.User.Alliance.Id != allianceId)
        {
            CoreBase.Server.Alliance.WallList(allianceId);
        }

        PanelManager.Back();
    }

    public void CloseButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        SetShortMessage();

        // Because input starts as an empty string, pressing send without typing hits the
        // empty-message alert.
        MessageInput = string.Empty;
        SendButtonText = Language.Common.Send;
        CloseButtonText = Language.Common.Cancel;
    }

    protected virtual void SetShortMessage()
    {
        // The number 150 gets its own tag pair and fills any {0} slot of the localized text, which
        // itself sits inside an outer tag pair.
        var maxlength = string.Format("[fff5bb]{0}[-]", 150);
        ShortMessage =
            string.Format("[dca563]" + Language.Alliance_PlayerIn_Dialog.MaxLengthOfMessage150Symbols + "[-]",
                maxlength);
    }
}
