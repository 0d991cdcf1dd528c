/// <summary>
/// Texts of the MailMoreDetailed_Dialogs group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XMailMoreDetailed_Dialogs
{
    public XMailMoreDetailed_Dialogs()
    {
    }

    public string Levy
    {
        get
        {
            return (string)Language.listId["id20799"];
        }
    }

    public string Reward
    {
        get
        {
            return (string)Language.listId["id20800"];
        }
    }

    public string WinName_InvitationBeenDenied
    {
        get
        {
            return (string)Language.listId["id20801"];
        }
    }

    public string WinName_NewPostOnClanWall
    {
        get
        {
            return (string)Language.listId["id20802"];
        }
    }

    public string WinName_PlayerJoinedClan
    {
        get
        {
            return (string)Language.listId["id20803"];
        }
    }

    public string WinName_PlayerLeftClan
    {
        get
        {
            return (string)Language.listId["id20804"];
        }
    }

    public string WinName_RequestDenied
    {
        get
        {
            return (string)Language.listId["id20805"];
        }
    }

    public string WinName_YouLeftClan
    {
        get
        {
            return (string)Language.listId["id20806"];
        }
    }

    public string YouAreAlreadyInThisClan
    {
        get
        {
            return (string)Language.listId["id20807"];
        }
    }

    public string YouAreInvitedToJoinClan
    {
        get
        {
            return (string)Language.listId["id20808"];
        }
    }

    public string YourRequestForJoiningClanBeenRejected
    {
        get
        {
            return (string)Language.listId["id20809"];
        }
    }
}
