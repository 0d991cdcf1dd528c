/// <summary>
/// What a QuestManager.Changed event reports: quests that became completed, or quests that were
/// closed (their reward taken).
/// </summary>
public enum QuestChangedType
{
	Update,
	ClosedAdded
}
