/*
 * Serves the place of power title dialog in two ways. String labels are fetched from
 * Language.listId by a fixed key on each read. Two title lists are built lazily into JSONArray
 * fields through Language.AddRange and reused afterwards. The two lists are independent, so
 * reading one never builds the other.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using Random = UnityEngine.Random;

public class XPlaceOfPower_Title_Dialog
{
    /// <summary>
    /// Backing field for Titles_Description. It stays null until the first read, then keeps the
    /// built array.
    /// </summary>
    private JSONArray _Titles_Description;
    
    /// <summary>
    /// Backing field for Titles_Name. Once set, it is returned unchanged on every later read.
    /// </summary>
    private JSONArray _Titles_Name;
    
    public string AllOfYourClansmensTroopsGuardingPlaceOfPowerAreShownHere
    {
        get
        {
            return (string)Language.listId["id6415"];
        }
    }
    
    public string AssignToJarlNTitleN
    {
        get
        {
            return (string)Language.listId["id6345"];
        }
    }
    
    public string Connected_Win_Name_AssignTitle
    {
        get
        {
            return (string)Language.listId["id6344"];
        }
    }
    
    public string Duration
    {
        get
        {
            // Reads key id6408, not the key used by XPantheonAes.Duration, even though the
            // property names match.
            return (string)Language.listId["id6408"];
        }
    }
    
    public string ForSuccessfulOwnershipOfPlacesOfPowerForADayYouGetAReward
    {
        get
        {
            return (string)Language.listId["id6401"];
        }
    }
    
    public string Fortress_Param
    {
        get
        {
            return (string)Language.listId["id17702"];
        }
    }
    
    public string GivenTo
    {
        get
        {
            return (string)Language.listId["id6409"];
        }
    }
    
    public string GiveTitle
    {
        get
        {
            return (string)Language.listId["id11885"];
        }
    }
    
    public string HereAreListedAllTitlesThatKingCanAppointAndJarlsWhichTheyAreAssigned
    {
        get
        {
            return (string)Language.listId["id6407"];
        }
    }
    
    public string IfYourPlaceWasCaptureWhenYourReinforceOnMarch
    {
        get
        {
            return (string)Language.listId["id7455"];
        }
    }
    
    public string ItIistsAllAvailableTitlesThatYouCanAssignToSelectedJarl
    {
        get
        {
            return (string)Language.listId["id6397"];
        }
    }
    
    public string NumberBattles
    {
        get
        {
            return (string)Language.listId["id17470"];
        }
    }
    
    public string NumberJarlsAttackingPlacePower
    {
        get
        {
            return (string)Language.listId["id17469"];
        }
    }
    
    public string NumberOfScouts
    {
        get
        {
            return (string)Language.listId["id6414"];
        }
    }
    
    public string NumberOfTroops
    {
        get
        {
            return (string)Language.listId["id6413"];
        }
    }
    
    public string NumberReinforcements
    {
        get
        {
            // NumberReinforcements and NumberReinforcements_WithoutColon read separate keys,
            // id16683 and id17471. The second is its own entry, not the first with a character
            // trimmed.
            return (string)Language.listId["id16683"];
        }
    }
    
    public string NumberReinforcements_WithoutColon
    {
        get
        {
            return (string)Language.listId["id17471"];
        }
    }
    
    public string PlaceOfPowerKonung
    {
        get
        {
            // The konung label, status and long description use the neighbouring keys id6403,
            // id6404 and id6405.
            return (string)Language.listId["id6403"];
        }
    }
    
    public string PlaceOfPowerMostImportantLocationInCenterOfEachKingdomLeaderOfAClanThatOwnsAPlaceOfPowerItIsKonung
    {
        get
        {
            return (string)Language.listId["id6405"];
        }
    }
    
    public string PlaceOfPowerOnMap
    {
        get
        {
            return (string)Language.listId["id12643"];
        }
    }
    
    public string PlaceOfPowerStatus
    {
        get
        {
            return (string)Language.listId["id6404"];
        }
    }
    
    public string RewardPlacePower
    {
        get
        {
            return (string)Language.listId["id6400"];
        }
    }
    
    public string Tab_Info
    {
        get
        {
            // The Info, Title and Troops tab labels use the unrelated keys id7454, id6406 and
            // id6411.
            return (string)Language.listId["id7454"];
        }
    }
    
    public string Tab_Title
    {
        get
        {
            return (string)Language.listId["id6406"];
        }
    }
    
    public string Tab_Troops
    {
        get
        {
            return (string)Language.listId["id6411"];
        }
    }
    
    public string TitleNotGiven
    {
        get
        {
            return (string)Language.listId["id6410"];
        }
    }
    
    public JSONArray Titles_Description
    {
        get
        {
            // Built once per instance. The null check skips the AddRange call on every later read.
            if (this._Titles_Description == null)
            {
                this._Titles_Description = new JSONArray();
                // Seventeen consecutive keys, id6363 to id6379, concatenated into one
                // comma-separated string and passed in a single call.
                Language.AddRange(this._Titles_Description, "id6363"+","+"id6364"+","+"id6365"+","+"id6366"+","+"id6367"+","+"id6368"+","+"id6369"+","+"id6370"+","+"id6371"+","+"id6372"+","+"id6373"+","+"id6374"+","+"id6375"+","+"id6376"+","+"id6377"+","+"id6378"+","+"id6379");
            }
            return this._Titles_Description;
        }
    }
    
    public JSONArray Titles_Name
    {
        get
        {
            if (this._Titles_Name == null)
            {
                this._Titles_Name = new JSONArray();
                // Twenty-six keys in all. The first seventeen run from id6346 to id6362, ending
                // just before the description range. Nine more follow, id16016 to id16024.
                // Titles_Description is given seventeen keys, matching only the first group in
                // count.
                Language.AddRange(this._Titles_Name, "id6346"+","+"id6347"+","+"id6348"+","+"id6349"+","+"id6350"+","+"id6351"+","+"id6352"+","+"id6353"+","+"id6354"+","+"id6355"+","+"id6356"+","+"id6357"+","+"id6358"+","+"id6359"+","+"id6360"+","+"id6361"+","+"id6362"+","+"id16016"+","+"id16017"+","+"id16018"+","+"id16019"+","+"id16020"+","+"id16021"+","+"id16022"+","+"id16023"+","+"id16024");
            }
            return this._Titles_Name;
        }
    }
    
    public string TotalTroopsGuardingPlaceOfPower
    {
        get
        {
            return (string)Language.listId["id6412"];
        }
    }
    
    public string TotalTroopsHeadcount
    {
        get
        {
            // The guarding total and the headcount total read separate keys, id6412 and id6416.
            return (string)Language.listId["id6416"];
        }
    }
    
    public string YouHaveAlreadyAssignedAllAvailableTitles
    {
        get
        {
            return (string)Language.listId["id6398"];
        }
    }
    
    public string YourTroopsAreParticipatingInBattle
    {
        get
        {
            // Single-text properties here are never cached, so each read performs a new lookup.
            return (string)Language.listId["id16595"];
        }
    }
}
