/// <summary>
/// Texts of the ItemsOfResourseReplenishment_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XItemsOfResourseReplenishment_Dialog
{
    public XItemsOfResourseReplenishment_Dialog()
    {
    }

    public string PlayerHas
    {
        get
        {
            return (string)Language.listId["id20254"];
        }
    }

    public string Win_Name
    {
        get
        {
            return (string)Language.listId["id20255"];
        }
    }

    public string Win_Name_Hero_Energy
    {
        get
        {
            return (string)Language.listId["id20256"];
        }
    }

    public string Win_Name_Materials
    {
        get
        {
            return (string)Language.listId["id20257"];
        }
    }
}
