/*
 * Panel for sending an emperor gift item to a user chosen by id. CreateControls builds a
 * background with a scroll that holds the gift element and the send block, then subscribes to the
 * block's send event, keyboard visibility and competition changes. A send issues a server request
 * and then listens for waiting notices and popups until a gift-sent popup arrives, which runs the
 * optional callback and goes back. While the keyboard is up for this panel's input, a coroutine
 * scrolls the send button into view. A throne competition becoming active closes all panels, and
 * Clean removes every subscription.
 */
using System.Collections;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using UnityEngine;

public class ThroneEmperorSendGiftPanel : CaptionPanel
{
    protected ThroneEmperorSendGiftBlock _button;
    protected WorldBackgroundControl _bg;
    protected Scroll _scroll;
    protected ThroneEmperorGiftElement _giftElement;
    private IEnumerator _keyboardVisibleCoroutine;
    public ThroneEmperorSendGiftPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.EmperorKingdom.GiftsJarlCaption;
        BackOnClose = true;
        EmperorPresentItemData data = GetData<EmperorPresentItemData>("item");

        _bg = AddChild(new WorldBackgroundControl());
        AddTopSpacing();
        _scroll = new Scroll();
        _bg.AddChild(_scroll);
        // The same "item" data is read again when sending, so it must stay in the panel data.
        _giftElement = IoCSetup.Resolve<ThroneEmperorGiftElement>(data, false);
        _scroll.AddChild(_giftElement);
        _giftElement.LoadImage();

        _button = _scroll.AddChild(IoCSetup.Resolve<ThroneEmperorSendGiftBlock>());
        _button.OnSendEvent += SendItemHandler;
        AddBottomSpacing();
        KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;
        CoreBase.Game.CompetitionsManager.Changed += CompetitionChangedHandler;
    }

    protected void SendItemHandler(int id)
    {
        EmperorPresentItemData data = GetData<EmperorPresentItemData>("item");
        CoreBase.Server.ThronePlugin.SendEmperorPresentItem(data.ItemId, id, DataHelper.ThroneKingdomPoint, LocationType.JotunheimKingdom);

        // These handlers are attached only after the request is sent. They are removed by the
        // first waiting notice other than Hide, by the gift-sent popup, or by Clean.
        BasePlugin.Waiting += WaitCommandHandler;
        CoreBase.Server.Popup.NotifyReceived += PopupAddHandler;
    }

    void WaitCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.Hide)
        {
            return;
        }

        BasePlugin.Waiting -= WaitCommandHandler;
        CoreBase.Server.Popup.NotifyReceived -= PopupAddHandler;      
    }

    public void PopupAddHandler(SocketEventData data)
    {
        // The popup kind comes from the integer field "t"; popups of any other kind are ignored
        // and keep the handlers attached.
        PopupMessageType type = (PopupMessageType) data.GetInt("t");
        if (type != PopupMessageType.EmperorGiftRuledSent)
        {
            return;
        }

        BasePlugin.Waiting -= WaitCommandHandler;
        CoreBase.Server.Popup.NotifyReceived -= PopupAddHandler;

        // The callback is optional panel data, invoked before navigating back.
        EmptyHandler callback = GetData<EmptyHandler>("callback");
        if (callback != null)
        {
            callback();
        }

        PanelManager.Back();
    }

    public override void Clean()
    {
        base.Clean();

        if (_button != null)
        {
            _button.OnSendEvent -= SendItemHandler;
        }

        BasePlugin.Waiting -= WaitCommandHandler;
        CoreBase.Server.Popup.NotifyReceived -= PopupAddHandler;
        KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionChangedHandler;
    }

    protected virtual void AddTopSpacing()
    {
        _bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20));
    }

    protected virtual void AddBottomSpacing()
    {
        _bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20));
    }
 
    private void KeyboardVisibleChangedHandler(bool v)
    {
        // Keyboard changes are ignored unless this panel is on screen, has a send button, and its
        // own input holds focus.
        if (!Instance || !Instance.activeInHierarchy)
        {
            return;
        }

        if (_button.SendBtnTransform == null)
        {
            return;
        }

        UIInputEx input = Instance.GetComponentInChildren<UIInputEx>();
        if (!input)
        {
            CoreBase.LogWarning("Failed to fint UIInputEx");
            return;
        }

        if (UIInputEx.selection != input)
        {
            return;
        }

        Transform target = _button.SendBtnTransform;

        // Free scrolling is allowed only while the keyboard is visible; any running scroll
        // coroutine is stopped before a new one starts or when the keyboard hides.
        _scroll.AllowAnyScrollPosition = v;
        if (_keyboardVisibleCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
        }
        
        _keyboardVisibleCoroutine = null;
        if (!v)
        {
            return;
        }

        PanelManager.Instance.StartCoroutine(_keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(_scroll, target.transform, 0));
    }

    private void CompetitionChangedHandler()
    {
        if (CoreBase.Game.CompetitionsManager.ActiveThroneCompetition != null)
        {
            PanelManager.CloseAll(true);
        }
    }
}
