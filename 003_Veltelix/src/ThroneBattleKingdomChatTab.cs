/*
 * Chat tab for the throne battle kingdom room. It has the same layout as the enemy kingdom tab: a
 * 10-unit spacer, then the base chat controls filled with messages. Every sender name gets one
 * fixed orange color.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using UnityEngine;

public class ThroneBattleKingdomChatTab : BaseChatTab
{
	private static readonly Color NameColor = new Color(1f, 0.521f, 0.262f);
	private VBorderSpacingControl _spacingControl;

	public ThroneBattleKingdomChatTab() : base(ChatRoomType.ThroneBattleKingdom)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_spacingControl = new VBorderSpacingControl(10);
		AddChild(_spacingControl);

		AddChatControls();
	}

	protected override void AddChatControls()
	{
		base.AddChatControls();
		CreateMessages();
	}

	protected override BaseMessage CreateMessage(ChatData message)
	{
		return IoCSetup.Resolve<BaseMessage>(message, _chatFieldControl);
	}

	/// <summary>
	/// Always returns true, so NameColor is used for every message whatever the chat data holds.
	/// </summary>
	protected override bool GetNameColor(ChatData chatData, out Color color)
	{
		color = NameColor;
		return true;
	}
}
