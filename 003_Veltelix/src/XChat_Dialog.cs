/// <summary>
/// Supplies chat window text, tab captions and actions offered on a player's name. Each string
/// property looks up Language.listId by a fixed key and casts the value to string on every read,
/// and keeps no state.
/// </summary>
public class XChat_Dialog
{
    public string Alliance
    {
        get { return (string) Language.listId["id2497"]; }
    }

    /// <summary>
    /// Connected_Win_Name (id2496) and Win_Name (id1048) are separate entries with unrelated keys.
    /// </summary>
    public string Connected_Win_Name
    {
        get { return (string) Language.listId["id2496"]; }
    }

    public string CopyName
    {
        get { return (string) Language.listId["id2498"]; }
    }

    public string SendGift
    {
        get { return (string) Language.listId["id2503"]; }
    }

    public string SendMessage
    {
        get { return (string) Language.listId["id2499"]; }
    }

    public string SendReinforcement
    {
        get { return (string) Language.listId["id2504"]; }
    }

    public string SendResources
    {
        get { return (string) Language.listId["id2502"]; }
    }

    /// <summary>
    /// The five tab captions come from unrelated key ranges (id1077, id1076, id11556, id11659,
    /// id11658), so key order says nothing about the order of the properties.
    /// </summary>
    public string Tab_All
    {
        get { return (string) Language.listId["id1077"]; }
    }

    public string Tab_Alliance
    {
        get { return (string) Language.listId["id1076"]; }
    }

    public string Tab_Chief
    {
        get { return (string) Language.listId["id11556"]; }
    }

    public string Tab_EnemyKingdom
    {
        get { return (string) Language.listId["id11659"]; }
    }

    public string Tab_MyKingdom
    {
        get { return (string) Language.listId["id11658"]; }
    }

    public string ThisChatIsForAllianceMembersCreateOneOrJoinTheExisting
    {
        get { return (string) Language.listId["id1078"]; }
    }

    public string ToBlackList
    {
        get { return (string) Language.listId["id2500"]; }
    }

    public string Win_Name
    {
        get { return (string) Language.listId["id1048"]; }
    }
}
