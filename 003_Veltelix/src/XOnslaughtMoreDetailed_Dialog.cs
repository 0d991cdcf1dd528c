/*
 * Exposes the onslaught dialog texts as read-only string properties. Each getter looks up one
 * fixed key in the shared Language.listId table and casts the entry to string. The class keeps no
 * fields and no state, so every instance returns the same text, and no call order is required. It
 * does depend on the table already holding these keys when a property is read.
 */
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Every getter below repeats the same lookup-and-cast pattern. Adding a text means adding one more
/// property with its own key; nothing else in the class has to change.
/// </summary>
public class XOnslaughtMoreDetailed_Dialog
{
    public string AllYourMarchesParticipatingInOnslaught
    {
        get
        {
            // The key is looked up again on every access instead of being stored. If
            // Language.listId changes between two reads, the second read returns the newer entry.
            return (string)Language.listId["id17884"];
        }
    }
    
    public string AnOnslaughtTroopHasBeenFormed
    {
        get
        {
            return (string)Language.listId["id11953"];
        }
    }
    
    public string AvailableStormIncompleteStructure
    {
        get
        {
            return (string)Language.listId["id11679"];
        }
    }
    
    public string Connected_Win_Name_DeblockSlot
    {
        get
        {
            // Reads its own key, id6240, apart from Win_Name's id6229. The two titles are separate
            // entries, and neither is built from the other.
            return (string)Language.listId["id6240"];
        }
    }
    
    public string Forces
    {
        get
        {
            return (string)Language.listId["id6232"];
        }
    }
    
    public string ForcesArrivedAndAwaitBeginningOfOnslaught
    {
        get
        {
            return (string)Language.listId["id6234"];
        }
    }
    
    public string HeroAndShamanOnOtherMarches
    {
        get
        {
            return (string)Language.listId["id17883"];
        }
    }
    
    public string LevelOfHero
    {
        get
        {
            return (string)Language.listId["id6243"];
        }
    }
    
    public string MaximumNumberOfTroopsInOnslaught
    {
        get
        {
            return (string)Language.listId["id17885"];
        }
    }
    
    public string Onslaught_Begun
    {
        get
        {
            return (string)Language.listId["id18339"];
        }
    }
    
    public string OnslaughtStartedYouCanSpeedUp
    {
        get
        {
            return (string)Language.listId["id17881"];
        }
    }
    
    public string ParticipantsOfOnslaught
    {
        get
        {
            // The participant heading and the total forces label use adjacent keys, id6230 and
            // id6231. Forces itself, id6232, follows right after.
            return (string)Language.listId["id6230"];
        }
    }
    
    public string TimeBeforeArrivalToTarget
    {
        get
        {
            return (string)Language.listId["id6251"];
        }
    }
    
    public string TimeUntilBeginningOfOnslaught
    {
        get
        {
            return (string)Language.listId["id6233"];
        }
    }
    
    public string ToStartOnslaunghtNeedWarriors
    {
        get
        {
            return (string)Language.listId["id11680"];
        }
    }
    
    public string TotalForces
    {
        get
        {
            return (string)Language.listId["id6231"];
        }
    }
    
    public string TroopCanRemovedFromOnslaught
    {
        get
        {
            return (string)Language.listId["id15417"];
        }
    }
    
    public string UnitCanNotShippedAssaultWithoutLeader
    {
        get
        {
            return (string)Language.listId["id15433"];
        }
    }
    
    public string Win_Name
    {
        get
        {
            return (string)Language.listId["id6229"];
        }
    }
    
    public string WithHelpOfItemNYouCanOpenAdditionalSlotForOneMoreParticipantOfOnslaught
    {
        get
        {
            // Properties are ordered alphabetically by name, not by key, so the ids jump around.
            // Match a text to its entry by key, not by its position in the class.
            return (string)Language.listId["id6242"];
        }
    }
    
    public string YouCanDeblockThisSlotAndLetOneMoreJarlTakePartInOnslaught
    {
        get
        {
            return (string)Language.listId["id6241"];
        }
    }
    
    public string YouCanDeblockThisSlotForOneMoreJarl
    {
        get
        {
            return (string)Language.listId["id6239"];
        }
    }
    
    public string YouCanParticipateInOnslaught
    {
        get
        {
            // This key sits in the id17881 to id17885 block with several other onslaught messages.
            // It is still read on its own, like every other property here.
            return (string)Language.listId["id17882"];
        }
    }
    
    public string YouCanRemoveThisJarlFromListOfParticipants
    {
        get
        {
            return (string)Language.listId["id6235"];
        }
    }
    
    public string YouCanSendYourForcesAndTakePartInJointOnslaught
    {
        get
        {
            return (string)Language.listId["id6237"];
        }
    }
    
    public string YouSureWantStartAssaultIncompleteDetachmentSoldiers
    {
        get
        {
            // As with every getter in this class, the entry for the key is returned unchanged.
            // Anything further done with the text is left to the caller.
            return (string)Language.listId["id11681"];
        }
    }
}
