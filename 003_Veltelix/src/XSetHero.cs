/// <summary>
/// Texts of the SetHero group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XSetHero
{
    /// <summary>
    /// Holds no state: every getter below reads Language.listId on each call and keeps nothing, so
    /// any number of instances return the same texts, and each read reflects what listId holds at
    /// that moment.
    /// </summary>
    public XSetHero()
    {
    }

    /// <summary>
    /// Keys run without gaps from id21306 here to id21323 at the end, in the order the properties
    /// are listed; XQuests_Dialog ends at id21305 and XSettings_Dialog begins at id21324, so a new
    /// text in this group cannot take the next number without colliding.
    /// </summary>
    public string AvailableSlot
    {
        get
        {
            // The cast turns the stored entry into the returned text; unlike XQuests, which builds
            // its JSONArray once and caches it, nothing is kept here between reads.
            return (string)Language.listId["id21306"];
        }
    }

    public string BasicSkills
    {
        get
        {
            return (string)Language.listId["id21307"];
        }
    }

    public string ChangeNameOfSetCaption
    {
        get
        {
            return (string)Language.listId["id21308"];
        }
    }

    public string CurrentSetHero
    {
        get
        {
            return (string)Language.listId["id21309"];
        }
    }

    public string EquipmentDifferentFromSaveSetHero
    {
        get
        {
            return (string)Language.listId["id21310"];
        }
    }

    public string EquipmentDifferentFromSaveSetHero_Text
    {
        get
        {
            return (string)Language.listId["id21311"];
        }
    }

    public string InaccessibleSlot
    {
        get
        {
            return (string)Language.listId["id21312"];
        }
    }

    public string InsufficientMemoryPoints
    {
        get
        {
            return (string)Language.listId["id21313"];
        }
    }

    /// <summary>
    /// The three NewSetHeroCaption texts take the consecutive keys id21314, id21315 and id21316;
    /// each is its own entry of listId, not a part of one string.
    /// </summary>
    public string NewSetHeroCaption
    {
        get
        {
            return (string)Language.listId["id21314"];
        }
    }

    public string NewSetHeroCaption_EnterTitle
    {
        get
        {
            return (string)Language.listId["id21315"];
        }
    }

    public string NewSetHeroCaption_MaxSymbols
    {
        get
        {
            return (string)Language.listId["id21316"];
        }
    }

    public string PleaseEnterNameOfSetHero
    {
        get
        {
            return (string)Language.listId["id21317"];
        }
    }

    public string ResetSkillsBtn
    {
        get
        {
            return (string)Language.listId["id21318"];
        }
    }

    public string SaveEquipmentInSetNotFoundInInventory
    {
        get
        {
            return (string)Language.listId["id21319"];
        }
    }

    public string SaveSetBtn
    {
        get
        {
            return (string)Language.listId["id21320"];
        }
    }

    public string SetHeroCaption
    {
        get
        {
            return (string)Language.listId["id21321"];
        }
    }

    public string ToSaveCurrentSetHeroSlotPress
    {
        get
        {
            return (string)Language.listId["id21322"];
        }
    }

    public string YouNeedOpenPreviousSlot
    {
        get
        {
            return (string)Language.listId["id21323"];
        }
    }
}
