/*
 * Chat tab for the competition alliance room that follows the kingdom battle competition. It
 * builds a header above the chat: a live header while the competition runs, or an end header once
 * it has ended. Status updates and open events refresh or rebuild that header. Deleting the
 * tracked competition clears the room and shows the end header. Alliance events remove the chat or
 * re-request alliance info. Clean undoes each subscription made in CreateControls.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public class CompetitionChatTab : BaseChatTab
{
	private DynamicControl _warningMessage;
	private VBorderSpacingControl _spacingoControl;
	private CompetitionChatHeader _chatHeader;
	private CompetitionChatEndHeader _chatEndHeader;
	private CompetitionOverChatControl _competitionOver;

	/// <summary>
	/// Timer id captured at creation; DeletedHandler reacts only to this id.
	/// </summary>
	private int _currentCompetitionId;

	public CompetitionChatTab() : base(ChatRoomType.CompetitionAlliance)
	{
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Server.Alliance.AllianceRemoved -= AllianceOnAllianceRemoved;
		CoreBase.Server.Alliance.AllianceRemoveUser -= AllianceRemoveUserHandler;

		CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
		CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
		CoreBase.Game.CompetitionsManager.Deleted -= DeletedHandler;
	}

	private void DeletedHandler(CompetitionData data)
	{
		// Deletions of other competitions are ignored.
		if (data.TimerId == _currentCompetitionId)
		{
			RemoveChatControls();
			CoreBase.Game.ChatManager.ClearRoom(ChatRoomType.CompetitionAlliance);

			AddCompetitionChatEndControls(data);
			ParentPanel.Update();
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_spacingoControl = AddTopSpacing();
		AddChild(_spacingoControl);

		CompetitionData competition;
		// If the competition is missing, the tab holds only the spacing and the chat controls.
		CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out competition);
		_currentCompetitionId = CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId;

		if (competition != null)
		{
			if (competition.CompetitionStatus != CompetitionStatus.Ended)
			{
				_chatHeader = new CompetitionChatHeader(competition);
				AddChild(_chatHeader);
			}
			else
			{
				AddChatEndHeader(competition);
			}
		}

		CoreBase.Server.Alliance.AllianceRemoveUser += AllianceRemoveUserHandler;
		CoreBase.Server.Alliance.AllianceRemoved += AllianceOnAllianceRemoved;

		CoreBase.Game.CompetitionsManager.Opened += EventOpenedHandler;
		CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
		CoreBase.Game.CompetitionsManager.Deleted += DeletedHandler;

		AddChatControls();
	}

	protected virtual VBorderSpacingControl AddTopSpacing()
	{
		return new VBorderSpacingControl(10);
	}

	protected virtual VBorderSpacingControl AddTopSpacingOnCompetitionOver()
	{
		// Used by AddCompetitionOver to leave a tall gap above the over message.
		return new VBorderSpacingControl(300);
	}

	protected virtual void AddCompetitionChatEndControls(CompetitionData data)
	{
		AddChatEndHeader(data);
	}

	private void UpdateCompetition()
	{
		CompetitionData competition;
		CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out competition);
		if (competition != null)
		{
			if (competition.CompetitionStatus != CompetitionStatus.Ended)
			{
				// An existing live header is updated in place. Adding a new one requires removing
				// and re-adding the chat controls so the header stays above them.
				if (_chatHeader != null)
				{
					_chatHeader.UpdateCompetitionData(competition);
				}
				else
				{
					RemoveChatControls();
					_chatHeader = new CompetitionChatHeader(competition);
					AddChild(_chatHeader);
					AddChatControls();
					ParentPanel.Update();
				}
			}
			else
			{
				// While the competition is ended, each status or open event rebuilds the block
				// with a fresh end header.
				RemoveChatControls();
				AddChatEndHeader(competition);
				AddChatControls();
				ParentPanel.Update();
			}
		}
	}

	private void EventUpdateStatusHandler(CompetitionData v)
	{
		UpdateCompetition();
	}

	private void EventOpenedHandler(CompetitionData v)
	{
		UpdateCompetition();
	}

	private void AllianceOnAllianceRemoved()
	{
		RemoveChatControls();
	}

	private void AllianceRemoveUserHandler()
	{
		// Re-requests the user's alliance info after a member is removed.
		CoreBase.Game.AllianceManager.GetAllianceInfo(CoreBase.Game.User.Alliance.Id);
	}

	protected override void AddChatControls()
	{
		base.AddChatControls();
		CreateMessages();
	}

	protected void AddChatEndHeader(CompetitionData data)
	{
		_chatEndHeader = new CompetitionChatEndHeader(data);
		AddChild(_chatEndHeader);
	}

	protected void AddCompetitionOver(CompetitionData data)
	{
		_spacingoControl = AddTopSpacingOnCompetitionOver();
		AddChild(_spacingoControl);

		_competitionOver = new CompetitionOverChatControl(data);
		AddChild(_competitionOver);
	}

	protected override void RemoveChatControls()
	{
		// Each header control is cleaned and nulled before the base removes the chat itself, so a
		// later rebuild starts without them.
		if (_spacingoControl != null)
		{
			_spacingoControl.Clean();
			_spacingoControl = null;
		}

		if (_chatHeader != null)
		{
			_chatHeader.Clean();
			_chatHeader = null;
		}

		if (_competitionOver != null)
		{
			_competitionOver.Clean();
			_competitionOver = null;
		}

		if (_chatEndHeader != null)
		{
			_chatEndHeader.Clean();
			_chatEndHeader = null;
		}

		base.RemoveChatControls();
	}

	protected override BaseMessage CreateMessage(ChatData message)
	{
		// Resolves with an extra true argument, where the kingdom chat tabs pass only the message
		// and the chat field.
		return IoCSetup.Resolve<BaseMessage>(message, _chatFieldControl, true);
	}
}
