using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// One stage of the forced tutorial, tied to one quest: it leads the player through taking the
/// quest, through the task while it runs, and to the reward. Start picks the part by the quest's
/// status; Finish hands over to the next stage.
/// </summary>
public abstract class TutorialStage
{
	public event EmptyHandler Finished;

	public abstract int QuestId { get; }

	public virtual bool IsTaskInProgress
	{
		get { return false; }
	}

	public bool IsFinished { get; private set; }

	/// <summary>
	/// A stage is done once it finished, once its quest is closed, or when the game has no such
	/// quest.
	/// </summary>
	public bool IsDone
	{
		get
		{
			return IsFinished || !CoreBase.Game.Dictionary.Quests.ContainsKey(QuestId) ||
				CoreBase.Game.User.Quests.GetQuestStatus(QuestId) == QuestStatus.Closed;
		}
	}

	public void Start()
	{
		if (CoreBase.Game.User.Quests.GetQuestStatus(QuestId) == QuestStatus.Completed)
			StartRewardSteps();
		else if (IsTaskInProgress)
			StartTaskInProgressSteps();
		else
			StartTaskSteps();
	}

	public virtual void StartTaskSteps()
	{
	}

	public virtual void StartTaskInProgressSteps()
	{
	}

	public virtual void StartRewardSteps()
	{
	}

	protected void Finish()
	{
		if (IsFinished)
			return;
		IsFinished = true;
		if (Finished != null)
			Finished();
	}
}
