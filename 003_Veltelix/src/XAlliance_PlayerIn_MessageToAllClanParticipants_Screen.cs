/*
 * Holds the captions for the screen that sends one message to all clan members: the window title
 * and the recipient, subject and body labels, plus the empty-wall notice. Each is fetched from
 * Language.listId by key whenever its getter runs.
 */
using UnityEngine;

public class XAlliance_PlayerIn_MessageToAllClanParticipants_Screen
{

    public XAlliance_PlayerIn_MessageToAllClanParticipants_Screen()
    {
    }

    /*
    Static Text
     */

    public string AllParticipantsOfClan
	{
		get { return Language.listId["id2113"]; }
	}

	public string NoMessagesOnWall
	{
		get { return Language.listId["id11368"]; }
	}

	public string SendMessageToAllClanParticipants
	{
		get { return Language.listId["id2109"]; }
	}

	public string Subject
	{
		get { return Language.listId["id2111"]; }
	}

	public string TextOfMessage
	{
		get { return Language.listId["id2112"]; }
	}

	public string ToWhom
	{
		get { return Language.listId["id2110"]; }
	}

	public string Win_Name
	{
		get { return Language.listId["id2108"]; }
	}

}
