/// <summary>
/// Texts of the IphoneX_Interface group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XIphoneX_Interface
{
    public XIphoneX_Interface()
    {
    }

    public string ClanBenefits_1
    {
        get
        {
            return (string)Language.listId["id20216"];
        }
    }

    public string ClanBenefits_2
    {
        get
        {
            return (string)Language.listId["id20217"];
        }
    }

    public string ClanBenefits_3
    {
        get
        {
            return (string)Language.listId["id20218"];
        }
    }

    public string InActive
    {
        get
        {
            return (string)Language.listId["id20219"];
        }
    }

    public string JoinClan
    {
        get
        {
            return (string)Language.listId["id20220"];
        }
    }

    public string Store
    {
        get
        {
            return (string)Language.listId["id20221"];
        }
    }
}
