/// <summary>
/// Texts of the Kingdom_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XKingdom_Dialog
{
    public XKingdom_Dialog()
    {
    }

    public string EnterNumberOfKingdomFrom1UpTo175
    {
        get
        {
            return (string)Language.listId["id20334"];
        }
    }

    public string Jarls
    {
        get
        {
            return (string)Language.listId["id20335"];
        }
    }

    public string Win_Name
    {
        get
        {
            return (string)Language.listId["id20336"];
        }
    }

    public string YouEnteredWrongKingdomNumber
    {
        get
        {
            return (string)Language.listId["id20337"];
        }
    }
}
