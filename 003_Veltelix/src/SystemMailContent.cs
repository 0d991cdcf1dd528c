/*
 * Specializes the mail content view for system mail, with a list that can step to the previous or
 * next mail. CreateList builds the list and listens for its border event, and Clean drops that
 * listener. CreateDialog builds the dialog once and wires its buttons to handlers that move
 * through the list. Each frame the dialog is given the neighbours of the current mail.
 */
using Data;

using EZData;

public class SystemMailContent : MailContent {
    public SystemMailContent(TabControl tab) : base(tab) {
    }

    protected override void CreateList() {
        _list = AddChild<SystemMailList>(IoCSetup.Resolve<SystemMailList>());
        // This subscription is undone in Clean, which checks _list for null first.
        _list.MailControlVisibilityChanged += setFullBorderVisible;
    }

    public override void Clean() {
        if(_list != null)
            _list.MailControlVisibilityChanged -= setFullBorderVisible;

        base.Clean();
    }

    protected override void CreateDialog() {
        if(_current == null)
            return;

        // The dialog and its three handlers are set up only on the first call, so later mails do
        // not add repeated subscriptions.
        if(_dialog == null) {
            _dialog = IoCSetup.Resolve<SystemMailDialog>();
            AddChild<MailDialog>(_dialog);
            _dialog.PrevClicked += PrevClickedHandler;
            _dialog.NextClicked += NextClickedHandler;
            _dialog.RemoveClicked += RemoveClickedHandler;
        }

        base.CreateDialog();
    }

    protected override void FrameUpdate() {
        base.FrameUpdate();

        if(_list == null || _dialog == null || _current == null)
            return;

        // Neighbours are recomputed every frame, so the navigation stays correct after a removal;
        // a missing neighbour is passed as null.
        MailData prev = _list.GetPrev(_current);
        MailData next = _list.GetNext(_current);

        _dialog.UpdateNavigation(prev, next);
    }

    private void PrevClickedHandler() {
        if(_list == null || _dialog == null || _current == null)
            return;

        MailData mail = _list.GetPrev(_current);

        if(mail == null)
            return;

        _list.UpdateItem(mail);

        ShowMail(mail);
    }

    private void NextClickedHandler() {
        if(_list == null || _dialog == null || _current == null)
            return;

        MailData mail = _list.GetNext(_current);

        if(mail == null)
            return;

        _list.UpdateItem(mail);

        ShowMail(mail);
    }

    private void RemoveClickedHandler() {
        if(_list == null || _dialog == null || _current == null)
            return;

        // The neighbour is taken before the current mail is removed, with previous preferred. For
        // A, B, C, removing B shows A, removing A shows B, and removing the only mail goes back.
        MailData mail = _list.GetPrev(_current) ?? _list.GetNext(_current);

        _list.RemoveByKey(_current.Key);

        if(mail == null)
            PanelManager.Back();
        else {
            _list.UpdateItem(mail);

            ShowMail(mail);
        }
    }
}
