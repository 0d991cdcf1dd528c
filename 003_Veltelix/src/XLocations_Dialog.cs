/// <summary>
/// Texts of the Locations_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XLocations_Dialog
{
    /// <summary>
    /// The constructor stores nothing, and every property reads the static Language.listId
    /// directly, so any instance returns the same texts as any other.
    /// </summary>
    public XLocations_Dialog()
    {
    }

    /// <summary>
    /// Each getter looks its key up again on every read and keeps no copy, so the result is
    /// whatever listId holds at the moment of the call.
    /// </summary>
    public string BonusLocation
    {
        get
        {
            // If listId hands back an object, this cast passes a null value through as null and
            // fails at this read on a value that is not a string.
            return (string)Language.listId["id20775"];
        }
    }

    public string CannotAttackLocationCapturedByJarlOfYourClan
    {
        get
        {
            return (string)Language.listId["id20776"];
        }
    }

    /// <summary>
    /// The long property name is only a label. The text returned is whatever the language file
    /// stores under id20777.
    /// </summary>
    public string ChooseTimeTillBeginningOfJointOnslaughtOfTargetWithinAllForcesUnitedUnderYourBanners
    {
        get
        {
            return (string)Language.listId["id20777"];
        }
    }

    public string CitiesOfOtherJarlsUsuallyAreGoodProtectedButInCaseOfSuccessfulAttackLootWillCompensateAllLosses
    {
        get
        {
            return (string)Language.listId["id20778"];
        }
    }

    public string GoldMineDisappear
    {
        get
        {
            return (string)Language.listId["id20779"];
        }
    }

    public string GoldOfTheGodsTimer_Text
    {
        get
        {
            return (string)Language.listId["id20780"];
        }
    }

    public string InCityRunsPeaceTreatyAttackOrEspionageIsImpossible
    {
        get
        {
            return (string)Language.listId["id20781"];
        }
    }

    public string InfoGoldMine_TextCaption
    {
        get
        {
            return (string)Language.listId["id20782"];
        }
    }

    public string InfoGoldOfGodsMine_SpeedText
    {
        get
        {
            return (string)Language.listId["id20783"];
        }
    }

    public string InfoGoldOfGodsMine_Text
    {
        get
        {
            return (string)Language.listId["id20784"];
        }
    }

    /// <summary>
    /// IsMissing and RequiredItemsIsMissing use separate keys, id20785 and id20793, so each
    /// language file can word them differently.
    /// </summary>
    public string IsMissing
    {
        get
        {
            return (string)Language.listId["id20785"];
        }
    }

    /// <summary>
    /// Keys in this class run one after another, from id20775 for BonusLocation to id20798 for
    /// UnderProtection, in the order the properties are written.
    /// </summary>
    public string Level
    {
        get
        {
            return (string)Language.listId["id20786"];
        }
    }

    public string LocationIsNotCapturedTransferringCityPossible
    {
        get
        {
            return (string)Language.listId["id20787"];
        }
    }

    public string LocationNotCapturedCantMoveTownTownLevelAndNotYourOpponent
    {
        get
        {
            return (string)Language.listId["id20788"];
        }
    }

    public string OhJarlGodsFavorYouByRevealingPlaceOfPower
    {
        get
        {
            return (string)Language.listId["id20789"];
        }
    }

    public string Open
    {
        get
        {
            return (string)Language.listId["id20790"];
        }
    }

    public string OtherPlayerCityActiveShield
    {
        get
        {
            return (string)Language.listId["id20791"];
        }
    }

    /// <summary>
    /// Short names such as Power, Status and Title read only their own keys here: id20792, id20796
    /// and id20797. A property of the same name in another group reads whichever key that group
    /// names.
    /// </summary>
    public string Power
    {
        get
        {
            return (string)Language.listId["id20792"];
        }
    }

    public string RequiredItemsIsMissing
    {
        get
        {
            return (string)Language.listId["id20793"];
        }
    }

    public string ResourceProductionInProgress
    {
        get
        {
            return (string)Language.listId["id20794"];
        }
    }

    public string Siege
    {
        get
        {
            return (string)Language.listId["id20795"];
        }
    }

    public string Status
    {
        get
        {
            return (string)Language.listId["id20796"];
        }
    }

    public string Title
    {
        get
        {
            return (string)Language.listId["id20797"];
        }
    }

    /// <summary>
    /// UnderProtection holds the last key of this run. A text added to the group needs a key that
    /// no other property reads, or both properties would return the same entry.
    /// </summary>
    public string UnderProtection
    {
        get
        {
            return (string)Language.listId["id20798"];
        }
    }
}
