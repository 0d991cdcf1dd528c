/// <summary>
/// Texts of the Lazaret_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XLazaret_Dialog
{
    public XLazaret_Dialog()
    {
    }

    public string EmptyResurrectionTabText
    {
        get
        {
            return (string)Language.listId["id20513"];
        }
    }

    public string GetRidCaption
    {
        get
        {
            return (string)Language.listId["id20514"];
        }
    }

    public string JarlYouDontHaveWoundedWarriors
    {
        get
        {
            return (string)Language.listId["id20515"];
        }
    }

    public string RidConfirmText
    {
        get
        {
            return (string)Language.listId["id20516"];
        }
    }

    public string RidText
    {
        get
        {
            return (string)Language.listId["id20517"];
        }
    }

    public string WoundedAndCapacity
    {
        get
        {
            return (string)Language.listId["id20518"];
        }
    }

    public string Tab_Healing
    {
        get
        {
            return (string)Language.listId["id21800"];
        }
    }

    public string Tab_Resurrection
    {
        get
        {
            return (string)Language.listId["id21801"];
        }
    }
}
