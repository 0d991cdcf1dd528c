/*
 * Gives the clan enlistment screen its captions and explanatory text. Each one is read from
 * Language.listId by a fixed key every time it is accessed, so the class keeps no state and needs
 * no setup.
 */
using UnityEngine;

public class XAlliance_PlayerIn_EnlistmentToClan_Screen
{

    public XAlliance_PlayerIn_EnlistmentToClan_Screen()
	{
	}

	/*
	Static Text
	*/

	public string ClosedEnlistment
	{
		get { return Language.listId["id2140"]; }
	}

	public string DoYouWantToChangeEnlistmentRules
	{
		get { return Language.listId["id2138"]; }
	}

	public string OpenedEnlistment
	{
		get { return Language.listId["id2141"]; }
	}

	public string Win_Name
	{
		get { return Language.listId["id2137"]; }
	}

	public string WithOpenEnlistmentPlayersWhoAppliedToJoinClanWillBeAcceptedAutomatically
	{
		get { return Language.listId["id2139"]; }
	}

}
