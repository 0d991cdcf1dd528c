/// <summary>
/// Texts of the Items_Mass_Use group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XItems_Mass_Use
{
    public XItems_Mass_Use()
    {
    }

    public string Buyed
    {
        get
        {
            return (string)Language.listId["id20258"];
        }
    }

    public string Used
    {
        get
        {
            return (string)Language.listId["id20259"];
        }
    }

    public string amountAndPrice
    {
        get
        {
            return (string)Language.listId["id20260"];
        }
    }

    public string amountItems
    {
        get
        {
            return (string)Language.listId["id20261"];
        }
    }

    public string buyAndUseItemCaption
    {
        get
        {
            return (string)Language.listId["id20262"];
        }
    }

    public string buyItemCaption
    {
        get
        {
            return (string)Language.listId["id20263"];
        }
    }

    public string massBuyAndUseItems
    {
        get
        {
            return (string)Language.listId["id20264"];
        }
    }

    public string massBuyItems
    {
        get
        {
            return (string)Language.listId["id20265"];
        }
    }

    public string massUseItems
    {
        get
        {
            return (string)Language.listId["id20266"];
        }
    }

    public string resultUsing
    {
        get
        {
            return (string)Language.listId["id20267"];
        }
    }

    public string useItemCaption
    {
        get
        {
            return (string)Language.listId["id20268"];
        }
    }
}
