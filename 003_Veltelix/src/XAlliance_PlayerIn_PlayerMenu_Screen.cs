/*
 * Supplies the captions of the menu for a single clan member: one for each send action plus the
 * window title, each read from Language.listId by key on access.
 */
using UnityEngine;
using SimpleJson;

public class XAlliance_PlayerIn_PlayerMenu_Screen
{

    public XAlliance_PlayerIn_PlayerMenu_Screen()
	{
	}

	/*
	Static Text
	*/

	public string SendMessage
	{
		get { return Language.listId["id2119"]; }
	}

	public string SendPresent
	{
		get { return Language.listId["id2122"]; }
	}

	public string SendReinforcements
	{
		get { return Language.listId["id2120"]; }
	}

	public string SendResources
	{
		get { return Language.listId["id2121"]; }
	}

	public string Win_Name
	{
		get { return Language.listId["id2117"]; }
	}

}
