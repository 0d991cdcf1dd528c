using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// The alliance room; a player without an alliance sees no messages or field.
/// </summary>
public class AllianceChatTab : BaseChatTab
{
	public AllianceChatTab() : base(ChatRoomType.Alliance)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new VBorderSpacingControl(10));
		CoreBase.Game.ChatManager.UpdateAllianceMessages += UpdateAllianceMessagesHandler;
		if (HasAlliance)
		{
			AddChatControls();
		}
	}

	public override void Clean()
	{
		CoreBase.Game.ChatManager.UpdateAllianceMessages -= UpdateAllianceMessagesHandler;
		base.Clean();
	}

	private static bool HasAlliance
	{
		get { return CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0; }
	}

	protected override void AddChatControls()
	{
		base.AddChatControls();
		CreateMessages();
	}

	/// <summary>
	/// A report shared with the clan is a line of its own, whose link opens the report.
	/// </summary>
	protected override BaseMessage CreateMessage(ChatData message)
	{
		if (message.MessageData.Type == ChatMessageDataType.ReportMailShared)
			return IoCSetup.Resolve<SharedReportMessage>(message, _chatFieldControl);
		return IoCSetup.Resolve<BaseMessage>(message, _chatFieldControl);
	}

	private void UpdateAllianceMessagesHandler()
	{
		RemoveChatControls();
		if (HasAlliance)
		{
			AddChatControls();
		}
	}
}
