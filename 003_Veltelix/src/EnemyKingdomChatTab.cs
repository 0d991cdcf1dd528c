/*
 * Chat tab for the enemy kingdom room. It adds a 10-unit spacer, then the base chat controls, and
 * fills them with messages resolved from the container for this tab's chat field.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

public class EnemyKingdomChatTab : BaseChatTab
{
	private VBorderSpacingControl _spacingControl;

	public EnemyKingdomChatTab() : base(ChatRoomType.EnemyKingdom)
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
}
