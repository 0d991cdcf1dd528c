/// <summary>
/// Texts of the Blacklist_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XBlacklist_Dialog
{
    public XBlacklist_Dialog()
    {
    }

    public string PlayerIsBlocked
    {
        get
        {
            return (string)Language.listId["id20058"];
        }
    }
}
