using Data;

/// <summary>
/// Keeps the status of the player's quests (User.Quests) as the server completes and closes them.
/// </summary>
public class QuestManager : BaseManager
{
	public QuestManager()
	{
		CoreBase.Server.Quest.QuestsCompleted += QuestsCompletedHandler;
		CoreBase.Server.Quest.QuestsClosed += QuestsClosedHandler;
	}

	public event Parameter2Handler<QuestEventData, QuestChangedType> Changed;

	void QuestsCompletedHandler(QuestEventData data)
	{
		User.Quests.CompleteQuests(data.QuestIds);
		if (Changed != null)
			Changed(data, QuestChangedType.Update);
	}

	void QuestsClosedHandler(QuestEventData data)
	{
		User.Quests.CloseQuests(data.QuestIds);
		if (Changed != null)
			Changed(data, QuestChangedType.ClosedAdded);
	}
}
