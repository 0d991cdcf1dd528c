/// <summary>
/// Texts of the Mail_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XMail_Dialog
{
    /// <summary>
    /// Nothing is stored per instance. Each property below reads the static Language.listId on
    /// every access, so a new instance gives no different text.
    /// </summary>
    public XMail_Dialog()
    {
    }

    /// <summary>
    /// The getter keeps no copy of the text, so any change to listId shows up on the next read.
    /// </summary>
    public string ArrivedReinforcements
    {
        get
        {
            // If listId returns an object, the cast passes null through and fails right here on a
            // value that is not a string.
            return (string)Language.listId["id20810"];
        }
    }

    public string ClansBattleSpyDetected
    {
        get
        {
            return (string)Language.listId["id20811"];
        }
    }

    public string EnemySuccessfullyConductedEspionage
    {
        get
        {
            return (string)Language.listId["id20812"];
        }
    }

    public string LoadingMessages
    {
        get
        {
            return (string)Language.listId["id20813"];
        }
    }

    public string NoLetters
    {
        get
        {
            return (string)Language.listId["id20814"];
        }
    }

    public string ResourcesReceived
    {
        get
        {
            return (string)Language.listId["id20815"];
        }
    }

    public string ResourcesReturned_Caption
    {
        get
        {
            return (string)Language.listId["id20816"];
        }
    }

    public string SavedContact
    {
        get
        {
            return (string)Language.listId["id20817"];
        }
    }

    public string ShowFullList
    {
        get
        {
            return (string)Language.listId["id20818"];
        }
    }

    public string SuccessfulAttack
    {
        get
        {
            return (string)Language.listId["id20819"];
        }
    }

    public string SuccessfulCollectionOfResources
    {
        get
        {
            return (string)Language.listId["id20820"];
        }
    }

    /// <summary>
    /// Each successful and unsuccessful outcome has its own key. For example, SuccessfulAttack
    /// reads id20819 and UnsuccessfulAttack reads id20824, so one text can change without touching
    /// its pair.
    /// </summary>
    public string SuccessfulDefense
    {
        get
        {
            return (string)Language.listId["id20821"];
        }
    }

    public string SuccessfulEspionage
    {
        get
        {
            return (string)Language.listId["id20822"];
        }
    }

    public string SuccessfulOnslaught
    {
        get
        {
            return (string)Language.listId["id20823"];
        }
    }

    public string UnsuccessfulAttack
    {
        get
        {
            return (string)Language.listId["id20824"];
        }
    }

    public string UnsuccessfulDefense
    {
        get
        {
            return (string)Language.listId["id20825"];
        }
    }

    public string UnsuccessfulEspionage
    {
        get
        {
            return (string)Language.listId["id20826"];
        }
    }

    public string UnsuccessfulGoldHarvest
    {
        get
        {
            return (string)Language.listId["id20827"];
        }
    }

    public string UnsuccessfulOnslaught
    {
        get
        {
            return (string)Language.listId["id20828"];
        }
    }

    public string YouExposedEspionage
    {
        get
        {
            return (string)Language.listId["id20829"];
        }
    }

    /// <summary>
    /// Tab_Letters and Tab_Reports use id21362 and id21363. These are far from the id20810 to
    /// id20829 run used by the report texts around them.
    /// </summary>
    public string Tab_Letters
    {
        get
        {
            return (string)Language.listId["id21362"];
        }
    }

    public string Tab_Reports
    {
        get
        {
            return (string)Language.listId["id21363"];
        }
    }

    /// <summary>
    /// This property reads id20830, the next key after YouExposedEspionage's id20829, even though
    /// it is written after the two tab properties. The order of properties in the file does not set
    /// the keys.
    /// </summary>
    public string YouHaveBeenLeftByReinforcements
    {
        get
        {
            return (string)Language.listId["id20830"];
        }
    }
}
