/*
 * Shows one alliance's wall messages in a scroll, with a "no messages" block that starts hidden
 * and an interactive block for writing, checking all, unchecking and removing. CreateControls
 * builds the layout, subscribes to alliance and wall-message events and requests the wall list.
 * Each WallMessageChanged event clears the selection, then adds or removes messages and switches
 * between the scroll and the empty block. _messagesList holds the sorted message data and
 * _messagesByKey holds the control shown for each key; AddMessages rebuilds both together, so
 * every listed key has a control. The checked count lives in the interactive block, and the check
 * handlers keep it in step.
 */
using System;
using System.Collections.Generic;
using Data;

public class AllianceWallPanelContent : DynamicControl
{
    private readonly AllianceData _allianceData;

    private Scroll _scroll;

    /// <summary>
    /// Message data for this alliance only, sorted newest first, with unique keys.
    /// </summary>
    private List<AllianceWallMessageData> _messagesList;
    /// <summary>
    /// Maps each key to the control currently in the scroll; rebuilt whenever messages are added.
    /// </summary>
    private Dictionary<string, AllianceWallMessageControl> _messagesByKey;

    private AllianceWallInteractiveBlockControl _interactiveBlock;

    private NoBlock _noMessagesBlock;

    public AllianceWallPanelContent(AllianceData allianceData)
    {
        _allianceData = allianceData;
    }

    protected Scroll Scroll
    {
        get { return _scroll; }
    }

    /// <summary>
    /// Detaches the server, alliance-manager and interactive-block handlers attached in
    /// CreateControls.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Alliance.WallMessageChanged -= WallMessageChangedHandler;
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;

        if (_interactiveBlock != null)
        {
            _interactiveBlock.WriteMessage -= WriteMessageHandler;
            _interactiveBlock.CheckAll -= CheckAllHandler;
            _interactiveBlock.Uncheck -= UncheckAllHandler;
            _interactiveBlock.Remove -= RemoveHandler;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddTopSpacing();

        _noMessagesBlock = new NoBlock(Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.NoMessagesOnWall);
        _noMessagesBlock.IsFlexibleHeight = true;
        // Stays hidden until a wall event leaves the scroll with no children.
        _noMessagesBlock.Visible = false;
        AddChild(_noMessagesBlock);

        _scroll = AddChild<Scroll>();
        _messagesList = new List<AllianceWallMessageData>();
        _messagesByKey = new Dictionary<string, AllianceWallMessageControl>();

        AddBottomSpacing();

        _interactiveBlock = new AllianceWallInteractiveBlockControl(_allianceData);
        _interactiveBlock.WriteMessage += WriteMessageHandler;
        _interactiveBlock.CheckAll += CheckAllHandler;
        _interactiveBlock.Uncheck += UncheckAllHandler;
        _interactiveBlock.Remove += RemoveHandler;
        AddChild(_interactiveBlock);

        Update();

        // Both handlers are attached before WallList is sent, so the reply reaches
        // WallMessageChangedHandler.
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
        CoreBase.Server.Alliance.WallMessageChanged += WallMessageChangedHandler;
        CoreBase.Server.Alliance.WallList(_allianceData.Id);
    }

    protected virtual void AddTopSpacing()
    {
        AddChild<SpacingControl>(new SpacingControl(0, 16));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild<SpacingControl>(new SpacingControl(0, 6));
    }

    /// <summary>
    /// Hooks for subclasses to add or remove spacing next to the message control with the given
    /// key; both are empty here.
    /// </summary>
    protected virtual void AddScrollMessagesSpacing(string key){}

    protected virtual void RemoveSpacing(string key){}

    protected virtual void OpenAlertDialog()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.MessageDeleted, PanelManager.Back, Language.Common.Close);
    }

    private void AddMessages(AllianceWallMessageEventData messages)
    {
        // An Add event with an empty list clears all messages. Otherwise, items from another
        // alliance or with a key already held are skipped, and the whole list is re-sorted newest
        // first.
        if (messages.List.Count > 0)
        {
            foreach (var item in messages.List)
            {
                if (item.AllianceId != _allianceData.Id) continue;

                // The duplicate check is a linear scan by key.
                bool alreadyAdded = false;
                for (int i = 0; i < _messagesList.Count; i++)
                {
                    if (_messagesList[i].Key == item.Key)
                    {
                        alreadyAdded = true;
                        break;
                    }
                }

                if (alreadyAdded) continue;

                _messagesList.Add(item);
            }

            _messagesList.Sort((x,y)=>{ return y.Date.CompareTo(x.Date); });
        }
        else
        {
            _messagesList.Clear();
        }

        // The scroll is rebuilt from scratch every time, so each control is recreated and any
        // check marks are lost.
        _scroll.CleanChilds();
        _messagesByKey.Clear();
        for (int i = 0; i < _messagesList.Count; i++)
        {
            var messageData = _messagesList[i];

            var message = IoCSetup.Resolve<AllianceWallMessageControl>(_allianceData.Id, messageData);
            message.RemoveClicked += RemoveClickedHandler;
            message.Clicked += MessageClickHandler;

            _messagesByKey[messageData.Key] = _scroll.AddChild(message);
            AddScrollMessagesSpacing(messageData.Key);
        }
    }

    private void RemoveMessages(AllianceWallMessageEventData messages)
    {
        // Keys not in _messagesList are skipped; for the others, the data, the control and any
        // subclass spacing are dropped. The _messagesByKey indexer relies on AddMessages having
        // made a control for every listed key.
        foreach (var item in messages.List)
        {
            int index = -1;
            for (int i = 0; i < _messagesList.Count; i++)
            {
                if (_messagesList[i].Key == item.Key)
                {
                    index = i;
                    break;
                }
            }

            if (index == -1) continue;

            _messagesList.RemoveAt(index);

            _messagesByKey[item.Key].Clean();
            RemoveSpacing(item.Key);

            _messagesByKey.Remove(item.Key);
        }
    }

    private void CheckAll(bool check)
    {
        foreach (var item in _messagesByKey)
        {
            item.Value.Checked = check;
        }

        // The count is set to all controls or to zero, matching the checkboxes just set.
        _interactiveBlock.CheckedCount = check ? _messagesByKey.Count : 0;
        _interactiveBlock.UpdateState();
    }

    private void AllianceChangedHandler(UpdateTypes v)
    {
        // Only a Remove update reacts; other alliance changes are ignored.
        if (v == UpdateTypes.Remove)
            PanelManager.CloseAll(true);
    }

    private void WallMessageChangedHandler(UpdateTypes type, AllianceWallMessageEventData messages)
    {
        // The selection is cleared first because an add recreates every control and a removal may
        // drop checked ones, either of which would leave the checked count wrong.
        ResetSelection();

        switch (type)
        {
            case UpdateTypes.Add:

                AddMessages(messages);

                break;
            case UpdateTypes.Remove:

                RemoveMessages(messages);

                break;
        }

        // ChildCount also includes any spacing a subclass adds, so the empty block shows only when
        // the scroll has no children at all.
        _scroll.Visible = _scroll.ChildCount != 0;
        _noMessagesBlock.Visible = _scroll.ChildCount == 0;

        Update();
    }

    // interactive block

    private void WriteMessageHandler()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        var content = new PanelData();
        content.Set("caption", Language.Common.WriteMessage);
        content.Set("allianceId", _allianceData.Id);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceWallWriteMessageDialog>(), content);
    }

    private void CheckAllHandler()
    {
        // Toggles, so pressing again once everything is checked unchecks it all.
        _interactiveBlock.IsAllChecked = !_interactiveBlock.IsAllChecked;
        CheckAll(_interactiveBlock.IsAllChecked);
    }

    private void UncheckAllHandler()
    {
        CheckAll(false);
    }

    private void ResetSelection()
    {
        _interactiveBlock.ResetSelection();

        foreach (var item in _messagesByKey.Values)
        {
            item.Checked = false;
        }
    }

    private void RemoveHandler()
    {
        // Only users who pass IsAllianceLeaderOrRang4 may delete; others get a warning. Checked
        // keys go out in one request, an alert is shown and the list is requested again. The
        // checked count resets even when nothing was checked.
        if (!CoreBase.Game.User.IsAllianceLeaderOrRang4)
        {
            PanelManager.OpenWarningDialog(Language.Message.Warnings[35]);
            return;
        }

        List<string> keys = new List<string>();
        foreach (KeyValuePair<string, AllianceWallMessageControl> itemsWithKey in _messagesByKey)
        {
            if(itemsWithKey.Value.Checked)
                keys.Add(itemsWithKey.Key);
        }

        if (keys.Count > 0)
        {
            CoreBase.Server.Alliance.WallRemoveMessage(_allianceData.Id, keys);
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.MessagesDeleted, PanelManager.Back, Language.Common.Close);
            CoreBase.Server.Alliance.WallList(_allianceData.Id);
        }

        _interactiveBlock.CheckedCount = 0;
        _interactiveBlock.UpdateState();
    }

    private void RemoveClickedHandler(string key)
    {
        // Ignores keys that have no control on screen.
        if (!_messagesByKey.ContainsKey(key)) return;

        CoreBase.Server.Alliance.WallRemoveMessage(_allianceData.Id, new List<string> {key});
        OpenAlertDialog();
        // The wall is requested again after the removal, as with bulk removal.
        CoreBase.Server.Alliance.WallList(_allianceData.Id);
    }

    /// <summary>
    /// Example: with 3 messages, checking the third raises the count to 3, which equals the total,
    /// so IsAllChecked becomes true; unchecking one drops it to 2 and clears it.
    /// </summary>
    private void MessageClickHandler(bool isChecked, string key)
    {
        // ReSharper disable once InvertIf
        if (isChecked)
            _interactiveBlock.CheckedCount++;
        else
            _interactiveBlock.CheckedCount--;

        _interactiveBlock.IsAllChecked = _interactiveBlock.CheckedCount != 0 && _interactiveBlock.CheckedCount == _messagesByKey.Count;
        _interactiveBlock.UpdateState();
    }
}
