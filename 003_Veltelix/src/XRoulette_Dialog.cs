/*
 * Provides the roulette window's captions as read-only properties. Nothing is cached: each getter
 * reads its entry from Language.listId by key at call time, so callers see the table's current
 * contents.
 */
using UnityEngine;

public class XRoulette_Dialog
{
	public string DieIsCast { get { return (string)Language.listId["id2501"]; } }
	public string GodsOfLuckSoonWillShowTheirWill { get { return (string)Language.listId["id2374"]; } }
	public string PlayerHas { get { return (string)Language.listId["id2420"]; } }
	public string SelectAnyCardAndFindOut { get { return (string)Language.listId["id1074"]; } }
	public string TakeIt { get { return (string)Language.listId["id2507"]; } }
	public string TryYourLuckClickUseSpendingOneBoneThenChooseAnyOfChipsToFindOutWhatGiftGodsPrepared { get { return (string)Language.listId["id2375"]; } }
	/// <summary>
	/// Win_Name also exists in the daily-entry dialog class but with a different key, so the class
	/// used decides which title appears.
	/// </summary>
	public string Win_Name { get { return (string)Language.listId["id1043"]; } }
	public string YouGot { get { return (string)Language.listId["id2505"]; } }
	public string YourRewardIsHiddenBehindOneOf12Chips { get { return (string)Language.listId["id2506"]; } }

}
