/*
 * Exposes the daily-entry reward window's text as read-only properties, each reading its string
 * from Language.listId by key.
 */
using UnityEngine;

public class XRewardForDailyEntranceToGame_Dialog
{
	/// <summary>
	/// The cast throws InvalidCastException if a stored value is neither a string nor null.
	/// </summary>
	public string EnterGameEveryDayAndGetGiftsForLoyaltyToOdin { get { return (string)Language.listId["id2975"]; } }
	public string EnterGameTomorrowAndGet { get { return (string)Language.listId["id2978"]; } }
	public string RewardForDaysInTheGame { get { return (string)Language.listId["id5806"]; } }
	public string RewardForToday { get { return (string)Language.listId["id2977"]; } }
	public string VipPoints { get { return (string)Language.listId["id5803"]; } }
	public string Win_Name { get { return (string)Language.listId["id2974"]; } }
}
