using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// Keeps the messages of each chat room, oldest first, and the room the player looks at.
/// </summary>
public class ChatManager : BaseManager
{
	/// <summary>
	/// A room keeps at most this many messages; older ones are dropped.
	/// </summary>
	public const int MaxRoomMessages = 100;

	readonly Dictionary<ChatRoomType, List<ChatData>> _rooms = new Dictionary<ChatRoomType, List<ChatData>>(EnumComparer.ChatRoomType);
	ChatRoomType _selectedChat = ChatRoomType.Public;

	public ChatManager()
	{
		CoreBase.Server.Chat.MessagesAdded += MessagesAddedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	/// <summary>
	/// Gets the last message added.
	/// </summary>
	public event ParameterHandler<ChatData> MessagesAdded;

	public event ParameterHandler<ChatRoomType> ChatSelected;

	/// <summary>
	/// The alliance room was emptied because the player's alliance changed.
	/// </summary>
	public event EmptyHandler UpdateAllianceMessages;

	public ChatRoomType SelectedChat
	{
		get { return _selectedChat; }
		set
		{
			if (_selectedChat == value)
				return;
			_selectedChat = value;
			if (ChatSelected != null)
				ChatSelected(value);
		}
	}

	/// <summary>
	/// The room's messages from that index on, oldest first.
	/// </summary>
	public List<ChatData> GetMessages(ChatRoomType room, int from)
	{
		List<ChatData> messages;
		if (!_rooms.TryGetValue(room, out messages) || from >= messages.Count)
			return new List<ChatData>();
		return messages.GetRange(from, messages.Count - from);
	}

	public void ClearRoom(ChatRoomType room)
	{
		_rooms.Remove(room);
	}

	void MessagesAddedHandler(List<ChatData> list)
	{
		foreach (var message in list)
		{
			List<ChatData> messages;
			if (!_rooms.TryGetValue(message.RoomType, out messages))
				_rooms[message.RoomType] = messages = new List<ChatData>();
			messages.Add(message);
			if (messages.Count > MaxRoomMessages)
				messages.RemoveAt(0);
		}

		if (list.Count > 0 && MessagesAdded != null)
			MessagesAdded(list[list.Count - 1]);
	}

	/// <summary>
	/// Another login starts with empty rooms.
	/// </summary>
	void GameStoppedHandler()
	{
		_rooms.Clear();
	}

	void AllianceChangedHandler(UpdateTypes type)
	{
		if (type != UpdateTypes.Create && type != UpdateTypes.Remove)
			return;
		ClearRoom(ChatRoomType.Alliance);
		if (UpdateAllianceMessages != null)
			UpdateAllianceMessages();
	}
}
