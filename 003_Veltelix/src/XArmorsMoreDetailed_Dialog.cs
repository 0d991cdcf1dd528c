/// <summary>
/// Texts of the ArmorsMoreDetailed_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XArmorsMoreDetailed_Dialog
{
    public XArmorsMoreDetailed_Dialog()
    {
    }

    public string AfterDestructionItemYouWillBeRefundedPartiallyOfMaterials
    {
        get
        {
            return (string)Language.listId["id20048"];
        }
    }

    public string Amulet
    {
        get
        {
            return (string)Language.listId["id20049"];
        }
    }

    public string Armor
    {
        get
        {
            return (string)Language.listId["id20050"];
        }
    }

    public string Boots
    {
        get
        {
            return (string)Language.listId["id20051"];
        }
    }

    public string Helmet
    {
        get
        {
            return (string)Language.listId["id20052"];
        }
    }

    public string QualityOfItem
    {
        get
        {
            return (string)Language.listId["id20053"];
        }
    }

    public string Weapon
    {
        get
        {
            return (string)Language.listId["id20054"];
        }
    }
}
