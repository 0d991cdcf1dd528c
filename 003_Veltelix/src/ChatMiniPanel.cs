/*
 * Shows a compact chat strip with one list item per visible chat room, each carrying the room's
 * icon and its last two messages. Awake starts a coroutine that waits for the game object and then
 * listens for the game start. On start, EnsureInitialized builds the room objects and subscribes
 * to chat, competition, alliance and city events once, UpdateRooms decides which rooms are
 * visible, and UpdateChatMessages fills their lines. Picking an item sets the chat manager's
 * selected room and saves it under the "activeChat" preference, and clicking the strip opens the
 * full ChatPanel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ChatMiniPanel : MonoBehaviour
{
	/// <summary>
	/// Holds one room's list item. The widget is created on the first Show and destroyed by Hide,
	/// and Update writes the newest messages into the item's two labels.
	/// </summary>
	private class ChatRoom
	{
		private UIWidget _widget;

		private UILabelEx _line1;

		private UILabelEx _line2;

		private readonly ChatRoomType _roomType;

		private readonly ChatMiniPanel _chatPanel;

		public UIWidget Widget
		{
			get { return _widget; }
		}

		public ChatRoom(ChatMiniPanel chatPanel, ChatRoomType roomType)
		{
			_roomType = roomType;
			_chatPanel = chatPanel;
		}

		public void Show()
		{
			// Unity's bool conversion is false both before creation and after destruction, so
			// repeated Show calls add no duplicate item and a Show after Hide builds a new one.
			if (!_widget)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(_chatPanel.ChatMiniItem);
				Transform transform = gameObject.transform;
				transform.Find("Icon").GetComponent<UISprite>().spriteName = _chatPanel.GetChatIcon(_roomType);
				_widget = gameObject.GetComponent<UIWidget>();
				_line1 = transform.Find("Label1").GetComponent<UILabelEx>();
				_line2 = transform.Find("Label2").GetComponent<UILabelEx>();
				// GetChatIndex supplies the position argument: 1 for the enemy and throne rooms,
				// -1 for every other room.
				_chatPanel.MiniChatListBox.AddItem(_widget, _chatPanel.GetChatIndex(_roomType));
			}
		}

		public void Hide()
		{
			if ((bool)_widget)
			{
				// The item is taken out of the list box before its game object is destroyed. The
				// field is not cleared; Show relies on the destroyed widget testing false.
				_chatPanel.MiniChatListBox.RemoveItem(_widget);
				UnityEngine.Object.Destroy(_widget.gameObject);
			}
		}

		public void Update()
		{
			if ((bool)_widget && (bool)_line1 && (bool)_line2)
			{
				List<ChatData> list = CoreBase.Game.ChatManager.GetMessages(_roomType, 0);
				if (list.Count > 1)
				{
					_chatPanel.ShowMessage(list[list.Count - 2], _line1);
					_chatPanel.ShowMessage(list[list.Count - 1], _line2);
				}
				else if (list.Count > 0)
				{
					_chatPanel.ShowMessage(list[list.Count - 1], _line1);
					_line2.text = " ";
				}
				else
				{
					_line1.text = " ";
					_line2.text = " ";
				}
				CoreBase.LogVerbose("ChatMiniPanel.ChatView.UpdateMessages: count={0} room={1}", list.Count, _roomType);
			}
		}
	}

	public GameObject ChatMiniItem;

	public MiniChatListBox MiniChatListBox;

	private bool _initialized;

	/// <summary>
	/// Set when the chat is opened while the list box is busy. SelectRoomHandler then opens the
	/// panel and clears the flag.
	/// </summary>
	private bool _waitForListBox;

	/// <summary>
	/// Holds one ChatRoom per room type, filled in EnsureInitialized; ShowRoom and HideRoom index
	/// into it.
	/// </summary>
	private readonly Dictionary<ChatRoomType, ChatRoom> _chatRooms = new Dictionary<ChatRoomType, ChatRoom>(EnumComparer.ChatRoomType);

	protected virtual string CommonChatIcon
	{
		get
		{
			return TabButtonIcons.Chat;
		}
	}

	protected virtual string AllianceChatIcon
	{
		get
		{
			return TabButtonIcons.ChatAlliance;
		}
	}

	protected virtual string CompetitionChatIcon
	{
		get
		{
			return TabButtonIcons.CompetitionChat;
		}
	}

	protected virtual string EnemyChatIcon
	{
		get
		{
			return TabButtonIcons.EnemyKingdomChat;
		}
	}

	protected virtual string ThroneBattleChatIcon
	{
		get
		{
			return TabButtonIcons.ThroneEmperorChat;
		}
	}

	public void UpdateChatMessages()
	{
		// The key matches the delayed call scheduled in ChatManagerMessagesAddedHandler. The
		// refresh is skipped while there is no user.
		Helper.StopWait("ChatMiniPanel.UpdateChatMessages");
		CoreBase.LogVerbose("ChatMiniPanel.UpdateChatMessages: user={0}, chat room={1}", CoreBase.Game.User, CoreBase.Game.ChatManager.SelectedChat);
		if (!(CoreBase.Game.User == null))
		{
			foreach (KeyValuePair<ChatRoomType, ChatRoom> chatRoom in _chatRooms)
			{
				chatRoom.Value.Update();
			}
		}
	}

	public void OpenChatClicked()
	{
		// Clicks are ignored while the upper panel is fullscreen.
		if (!Ngui.gui.UpPanel.IsFullscreen)
		{
			SoundManager.Instance.PlaySoundByName("tap_knobe_a", string.Empty, null);
			if (MiniChatListBox.IsIdle)
			{
				PanelManager.Instance.OpenPanel(typeof(ChatPanel), null, -1f);
			}
			else
			{
				_waitForListBox = true;
			}
		}
	}

	/// <summary>
	/// Unknown room types get an empty sprite name.
	/// </summary>
	protected virtual string GetChatIcon(ChatRoomType room)
	{
		switch (room)
		{
		case ChatRoomType.Common:
			return CommonChatIcon;
		case ChatRoomType.Alliance:
			return AllianceChatIcon;
		case ChatRoomType.CompetitionAlliance:
			return CompetitionChatIcon;
		case ChatRoomType.EnemyKingdom:
			return EnemyChatIcon;
		case ChatRoomType.ThroneBattleKingdom:
			return ThroneBattleChatIcon;
		default:
			return string.Empty;
		}
	}

	protected virtual int GetChatIndex(ChatRoomType room)
	{
		switch (room)
		{
		case ChatRoomType.ThroneBattleKingdom:
		case ChatRoomType.EnemyKingdom:
			return 1;
		default:
			return -1;
		}
	}

	/// <summary>
	/// Square-bracket hex codes colour the text and [-] ends a colour. A plain message at 14:05
	/// from "First Last" saying "hi" becomes "[92907B]14:05[-] [B4CE6C]First Last[-][92907B]:
	/// hi[-]". Shared report mails are instead rendered by the report itself, using the sender's
	/// full name.
	/// </summary>
	protected virtual void ShowMessage(ChatData data, UILabelEx label)
	{
		if (!label)
		{
			return;
		}
		switch (data.MessageData.Type)
		{
		case ChatMessageDataType.ReportMailShared:
			label.text = string.Format("[92907B]{0:HH:mm} {1}[-]", data.Time, data.MessageData.ReportMail.GetMessage(data.FirstName + " " + data.LastName, "[B4CE6C]"));
			break;
		default:
		{
			string text = Helper.ParseChatPositions(data.Message);
			text = string.Format("[92907B]{0:HH:mm}[-] [B4CE6C]{1}[-][92907B]: {2}[-]", data.Time, data.FirstName + " " + data.LastName, text);
			label.text = text;
			break;
		}
		}
	}

	private void Awake()
	{
		// The coroutine runs on PanelManager, so its lifetime follows that object rather than this
		// component.
		PanelManager.Instance.StartCoroutine(WaitGameAndInit());
	}

	private IEnumerator WaitGameAndInit()
	{
		// Polls once per frame until the game exists; only GameStarted is subscribed here, and
		// everything else waits for the first start.
		while (!CoreBase.Game)
		{
			yield return null;
		}
		CoreBase.LogVerbose("ChatMiniPanel.WaitGameAndInit: game created");
		CoreBase.Game.GameStarted += GameStartedHandler;
	}

	private void EnsureInitialized()
	{
		// The flag stops a later game start from building the rooms again or adding the handlers a
		// second time.
		if (_initialized)
		{
			return;
		}
		foreach (object value in Enum.GetValues(typeof(ChatRoomType)))
		{
			ChatRoomType chatRoomType = (ChatRoomType)value;
			// ThroneBattleNotSubscribed gets no room, so ShowRoom or HideRoom with it would throw; an
			// alias (Common of Public) comes again and keeps its one room.
			if (chatRoomType != ChatRoomType.ThroneBattleNotSubscribed && !_chatRooms.ContainsKey(chatRoomType))
			{
				_chatRooms.Add(chatRoomType, new ChatRoom(this, chatRoomType));
			}
		}
		CoreBase.Game.ChatManager.MessagesAdded += ChatManagerMessagesAddedHandler;
		CoreBase.Game.ChatManager.ChatSelected += ChatManagerChatSelectedHandler;
		CoreBase.Game.ChatManager.UpdateAllianceMessages += ChatManagerUpdateAllianceMessagesHandler;
		CoreBase.Game.CompetitionsManager.Opened += CompetitionUpdatedHandler;
		CoreBase.Game.CompetitionsManager.Added += CompetitionAddedHandler;
		CoreBase.Game.CompetitionsManager.UpdateStatus += CompetitionUpdatedHandler;
		CoreBase.Game.CompetitionsManager.Deleted += CompetitionRemovedHandler;
		CoreBase.Game.AllianceManager.AllianceMemberChanged += AllianceMemberChangedHandler;
		CoreBase.Server.Alliance.AllianceAdded += AllianceAddedHandler;
		CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
		CoreBase.Server.Alliance.AllianceInfo += AllianceInfoHandler;
		CoreBase.Server.Alliance.AllianceRemoveUser += AllianceRemoveUserHandler;
		CoreBase.Server.City.CityPhantomChanged += CityPhantomChangedHandler;
		MiniChatListBox.ItemSelected += SelectRoomHandler;
		_initialized = true;
	}

	private void UpdateRooms()
	{
		// Common and Alliance are always shown. The competition rooms follow
		// UpdateCompetitionChat, and the enemy and throne rooms are settled one frame later
		// through the city handler. The saved room is then restored, defaulting to the stored
		// value 1.
		ShowRoom(ChatRoomType.Common);
		ShowRoom(ChatRoomType.Alliance);
		UpdateCompetitionChat();
		CityPhantomChangedHandler(null);
		CoreBase.Game.ChatManager.SelectedChat = (ChatRoomType)PlayerPrefs.GetInt("activeChat", 1);
	}

	private void SelectRoomHandler(int index)
	{
		UIChatInput.Current = null;
		// The room whose item stands at that index; ChatManagerChatSelectedHandler applies the inverse.
		foreach (KeyValuePair<ChatRoomType, ChatRoom> chatRoom in _chatRooms)
		{
			if ((bool)chatRoom.Value.Widget && chatRoom.Value.Widget == MiniChatListBox.GetItem(index))
			{
				CoreBase.Game.ChatManager.SelectedChat = chatRoom.Key;
			}
		}
		// If no item matched the index, the current selection is kept and saved again.
		PlayerPrefs.SetInt("activeChat", (int)CoreBase.Game.ChatManager.SelectedChat);
		if (_waitForListBox)
		{
			PanelManager.Instance.OpenPanel(typeof(ChatPanel), null, -1f);
			_waitForListBox = false;
		}
	}

	private void ShowRoom(ChatRoomType room)
	{
		// Show must come first, because Update does nothing until the widget exists.
		_chatRooms[room].Show();
		_chatRooms[room].Update();
	}

	private void HideRoom(ChatRoomType room)
	{
		_chatRooms[room].Hide();
	}

	private void UpdateCompetitionChat()
	{
		CompetitionData throneActivatorCompetition = CoreBase.Game.CompetitionsManager.ThroneActivatorCompetition;
		// The throne room is only hidden here; it is shown only by CityPhantomDelayedUpdate.
		if (throneActivatorCompetition == null || throneActivatorCompetition.CompetitionStatus == CompetitionStatus.Finished)
		{
			HideRoom(ChatRoomType.ThroneBattleKingdom);
		}
		CompetitionData value;
		// Without a kingdom battle entry for the user, the enemy and competition rooms keep their
		// current state.
		if (CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out value) && value != null)
		{
			if (value.CompetitionStatus == CompetitionStatus.Finished)
			{
				HideRoom(ChatRoomType.EnemyKingdom);
			}
			bool flag = CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Leader.Id == CoreBase.Game.User.Id;
			bool num = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember(value);
			// The competition room needs the user to lead their alliance and the competition
			// membership check to pass.
			if (flag && num)
			{
				ShowRoom(ChatRoomType.CompetitionAlliance);
			}
			else
			{
				HideRoom(ChatRoomType.CompetitionAlliance);
			}
		}
	}

	private void GameStartedHandler()
	{
		CoreBase.LogVerbose("ChatMiniPanel.GameStartedHandler");
		EnsureInitialized();
		UpdateRooms();
		UpdateChatMessages();
	}

	private void CompetitionUpdatedHandler(CompetitionData v)
	{
		UpdateCompetitionChat();
	}

	private void CompetitionAddedHandler(List<int> v)
	{
		UpdateCompetitionChat();
	}

	private void CompetitionRemovedHandler(CompetitionData competition)
	{
		// Only when no kingdom battle competition id remains (0) is the competition room removed;
		// other deletions leave it.
		if (CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId == 0)
		{
			HideRoom(ChatRoomType.CompetitionAlliance);
		}
	}

	private void AllianceRemoveUserHandler()
	{
		UpdateCompetitionChat();
	}

	private void AllianceInfoHandler(AllianceData v)
	{
		UpdateCompetitionChat();
	}

	private void AllianceRemovedHandler()
	{
		UpdateCompetitionChat();
	}

	private void AllianceAddedHandler(AllianceData v)
	{
		UpdateCompetitionChat();
	}

	private void AllianceMemberChangedHandler(AllianceMemberEventData v)
	{
		UpdateCompetitionChat();
	}

	private void CityPhantomChangedHandler(CityPhantomData cityPhantom)
	{
		// The argument is ignored; the room decision runs one frame later.
		Helper.Wait1Frame(CityPhantomDelayedUpdate, null, false);
	}

	private void CityPhantomDelayedUpdate()
	{
		// The delay means the game may be missing or stopped by now, so nothing changes then.
		if (!(CoreBase.Game == null) && CoreBase.Game.IsStarted)
		{
			bool num = CoreBase.Game.User.CurrentCity.CityPhantom != null && !AllianceBattleHelper.GetSuitable().IsActive();
			bool flag = CoreBase.Game.User.CurrentCity.CityPhantom != null && DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.Point);
			// A throne kingdom overrides the enemy case. With a phantom in a throne kingdom, the
			// throne room shows and the enemy room hides. With a phantom elsewhere and no active
			// alliance battle, the enemy room shows and the throne room hides. With no phantom, or
			// a phantom elsewhere during an active battle, both hide.
			num &= !flag;
			if (num || flag)
			{
				if (flag)
				{
					HideRoom(ChatRoomType.EnemyKingdom);
					ShowRoom(ChatRoomType.ThroneBattleKingdom);
				}
				else
				{
					HideRoom(ChatRoomType.ThroneBattleKingdom);
					ShowRoom(ChatRoomType.EnemyKingdom);
				}
			}
			else
			{
				HideRoom(ChatRoomType.ThroneBattleKingdom);
				HideRoom(ChatRoomType.EnemyKingdom);
			}
		}
	}

	private void ChatManagerChatSelectedHandler(ChatRoomType chatType)
	{
		// Inverse of SelectRoomHandler: the room's item is selected.
		MiniChatListBox.SelectItem(MiniChatListBox.IndexOf(_chatRooms[chatType].Widget));
	}

	private void ChatManagerUpdateAllianceMessagesHandler()
	{
		UpdateChatMessages();
	}

	private void ChatManagerMessagesAddedHandler(ChatData v)
	{
		CoreBase.LogVerbose("ChatMiniPanel.ChatManager_MessagesAdded");
		// Refreshes 0.3 s later under the same key that UpdateChatMessages passes to StopWait.
		Helper.Wait(0.3f, UpdateChatMessages, "ChatMiniPanel.UpdateChatMessages", false);
	}
}
