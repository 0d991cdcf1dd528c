/// <summary>
/// Texts of the Information_AboutOtherPlayers_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XInformation_AboutOtherPlayers_Dialog
{
    public XInformation_AboutOtherPlayers_Dialog()
    {
    }

    public string Alliance
    {
        get
        {
            return (string)Language.listId["id20180"];
        }
    }

    public string City
    {
        get
        {
            return (string)Language.listId["id20181"];
        }
    }

    public string CommentContact
    {
        get
        {
            return (string)Language.listId["id20182"];
        }
    }

    public string Power
    {
        get
        {
            return (string)Language.listId["id20183"];
        }
    }

    public string Tab_Hero
    {
        get
        {
            return (string)Language.listId["id20184"];
        }
    }

    public string Tab_Mail
    {
        get
        {
            return (string)Language.listId["id20185"];
        }
    }

    public string Tab_Player
    {
        get
        {
            return (string)Language.listId["id20186"];
        }
    }

    public string VipStatus
    {
        get
        {
            return (string)Language.listId["id20187"];
        }
    }

    public string YouSureYouWantToDeblockThisPlayer
    {
        get
        {
            return (string)Language.listId["id20188"];
        }
    }
}
