/// <summary>
/// Texts of the Quests_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XQuests_Dialog
{
    public XQuests_Dialog()
    {
    }

    public string Done
    {
        get
        {
            return (string)Language.listId["id21304"];
        }
    }

    public string Recommended
    {
        get
        {
            return (string)Language.listId["id21305"];
        }
    }
}
