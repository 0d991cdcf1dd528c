/// <summary>
/// The info of a daily quest competition: the same block as the monster quest's.
/// </summary>
public class DailyQuestBonusControl : MonsterDailyQuestBonusControl
{
}
