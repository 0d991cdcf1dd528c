/*
 * Exposes the KingdomsWar texts as properties that read the shared Language.listId table by fixed
 * key. There is one key per property, running without gaps from id20338 to id20512 in declaration
 * order. Single texts are fetched and cast to string on every get, so they reflect whatever the
 * table holds at the moment of the call. LocationName is the only list. On its first get it builds
 * a JSONArray from 128 consecutive keys through Language.AddRange, stores it in _LocationName, and
 * returns that cached instance from then on. SimpleJson is imported only for that JSONArray type.
 */
using SimpleJson;

/// <summary>
/// Texts of the KingdomsWar group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XKingdomsWar
{
    /// <summary>
    /// The constructor initialises nothing; _LocationName stays null until LocationName is first
    /// read.
    /// </summary>
    public XKingdomsWar()
    {
    }

    /// <summary>
    /// id20338 opens this group's run, directly after id20337, the last key of the Kingdom_Dialog
    /// group.
    /// </summary>
    public string AreYouSureWantRelocateYourTownAnEnemyKingdom
    {
        get
        {
            return (string)Language.listId["id20338"];
        }
    }

    public string AreYouSureWantReturnYourTownBackYourHomeKingdom
    {
        get
        {
            return (string)Language.listId["id20339"];
        }
    }

    public string ArrivedFrom
    {
        get
        {
            return (string)Language.listId["id20340"];
        }
    }

    public string CompetitionEndedAt
    {
        get
        {
            return (string)Language.listId["id20341"];
        }
    }

    public string CompetitionEndsIn
    {
        get
        {
            return (string)Language.listId["id20342"];
        }
    }

    public string CompetitionStatistics
    {
        get
        {
            return (string)Language.listId["id20343"];
        }
    }

    public string CompletingTasksYouEarnPointsBringKingdomCloserVictory
    {
        get
        {
            // A plain lookup with no caching; each read costs one table access and one cast.
            return (string)Language.listId["id20344"];
        }
    }

    public string ConditionsOfReturnFromAnotherKingdom
    {
        get
        {
            return (string)Language.listId["id20345"];
        }
    }

    public string ItemAllowsReturnYourTownInYourKingdom
    {
        get
        {
            return (string)Language.listId["id20346"];
        }
    }

    public string ItemMovingBeginner_Text
    {
        get
        {
            return (string)Language.listId["id20347"];
        }
    }

    public string ItemUsedRelocateYourTownToAnEnemyKingdom_Text
    {
        get
        {
            return (string)Language.listId["id20348"];
        }
    }

    public string JarlsWithoutPoints
    {
        get
        {
            return (string)Language.listId["id20349"];
        }
    }

    public string KingdomsBattleEndYouCannotRelocateYourTownHere
    {
        get
        {
            return (string)Language.listId["id20350"];
        }
    }

    public string KingdomsBattle_Plashka
    {
        get
        {
            // Each property maps to exactly one key, so two texts that differ only by a name
            // suffix still need separate entries in the table.
            return (string)Language.listId["id20351"];
        }
    }

    public string KingdomsBattle_Revenge
    {
        get
        {
            return (string)Language.listId["id20352"];
        }
    }

    public string KingdomsCompetitionEndsIn
    {
        get
        {
            return (string)Language.listId["id20353"];
        }
    }

    public string KvkConductedThreeStages
    {
        get
        {
            // KvkConductedThreeStages closes the first run of single texts at id20354; the
            // LocationName list follows at id20355.
            return (string)Language.listId["id20354"];
        }
    }

    /// <summary>
    /// LocationName holds the longest key list in this document, 128 entries, and, unlike the
    /// string properties, returns a JSONArray.
    /// </summary>
    public JSONArray LocationName
    {
        get
        {
            // The null check alone decides whether to build; once built, the array is never
            // rebuilt, even if Language.listId later changes.
            if (this._LocationName != null)
            {
                return this._LocationName;
            }
            // The empty array is stored before AddRange runs, so a failure inside AddRange leaves
            // the field non-null and later gets return the unfinished array without trying again.
            this._LocationName = new JSONArray();
            // 128 keys from id20355 to id20482 (20482 − 20355 + 1 = 128) are passed as one
            // comma-separated string without spaces.
            Language.AddRange(this._LocationName, "id20355,id20356,id20357,id20358,id20359,id20360,id20361,id20362,id20363,id20364,id20365,id20366,id20367,id20368,id20369,id20370,id20371,id20372,id20373,id20374,id20375,id20376,id20377,id20378,id20379,id20380,id20381,id20382,id20383,id20384,id20385,id20386,id20387,id20388,id20389,id20390,id20391,id20392,id20393,id20394,id20395,id20396,id20397,id20398,id20399,id20400,id20401,id20402,id20403,id20404,id20405,id20406,id20407,id20408,id20409,id20410,id20411,id20412,id20413,id20414,id20415,id20416,id20417,id20418,id20419,id20420,id20421,id20422,id20423,id20424,id20425,id20426,id20427,id20428,id20429,id20430,id20431,id20432,id20433,id20434,id20435,id20436,id20437,id20438,id20439,id20440,id20441,id20442,id20443,id20444,id20445,id20446,id20447,id20448,id20449,id20450,id20451,id20452,id20453,id20454,id20455,id20456,id20457,id20458,id20459,id20460,id20461,id20462,id20463,id20464,id20465,id20466,id20467,id20468,id20469,id20470,id20471,id20472,id20473,id20474,id20475,id20476,id20477,id20478,id20479,id20480,id20481,id20482");
            return this._LocationName;
        }
    }

    public string LocationNotOccupiedSelectOneOptions
    {
        get
        {
            // Single texts resume at id20483, the key right after the LocationName run.
            return (string)Language.listId["id20483"];
        }
    }

    public string NotOccupiedCanMoveTownSelectItem
    {
        get
        {
            return (string)Language.listId["id20484"];
        }
    }

    public string OpponentKingdom
    {
        get
        {
            return (string)Language.listId["id20485"];
        }
    }

    public string OtherOppositions
    {
        get
        {
            return (string)Language.listId["id20486"];
        }
    }

    public string RelocateCannotWithHelpOfItemAvailableForClanMembers
    {
        get
        {
            return (string)Language.listId["id20487"];
        }
    }

    public string RelocateForDurationOfCompetition
    {
        get
        {
            return (string)Language.listId["id20488"];
        }
    }

    public string RelocateToChangeKingdom
    {
        get
        {
            return (string)Language.listId["id20489"];
        }
    }

    public string SystemMessageDescriptionKvk2_Defeat
    {
        get
        {
            // SystemMessageDescriptionKvk2_Defeat and SystemMessageDescriptionKvk2_Victory use the
            // adjacent keys id20490 and id20491; nothing here chooses between them, so the caller
            // reads the one that fits the outcome.
            return (string)Language.listId["id20490"];
        }
    }

    public string SystemMessageDescriptionKvk2_Victory
    {
        get
        {
            return (string)Language.listId["id20491"];
        }
    }

    public string TheLocationYourTownBeforeItWasRelocatedAnotherKingdom
    {
        get
        {
            return (string)Language.listId["id20492"];
        }
    }

    public string UseItemMoveYourTownOnGlobalMap
    {
        get
        {
            return (string)Language.listId["id20493"];
        }
    }

    public string UseItemMoveYourTownOnGlobalMapOrAnotherKingdom
    {
        get
        {
            return (string)Language.listId["id20494"];
        }
    }

    public string WithHelpOfItemNYouAtAnyMomentKindomsWarYouCanTransferTown
    {
        get
        {
            return (string)Language.listId["id20495"];
        }
    }

    public string YouCannotAttackJarlsInEnemyKingdomIfHeNoClan
    {
        get
        {
            return (string)Language.listId["id20496"];
        }
    }

    public string YouCannotCapturePlaceOfPowerInEnemyKingdom_Text
    {
        get
        {
            return (string)Language.listId["id20497"];
        }
    }

    public string YouCannotGetPersonalPointsDuringEvent
    {
        get
        {
            return (string)Language.listId["id20498"];
        }
    }

    public string YouCannotGetPointsAndCapturePlaceOfPowerInEnemyKingdom_Text
    {
        get
        {
            return (string)Language.listId["id20499"];
        }
    }

    public string YouCannotJoinOnslaughtInAnotherKingdom
    {
        get
        {
            return (string)Language.listId["id20500"];
        }
    }

    public string YouCannotPerformActionWhileBeingInYourHomeKingdom
    {
        get
        {
            // As in every getter here, a non-string value stored under this key makes the cast
            // throw at run time, while a stored null is returned as null.
            return (string)Language.listId["id20501"];
        }
    }

    public string YouCannotQuitClanWhileAnotherKingdom
    {
        get
        {
            return (string)Language.listId["id20502"];
        }
    }

    public string YouCannotRelocateYourTownHereBattleEndsOneMinute
    {
        get
        {
            return (string)Language.listId["id20503"];
        }
    }

    public string YouCannotTakePartOnslaughtThatIsTakingPlaceInAnotherKingdom
    {
        get
        {
            return (string)Language.listId["id20504"];
        }
    }

    public string YouCannotUseItemWhileAnotherKingdom
    {
        get
        {
            return (string)Language.listId["id20505"];
        }
    }

    public string YouCantLongerSendMessagesChat
    {
        get
        {
            return (string)Language.listId["id20506"];
        }
    }

    public string YouGetItemsForTakingPartInTheCompetition
    {
        get
        {
            return (string)Language.listId["id20507"];
        }
    }

    public string YouMustBeClanIfYouWantPersonalAndClanAchievements
    {
        get
        {
            return (string)Language.listId["id20508"];
        }
    }

    public string YouWillAbleReceiveRewardPersonalAchievementYourClanWinsGobalCompetition
    {
        get
        {
            return (string)Language.listId["id20509"];
        }
    }

    public string YourKingdom
    {
        get
        {
            return (string)Language.listId["id20510"];
        }
    }

    public string YourKingdomNotTakePartInCompetitionBecouseYoursKingdomYoung
    {
        get
        {
            return (string)Language.listId["id20511"];
        }
    }

    public string YourOpponentInCompetition
    {
        get
        {
            // id20512 is the last key of this group, ending the run that began at id20338.
            return (string)Language.listId["id20512"];
        }
    }

    /// <summary>
    /// Cache for LocationName: null until the first get, then the same instance is handed to every
    /// caller, so changes a caller makes to the array persist for later callers.
    /// </summary>
    private JSONArray _LocationName;
}
