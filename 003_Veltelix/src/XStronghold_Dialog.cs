/// <summary>
/// Texts of the Stronghold_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XStronghold_Dialog
{
    public XStronghold_Dialog()
    {
    }

    public string AttentionForItemNoviceRelocation
    {
        get
        {
            return (string)Language.listId["id21350"];
        }
    }

    public string Connected_Win_Name_ChangeName
    {
        get
        {
            return (string)Language.listId["id21351"];
        }
    }

    public string DaysInGame
    {
        get
        {
            return (string)Language.listId["id21352"];
        }
    }

    public string Defense
    {
        get
        {
            return (string)Language.listId["id21353"];
        }
    }

    public string Economic
    {
        get
        {
            return (string)Language.listId["id21354"];
        }
    }

    public string Hero
    {
        get
        {
            return (string)Language.listId["id21355"];
        }
    }

    public string MaxLengthOfCityName20symbols
    {
        get
        {
            return (string)Language.listId["id21356"];
        }
    }

    public string Military
    {
        get
        {
            return (string)Language.listId["id21357"];
        }
    }

    public string NameOfCity
    {
        get
        {
            return (string)Language.listId["id21358"];
        }
    }

    public string Power
    {
        get
        {
            return (string)Language.listId["id21359"];
        }
    }

    public string Tab_Info
    {
        get
        {
            return (string)Language.listId["id21360"];
        }
    }

    public string WithHelpOfItemNYouAtAnyMomentCanChangeYourIcon
    {
        get
        {
            return (string)Language.listId["id21361"];
        }
    }
}
