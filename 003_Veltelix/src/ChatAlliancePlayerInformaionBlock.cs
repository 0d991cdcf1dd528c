/*
 * Shows the action menu for a player picked in the chat: bound texts for its buttons, plus actions
 * to view the player, copy the name, send reinforcements or send resources. CreateControls fills
 * the texts and asks the server for the current user's alliance info and for the chosen player's
 * statistics, then subscribes to both replies. Each reply handler stores its result and detaches
 * itself, and Clean detaches both in case a reply never came. The action methods do nothing until
 * the reply they need has been stored.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using EZData;

public class ChatAlliancePlayerInformaionBlock : DynamicControl
{
    private ChatData _chatData;
    private ChatInputFieldControl _fieldControl;

    private UserStatistic _statistic;
    private AllianceData _allianceData;

    /// <summary>
    /// Each Property pair works the same way: a readonly observable Property object that bindings
    /// attach to, plus a plain string or bool accessor that reads and writes its value.
    /// </summary>
    private readonly Property<string> _privateCopyTextProperty = new Property<string>();
    public Property<string> CopyTextProperty
    {
        get { return _privateCopyTextProperty; }
    }
    public string CopyText
    {
        get { return CopyTextProperty.GetValue(); }
        set { CopyTextProperty.SetValue(value); }
    }
    private readonly Property<string> _privateSendReinforcementTextProperty = new Property<string>();
    public Property<string> SendReinforcementTextProperty
    {
        get { return _privateSendReinforcementTextProperty; }
    }

    public string SendReinforcementText
    {
        get { return SendReinforcementTextProperty.GetValue(); }
        set { SendReinforcementTextProperty.SetValue(value); }
    }
    private readonly Property<string> _privateSendRecourcesTextProperty = new Property<string>();
    public Property<string> SendRecourcesTextProperty
    {
        get { return _privateSendRecourcesTextProperty; }
    }
    public string SendRecourcesText
    {
        get { return SendRecourcesTextProperty.GetValue(); }
        set { SendRecourcesTextProperty.SetValue(value); }
    }
    private readonly Property<string> _privateSendPresentProperty = new Property<string>();
    public Property<string> SendPresentProperty
    {
        get { return _privateSendPresentProperty; }
    }
    public string SendPresentText
    {
        get { return SendPresentProperty.GetValue(); }
        set { SendPresentProperty.SetValue(value); }
    }
    private readonly Property<string> _privateCloseTextProperty = new Property<string>();
    public Property<string> CloseTextProperty
    {
        get { return _privateCloseTextProperty; }
    }
    public string CloseText
    {
        get { return CloseTextProperty.GetValue(); }
        set { CloseTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privatePlayerNameProperty = new Property<string>();
    public Property<string> PlayerNameProperty
    {
        get { return _privatePlayerNameProperty; }
    }
    public string PlayerName
    {
        get { return PlayerNameProperty.GetValue(); }
        set { PlayerNameProperty.SetValue(value); }
    }

    /// <summary>
    /// Both entries are read from PanelData once, here; CreateControls uses the chat data, and
    /// CopyName uses both the chat data and the input control.
    /// </summary>
    public ChatAlliancePlayerInformaionBlock(PanelData data) :
        base("ChatPanel/ChatAlliancePlayerMenu")
    {
        _chatData = data.Get<ChatData>("ChatData");
        _fieldControl = data.Get<ChatInputFieldControl>("ChatContoll");
    }

    /// <summary>
    /// Removing both handlers here covers a control that is cleaned before either reply arrived,
    /// since each handler only removes itself once it has run.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        CoreBase.Server.Enemy.UserStatisticReceivedEvent -= InfoGetted;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CopyText = Language.Chat_Dialog.CopyName;
        SendReinforcementText = "@Отправить подкрепление@";
        SendRecourcesText = "@Отправить ресурсы@";
        SendPresentText = "@Отправить подарок@";
        CloseText = Language.Common.Close;

        // Uses the same "First Last" format with one space that CopyName appends to the input
        // field.
        PlayerName = _chatData.FirstName + " " + _chatData.LastName;

        // Requests the current user's own alliance, not the chosen player's; SendResources then
        // searches that alliance's members for the player.
        CoreBase.Game.AllianceManager.GetAllianceInfo(CoreBase.Game.User.Alliance.Id);
        CoreBase.Server.Enemy.RequestUserStatistic(_chatData.UserId);

        CoreBase.Server.Alliance.AllianceInfo += AllianceInfoGetted;
        CoreBase.Server.Enemy.UserStatisticReceivedEvent += InfoGetted;
    }
    /// <summary>
    /// Takes only the first statistic received for this player and then detaches, so any later
    /// statistic event does not overwrite it.
    /// </summary>
    private void InfoGetted(UserStatistic statistic)
    {
        // Statistics for any other user are ignored, and the handler stays subscribed until the
        // chosen player's statistics arrive.
        if (statistic.User.Id != _chatData.UserId)
            return;
        _statistic = statistic;
        CoreBase.Server.Enemy.UserStatisticReceivedEvent -= InfoGetted;
    }
    /// <summary>
    /// Unlike InfoGetted, this handler checks no id: it keeps the first alliance info event of any
    /// kind and then detaches.
    /// </summary>
    private void AllianceInfoGetted(AllianceData allianceData)
    {
        _allianceData = allianceData;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
    }

    /// <summary>
    /// Closes this menu before opening EnemyPlayerPanel, passing the stored statistic under the key
    /// "user".
    /// </summary>
    public void OpenPlayerInfo()
    {
        if (_statistic == null) return;
        Close();
        PanelData data = new PanelData();
        data.Set("user", _statistic);
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data);
    }

    public void Close()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    public void CopyName()
    {
        // Finds the input component by its child path inside the chat input control. The name is
        // appended to any text already typed, not written over it.
        UIInputEx field = ((UIInputEx)_fieldControl.Instance.gameObject.transform.Find("Background/Scroll View/InputFieldEx").GetComponent(typeof(UIInputEx)));
        field.ShowKeyboard();
        _fieldControl.CurrentText += _chatData.FirstName + " " + _chatData.LastName;
        Close();
    }

    public void SendReinforcement()
    {
        if (_statistic == null) return;
        // Targets the player's location as given in the statistics, with 0 as the third argument.
        // This action does not close the menu.
        WorldLocationData worldLocationData = new WorldLocationData(_statistic.User.Location.Point, _statistic.User.Location, 0);
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.ShowWorldSendUnitsPanel(worldLocationData, Braredex.Vikings.Server.API.MarchType.Reinforcement);
    }
    public void SendResources()
    {
        // If the player is not in the current user's alliance, the loop finds no match and nothing
        // happens. The loop keeps running after a match, so an id listed twice would close the
        // menu and open the panel once for each entry.
        if (_allianceData == null) return;
        foreach (AllianceMemberData member in _allianceData.Members.List)
        {
            if (member.User.Id != _chatData.UserId) continue;
            Close();
            PanelManager.OpenSendResourcePanel(member, this.Data.CityId);
        }
    }
}
