using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;
using UnityEngine;

/// <summary>
/// One chat room of the chat panel: the room's messages, oldest first, then the input field.
/// New messages of the room are added as the chat manager takes them.
/// </summary>
public abstract class BaseChatTab : DynamicControl
{
	protected readonly ChatRoomType _roomType;
	protected ChatInputFieldControl _chatFieldControl;
	protected Scroll _messages;

	protected BaseChatTab(ChatRoomType roomType) : base("EmptyControl")
	{
		_roomType = roomType;
	}

	public ChatRoomType RoomType
	{
		get { return _roomType; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		CoreBase.Game.ChatManager.MessagesAdded += MessagesAddedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.ChatManager.MessagesAdded -= MessagesAddedHandler;
		base.Clean();
	}

	protected virtual void AddChatControls()
	{
		_messages = AddChild(new Scroll());
		_chatFieldControl = AddChild(IoCSetup.Resolve<ChatInputFieldControl>());
		_chatFieldControl.RoomType = _roomType;
	}

	protected virtual void RemoveChatControls()
	{
		if (_messages != null)
		{
			_messages.Clean();
			_messages = null;
		}
		if (_chatFieldControl != null)
		{
			_chatFieldControl.Clean();
			_chatFieldControl = null;
		}
	}

	/// <summary>
	/// Shows the messages the room already holds.
	/// </summary>
	protected void CreateMessages()
	{
		if (_messages == null)
			return;
		_messages.CleanChilds();
		foreach (ChatData message in CoreBase.Game.ChatManager.GetMessages(_roomType, 0))
		{
			AddMessage(message);
		}
	}

	protected abstract BaseMessage CreateMessage(ChatData message);

	/// <summary>
	/// A room that colours its senders' names returns true with the colour.
	/// </summary>
	protected virtual bool GetNameColor(ChatData chatData, out Color color)
	{
		color = Color.white;
		return false;
	}

	private void AddMessage(ChatData message)
	{
		BaseMessage control = CreateMessage(message);
		control.NameColorGetter = GetNameColor;
		_messages.AddChild(control);
	}

	private void MessagesAddedHandler(ChatData last)
	{
		if (_messages == null || last.RoomType != _roomType)
			return;
		int shown = _messages.ChildCount;
		List<ChatData> messages = CoreBase.Game.ChatManager.GetMessages(_roomType, 0);
		// The room drops its oldest messages past its limit, so the list is rebuilt when it shrank.
		if (shown > messages.Count)
		{
			CreateMessages();
			return;
		}
		for (int i = shown; i < messages.Count; i++)
		{
			AddMessage(messages[i]);
		}
	}
}
