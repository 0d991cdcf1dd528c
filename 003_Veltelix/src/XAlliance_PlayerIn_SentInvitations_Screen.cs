/*
 * Returns only the sent-invitations window title, read from Language.listId by key.
 */
using UnityEngine;

public class XAlliance_PlayerIn_SentInvitations_Screen
{

    public XAlliance_PlayerIn_SentInvitations_Screen()
	{
	}

	/*
	Static Text
	*/

	public string Win_Name
	{
		get { return Language.listId["id2149"]; }
	}

}
