/*
 * Provides the labels for the clan help screen, including its two request tabs, point counters and
 * empty-list messages. Every property reads Language.listId with a fixed key when accessed, so
 * nothing is cached and creating an instance costs nothing.
 */
using UnityEngine;

public class XAlliance_PlayerIn_HelpClan_Screen
{

    /// <summary>
    /// The instance has no fields, so what any instance returns depends only on the contents of
    /// Language.listId at the moment a property is read.
    /// </summary>
    public XAlliance_PlayerIn_HelpClan_Screen()
	{
	}
	/*
	 * Static Text
	 * */

	public string Building
	{
		get { return Language.listId["id6005"]; }
	}

	public string HelpMeConstructBuildingOfLevel
	{
		get { return Language.listId["id2106"]; }
	}

	public string HelpMeFasterUpgradeNNToNLevel
	{
		get { return Language.listId["id225"]; }
	}

	public string HelpParticipantsInYourClanTheHigherLevelOfPalaceTheMoreHelpYouCanGet
	{
		get { return Language.listId["id2107"]; }
	}

	public string HereYouCanAskYourClansmenHelp_Text
	{
		get { return Language.listId["id11594"]; }
	}

	public string Knowledge
	{
		get { return Language.listId["id6004"]; }
	}

	public string Loyalty
	{
		get { return Language.listId["id2976"]; }
	}

	public string LoyaltyPoints
	{
		get { return Language.listId["id2105"]; }
	}

	public string PointsTodayEarned
	{
		get { return Language.listId["id901"]; }
	}

	public string Prowess
	{
		get { return Language.listId["id5807"]; }
	}

	public string RequestsForAssistanceNo
	{
		get { return Language.listId["id5883"]; }
	}

	public string RunningProcessesAtMomentNo
	{
		get { return Language.listId["id11567"]; }
	}

	public string Tab_ReceivedRequests
	{
		get { return Language.listId["id11592"]; }
	}

	public string Tab_YourRequests
	{
		get { return Language.listId["id11593"]; }
	}

	/// <summary>
	/// The getter returns only the stored text and adds no time value to it.
	/// </summary>
	public string TodayYouEarnedMaximumPointsAbilityGetPointsWillBeAvailableThrough
	{
		get { return Language.listId["id5882"]; }
	}

	public string Win_Name
	{
		get { return Language.listId["id2103"]; }
	}

	public string YouHaventRequestedHelp
	{
		get { return Language.listId["id11595"]; }
	}

}
