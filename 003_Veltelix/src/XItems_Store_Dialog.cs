/// <summary>
/// Texts of the Items_Store_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XItems_Store_Dialog
{
    public XItems_Store_Dialog()
    {
    }

    public string Connected_Win_Name_Prophet
    {
        get
        {
            return (string)Language.listId["id20269"];
        }
    }

    public string Connected_Win_Name_SecondConstructor
    {
        get
        {
            return (string)Language.listId["id20270"];
        }
    }

    public string PlayerHas
    {
        get
        {
            return (string)Language.listId["id20271"];
        }
    }

    public string PlayerHas2
    {
        get
        {
            return (string)Language.listId["id20272"];
        }
    }

    public string Tab_Bonus
    {
        get
        {
            return (string)Language.listId["id20273"];
        }
    }

    public string Tab_Boost
    {
        get
        {
            return (string)Language.listId["id20274"];
        }
    }

    public string Tab_Military
    {
        get
        {
            return (string)Language.listId["id20275"];
        }
    }

    public string Tab_Resource
    {
        get
        {
            return (string)Language.listId["id20276"];
        }
    }

    public string Tab_Treasure
    {
        get
        {
            return (string)Language.listId["id20277"];
        }
    }

    public string WindowName
    {
        get
        {
            return (string)Language.listId["id20278"];
        }
    }

    public string YouCantUseFromStore
    {
        get
        {
            return (string)Language.listId["id20279"];
        }
    }

    public string YouDontHaveItemsOfThisCategory
    {
        get
        {
            return (string)Language.listId["id20280"];
        }
    }
}
