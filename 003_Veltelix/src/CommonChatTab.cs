/*
 * Public chat room tab. It adds a 10-unit spacer below the base controls, then the chat controls.
 * Their setup ends by creating the messages.
 */
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// The kingdom's public room.
/// </summary>
public class CommonChatTab : BaseChatTab
{
	public CommonChatTab() : base(ChatRoomType.Public)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new VBorderSpacingControl(10));
		AddChatControls();
	}

	protected override void AddChatControls()
	{
		base.AddChatControls();
		CreateMessages();
	}

	protected override BaseMessage CreateMessage(ChatData message)
	{
		return IoCSetup.Resolve<BaseMessage>(message, _chatFieldControl, true);
	}
}
