/*
 * Gives the transfer-power screen its window title, its position label and two no-member messages,
 * each read from Language.listId by key on access.
 */
using UnityEngine;

public class XAlliance_PlayerIn_TransferPower_Screen
{

    public XAlliance_PlayerIn_TransferPower_Screen()
	{
	}

	/*
	Static Text
	*/

	public string NoMembersInClan
	{
		get { return Language.listId["id7745"]; }
	}

	public string NoPlayerInClan
	{
		get { return Language.listId["id7747"]; }
	}

	public string Position
	{
		get { return Language.listId["id2160"]; }
	}

	public string Win_Name
	{
		get { return Language.listId["id2159"]; }
	}

}
