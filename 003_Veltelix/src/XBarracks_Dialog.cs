/// <summary>
/// Texts of the Barracks_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XBarracks_Dialog
{
    public XBarracks_Dialog()
    {
    }

    public string Cost
    {
        get
        {
            return (string)Language.listId["id20055"];
        }
    }

    public string Tab_Training
    {
        get
        {
            return (string)Language.listId["id20056"];
        }
    }

    public string Training
    {
        get
        {
            return (string)Language.listId["id20057"];
        }
    }
}
