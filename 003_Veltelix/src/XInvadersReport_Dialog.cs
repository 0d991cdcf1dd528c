/// <summary>
/// Texts of the InvadersReport_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XInvadersReport_Dialog
{
    /// <summary>
    /// The constructor sets no state, so creating an instance does no lookup; each property below
    /// reads Language.listId only when it is read.
    /// </summary>
    public XInvadersReport_Dialog()
    {
    }

    /// <summary>
    /// Keys in this class run from id20189 to id20215, one per property and rising in the order the
    /// properties are declared, so no two properties share a key.
    /// </summary>
    public string AccessMaterialInLair
    {
        get
        {
            // If listId yields a non-string object for this key, the explicit cast throws at run
            // time instead of returning null; a stored null passes through as null.
            return (string)Language.listId["id20189"];
        }
    }

    public string BuyEnergyInStore
    {
        get
        {
            return (string)Language.listId["id20190"];
        }
    }

    public string CannotAttackInvaders
    {
        get
        {
            return (string)Language.listId["id20191"];
        }
    }

    public string CommonAttack
    {
        get
        {
            return (string)Language.listId["id20192"];
        }
    }

    public string CommonHit
    {
        get
        {
            return (string)Language.listId["id20193"];
        }
    }

    public string CriticalHit
    {
        get
        {
            return (string)Language.listId["id20194"];
        }
    }

    public string Energy
    {
        get
        {
            return (string)Language.listId["id20195"];
        }
    }

    /// <summary>
    /// Nothing is cached here: each get repeats the lookup, so if the table's contents change, the
    /// next read returns the new text.
    /// </summary>
    public string EnergyRestoreIn
    {
        get
        {
            return (string)Language.listId["id20196"];
        }
    }

    public string Expirience
    {
        get
        {
            return (string)Language.listId["id20197"];
        }
    }

    public string ForAttackNeedKnowledge
    {
        get
        {
            return (string)Language.listId["id20198"];
        }
    }

    public string HeroCannotAttackInvaderInAnotherKingdom
    {
        get
        {
            return (string)Language.listId["id20199"];
        }
    }

    /// <summary>
    /// Like every property in this class, this one returns its text unformatted; any placeholders
    /// in the text are left for the caller to fill.
    /// </summary>
    public string HeroFigthWithInvaders
    {
        get
        {
            return (string)Language.listId["id20200"];
        }
    }

    public string HeroNotEnoughSkillsToHitInvaders
    {
        get
        {
            return (string)Language.listId["id20201"];
        }
    }

    public string Hits
    {
        get
        {
            return (string)Language.listId["id20202"];
        }
    }

    public string IncreaseAttack
    {
        get
        {
            return (string)Language.listId["id20203"];
        }
    }

    public string InvaderLair
    {
        get
        {
            return (string)Language.listId["id20204"];
        }
    }

    public string InvadersCaption
    {
        get
        {
            return (string)Language.listId["id20205"];
        }
    }

    public string InvadersDestroyed
    {
        get
        {
            return (string)Language.listId["id20206"];
        }
    }

    public string InvadersHit
    {
        get
        {
            return (string)Language.listId["id20207"];
        }
    }

    public string Life
    {
        get
        {
            return (string)Language.listId["id20208"];
        }
    }

    /// <summary>
    /// MarchTime and RestoreTime use separate keys, id20209 and id20213, so they can hold different
    /// texts even though both name a time.
    /// </summary>
    public string MarchTime
    {
        get
        {
            return (string)Language.listId["id20209"];
        }
    }

    public string MaxEnergyRestore
    {
        get
        {
            return (string)Language.listId["id20210"];
        }
    }

    public string NeedMoreEnergyForAttack
    {
        get
        {
            return (string)Language.listId["id20211"];
        }
    }

    public string NotEnoughEnergy
    {
        get
        {
            return (string)Language.listId["id20212"];
        }
    }

    public string RestoreTime
    {
        get
        {
            return (string)Language.listId["id20213"];
        }
    }

    public string SerialAttackIncreaseStats
    {
        get
        {
            return (string)Language.listId["id20214"];
        }
    }

    /// <summary>
    /// The last property of the group; its key id20215 ends the run, and the next key, id20216,
    /// belongs to the IphoneX_Interface group.
    /// </summary>
    public string YourHerodidntHaveEnoughEnergyToAttackInvader
    {
        get
        {
            // Same single-key lookup as the rest of the class, with no fallback text if the table
            // lacks this key.
            return (string)Language.listId["id20215"];
        }
    }
}
