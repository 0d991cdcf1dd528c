/*
 * Gift-sending block that shows localized description, user label and send-button text through
 * bound properties, and watches a text input for a recipient user id. Each input change sets
 * CanSendGif to whether the text parses as a positive integer. Clicking send parses the input
 * again and raises OnSendEvent with the id. The input handler is attached in CreateControls and
 * detached in Clean. SendBtnTransform is kept so the owning panel can scroll the button into view.
 */
using System;
using EZData;
using UnityEngine;

public class ThroneEmperorSendGiftBlock : DynamicControl
{
    public event ParameterHandler<int> OnSendEvent;

    private UIInputEx _input;
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateUserLabelProperty = new Property<string>();
    private readonly Property<string> _privateSendButtonTextProperty = new Property<string>();
    private readonly Property<bool> _privateCanSendGifProperty = new Property<bool>();
    public Transform SendBtnTransform { get; private set; }
    public ThroneEmperorSendGiftBlock() : base("WorldThrone/Presents/ThroneEmperorSendGiftBlock")
    {
    }

    public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public Property<string> UserLabelProperty { get { return _privateUserLabelProperty; } }

    public string UserLabel
    {
        get { return UserLabelProperty.GetValue(); }
        set { UserLabelProperty.SetValue(value); }
    }

    public Property<string> SendButtonTextProperty { get { return _privateSendButtonTextProperty; } }

    public string SendButtonText
    {
        get { return SendButtonTextProperty.GetValue(); }
        set { SendButtonTextProperty.SetValue(value); }
    }

    public Property<bool> CanSendGifProperty { get { return _privateCanSendGifProperty; } }

    public bool CanSendGif
    {
        get { return CanSendGifProperty.GetValue(); }
        set { CanSendGifProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Description = Language.EmperorKingdom.GiftsJarlCaption_Text;
        UserLabel = Language.EmperorKingdom.GiftsJarlCaption_Text_UserID;
        SendButtonText = Language.Common.Send;

        // The owning panel checks this for null before using it as a scroll target.
        SendBtnTransform = Find("Border/Send");
        // The input is looked up under this block's root, so the block's own field is used.
        _input = Instance.GetComponentInChildren<UIInputEx>();
        // Without an input no change handler is attached, so CanSendGif is never updated.
        if (_input == null)
        {
            return;
        }

        _input.Changed += InputChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();
        if (_input != null)
        {
            _input.Changed -= InputChangedHandler;
        }
    }

    public void RedBtnClick()
    {
        int userId;
        // The parse result is not checked: text such as "abc" leaves userId at 0, and that 0 is
        // still passed to subscribers.
        int.TryParse(_input.value, out userId);

        if (OnSendEvent != null)
        {
            OnSendEvent(userId);
        }
    }
    
    private void InputChangedHandler(object sender, EventArgs e)
    {
        int userId;
        bool result = int.TryParse(_input.value, out userId);
        // For example, "42" enables sending, while "0", "-5" or "" disable it.
        CanSendGif = result && userId > 0;
    }
}
