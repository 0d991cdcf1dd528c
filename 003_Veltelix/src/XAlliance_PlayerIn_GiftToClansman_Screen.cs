/*
 * Supplies the clan gift screen's window title and gift label, each looked up by key in
 * Language.listId when read.
 */
using UnityEngine;

public class XAlliance_PlayerIn_GiftToClansman_Screen
{

    public XAlliance_PlayerIn_GiftToClansman_Screen()
	{
	}

	/*
	Static Text
	*/

	public string GiftForN
	{
		get { return Language.listId["id218"]; }
	}

	public string Win_Name
	{
		get { return Language.listId["id217"]; }
	}

}
