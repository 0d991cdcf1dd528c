/*
 * Provides the Aes and pantheon texts in two forms. Single strings are fetched from
 * Language.listId by a fixed key on every read. Lists are JSONArrays, each built on its first read
 * by passing Language.AddRange one comma-joined string of keys, then kept in a private field. Each
 * list owns its own backing field, which starts null and is filled at most once per instance. The
 * keys in each joined string are passed in ascending order.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using Random = UnityEngine.Random;

public class XPantheonAes
{
    /// <summary>
    /// Backing field for Aes_Description_Full. It stays null until that getter first runs, then
    /// holds the same array for the rest of the instance's life.
    /// </summary>
    private JSONArray _Aes_Description_Full;
    
    /// <summary>
    /// Backing field for Aes_Description_Short, filled by its getter on first read in the same lazy
    /// way.
    /// </summary>
    private JSONArray _Aes_Description_Short;
    
    /// <summary>
    /// Cached list behind Aes_Name, created and filled the first time Aes_Name is read.
    /// </summary>
    private JSONArray _Aes_Name;
    
    /// <summary>
    /// This field and the next two back the pantheon type lists. Each one is set once by its own
    /// getter, and this class never sets it back to null.
    /// </summary>
    private JSONArray _PantheonType_Description;
    
    private JSONArray _PantheonType_Name;
    
    private JSONArray _PantheonType_OffenseAgainstWithLinks;
    
    public string ActiveBlessingOfTheAes
    {
        get
        {
            return (string)Language.listId["id17542"];
        }
    }
    
    public string Aes_Caption
    {
        get
        {
            return (string)Language.listId["id17611"];
        }
    }
    
    public JSONArray Aes_Description_Full
    {
        get
        {
            // The null test makes the build run only once. Later reads skip it and return the
            // cached array, so a key added to the string below only takes effect in a new
            // instance.
            if (this._Aes_Description_Full == null)
            {
                this._Aes_Description_Full = new JSONArray();
                // The pieces concatenate into one argument, "id17674,id17675,…,id17683": ten
                // consecutive keys joined by commas, handed to AddRange in a single call.
                Language.AddRange(this._Aes_Description_Full, "id17674"+","+"id17675"+","+"id17676"+","+"id17677"+","+"id17678"+","+"id17679"+","+"id17680"+","+"id17681"+","+"id17682"+","+"id17683");
            }
            return this._Aes_Description_Full;
        }
    }
    
    public JSONArray Aes_Description_Short
    {
        get
        {
            if (this._Aes_Description_Short == null)
            {
                this._Aes_Description_Short = new JSONArray();
                // Ten consecutive keys, id17664 through id17673, ending just before the
                // full-description range. The short and full description lists are therefore given
                // the same number of keys.
                Language.AddRange(this._Aes_Description_Short, "id17664"+","+"id17665"+","+"id17666"+","+"id17667"+","+"id17668"+","+"id17669"+","+"id17670"+","+"id17671"+","+"id17672"+","+"id17673");
            }
            return this._Aes_Description_Short;
        }
    }
    
    public JSONArray Aes_Name
    {
        get
        {
            if (this._Aes_Name == null)
            {
                this._Aes_Name = new JSONArray();
                // Ten name keys, id17632 to id17641, the same count as each of the two description
                // lists.
                Language.AddRange(this._Aes_Name, "id17632"+","+"id17633"+","+"id17634"+","+"id17635"+","+"id17636"+","+"id17637"+","+"id17638"+","+"id17639"+","+"id17640"+","+"id17641");
            }
            return this._Aes_Name;
        }
    }
    
    public string Aes_Tab
    {
        get
        {
            // Plain string properties like this one are not cached. Each read repeats the lookup
            // and the cast.
            return (string)Language.listId["id17605"];
        }
    }
    
    public string AesAlreadySummonedBlessingEndsIn
    {
        get
        {
            return (string)Language.listId["id17317"];
        }
    }
    
    public string AesBonuses_Active
    {
        get
        {
            return (string)Language.listId["id17546"];
        }
    }
    
    public string AesBonuses_All
    {
        get
        {
            // The all, active and passive bonus headings use three adjacent keys, id17545, id17546
            // and id17547. The all heading comes first in key order.
            return (string)Language.listId["id17545"];
        }
    }
    
    public string AesBonuses_Passive
    {
        get
        {
            return (string)Language.listId["id17547"];
        }
    }
    
    public string AesHasReachedMaximumLevel
    {
        get
        {
            return (string)Language.listId["id17330"];
        }
    }
    
    public string AesirNEnhancedTo_N
    {
        get
        {
            return (string)Language.listId["id17864"];
        }
    }
    
    public string AesRecovery
    {
        get
        {
            return (string)Language.listId["id17309"];
        }
    }
    
    public string AesSummoned
    {
        get
        {
            return (string)Language.listId["id17541"];
        }
    }
    
    public string AesToFavorite_Add
    {
        get
        {
            // The add and remove favourite labels are separate adjacent entries, id17662 and
            // id17663. Neither text is derived from the other.
            return (string)Language.listId["id17662"];
        }
    }
    
    public string AesToFavorite_Remove
    {
        get
        {
            return (string)Language.listId["id17663"];
        }
    }
    
    public string AnotherPlayerProfile_AesIsHidden
    {
        get
        {
            return (string)Language.listId["id17566"];
        }
    }
    
    public string AnotherPlayerProfile_AesNotSummoned
    {
        get
        {
            return (string)Language.listId["id17567"];
        }
    }
    
    public string AnotherPlayerProfile_InfoAboutAes
    {
        get
        {
            return (string)Language.listId["id17565"];
        }
    }
    
    public string AreSureYouWantSummonAes
    {
        get
        {
            return (string)Language.listId["id17319"];
        }
    }
    
    public string Blessing
    {
        get
        {
            return (string)Language.listId["id17552"];
        }
    }
    
    public string BonusesAes_vs_Aes
    {
        get
        {
            return (string)Language.listId["id17549"];
        }
    }
    
    public string CannotToSummon
    {
        get
        {
            return (string)Language.listId["id17608"];
        }
    }
    
    public string CanToSummon
    {
        get
        {
            return (string)Language.listId["id17607"];
        }
    }
    
    public string CostEnhanceToLevel
    {
        get
        {
            return (string)Language.listId["id17322"];
        }
    }
    
    public string Duration
    {
        get
        {
            // Shares its name with Duration in XPlaceOfPower_Title_Dialog but reads a different
            // key, id17553 rather than id6408, so the two can show different text.
            return (string)Language.listId["id17553"];
        }
    }
    
    public string EnhanceBtn
    {
        get
        {
            return (string)Language.listId["id17326"];
        }
    }
    
    public string EnhanceForGold
    {
        get
        {
            return (string)Language.listId["id17325"];
        }
    }
    
    public string EnhanceForItem
    {
        get
        {
            return (string)Language.listId["id17324"];
        }
    }
    
    /// <summary>
    /// The three enhance options, for resources, item and gold, use keys id17323 to id17325,
    /// followed by the button label EnhanceBtn at id17326.
    /// </summary>
    public string EnhanceForResources
    {
        get
        {
            return (string)Language.listId["id17323"];
        }
    }
    
    public string EnhancingAes_CityMap
    {
        get
        {
            return (string)Language.listId["id17312"];
        }
    }
    
    public string EnhancingAesToLevel
    {
        get
        {
            return (string)Language.listId["id17327"];
        }
    }
    
    public string ExperienceAndInfluence
    {
        get
        {
            return (string)Language.listId["id17863"];
        }
    }
    
    public string HowGet_DestroyEnemyTroopsFromOtherKingdoms
    {
        get
        {
            return (string)Language.listId["id17321"];
        }
    }
    
    public string InOrderReceiveAesBonusesYouNeedUpLevel
    {
        get
        {
            return (string)Language.listId["id17306"];
        }
    }
    
    public string ItemShardSoulWillAllowInstantlyRaiseLevelAsa
    {
        get
        {
            return (string)Language.listId["id17320"];
        }
    }
    
    public string LevelOfAes_NofN
    {
        get
        {
            return (string)Language.listId["id17540"];
        }
    }
    
    public string MoreAboutAesBonuses
    {
        get
        {
            return (string)Language.listId["id17543"];
        }
    }
    
    public string NoAesirFoundChangeSearchSettings
    {
        get
        {
            return (string)Language.listId["id17868"];
        }
    }
    
    public string NoAesirToSummon
    {
        get
        {
            return (string)Language.listId["id17606"];
        }
    }
    
    public string PantheonType_Caption
    {
        get
        {
            return (string)Language.listId["id17610"];
        }
    }
    
    public JSONArray PantheonType_Description
    {
        get
        {
            if (this._PantheonType_Description == null)
            {
                this._PantheonType_Description = new JSONArray();
                // Four keys: id17568, then id17599 to id17601, so the first is not adjacent to the
                // rest. Each of the other two pantheon type lists is also given four keys.
                Language.AddRange(this._PantheonType_Description, "id17568"+","+"id17599"+","+"id17600"+","+"id17601");
            }
            return this._PantheonType_Description;
        }
    }
    
    public JSONArray PantheonType_Name
    {
        get
        {
            if (this._PantheonType_Name == null)
            {
                this._PantheonType_Name = new JSONArray();
                // Names come from id17561 to id17564, a separate range from the description keys.
                // The array is built the same way, once, on first read.
                Language.AddRange(this._PantheonType_Name, "id17561"+","+"id17562"+","+"id17563"+","+"id17564");
            }
            return this._PantheonType_Name;
        }
    }
    
    public JSONArray PantheonType_OffenseAgainstWithLinks
    {
        get
        {
            if (this._PantheonType_OffenseAgainstWithLinks == null)
            {
                this._PantheonType_OffenseAgainstWithLinks = new JSONArray();
                // Built independently of the other two pantheon type lists. Reading this property
                // does not create or fill them.
                Language.AddRange(this._PantheonType_OffenseAgainstWithLinks, "id17646"+","+"id17647"+","+"id17648"+","+"id17649");
            }
            return this._PantheonType_OffenseAgainstWithLinks;
        }
    }
    
    public string Recovery
    {
        get
        {
            // Recovery and AesRecovery read different keys, id17311 and id17309, so they are two
            // separate texts.
            return (string)Language.listId["id17311"];
        }
    }
    
    public string Report_Aes
    {
        get
        {
            return (string)Language.listId["id17313"];
        }
    }
    
    public string Report_AesNotSummoned
    {
        get
        {
            return (string)Language.listId["id17315"];
        }
    }
    
    public string Report_NoAes
    {
        get
        {
            return (string)Language.listId["id17314"];
        }
    }
    
    public string Report_RewardKillingEnemyWarriors
    {
        get
        {
            return (string)Language.listId["id17316"];
        }
    }
    
    public string Report_YourClanAttackEnemyGetRewardItemsN
    {
        get
        {
            return (string)Language.listId["id17652"];
        }
    }
    
    public string RequirementsForEnhancingAesToLevel
    {
        get
        {
            return (string)Language.listId["id17329"];
        }
    }
    
    public string RewardsForEnhanceAes
    {
        get
        {
            return (string)Language.listId["id17551"];
        }
    }
    
    public string StrongholdStatisticAesBonus_Active
    {
        get
        {
            // The active and passive stronghold statistic headings use adjacent keys in reverse
            // order, with passive at id17861 and active at id17862.
            return (string)Language.listId["id17862"];
        }
    }
    
    public string StrongholdStatisticAesBonus_Passive
    {
        get
        {
            return (string)Language.listId["id17861"];
        }
    }
    
    public string SummonAes_Btn
    {
        get
        {
            return (string)Language.listId["id17544"];
        }
    }
    
    public string Summoned
    {
        get
        {
            return (string)Language.listId["id17310"];
        }
    }
    
    public string SummoningNewAesCancelsCurrentBlessing
    {
        get
        {
            return (string)Language.listId["id17318"];
        }
    }
    
    public string WarOfAesir_Caption
    {
        get
        {
            return (string)Language.listId["id17603"];
        }
    }
    
    public string WarOfAesir_Description
    {
        get
        {
            return (string)Language.listId["id17604"];
        }
    }
    
    public string WarOfAesir_Tab
    {
        get
        {
            // The WarOfAesir tab, caption and description use three neighbouring keys, id17602,
            // id17603 and id17604, starting with the tab.
            return (string)Language.listId["id17602"];
        }
    }
    
    public string YouAlreadyEnhancingAesForResoursesYouCantStartSameEnhancing
    {
        get
        {
            return (string)Language.listId["id17865"];
        }
    }
    
    public string YouAreSureCancelEnchanceAesir
    {
        get
        {
            return (string)Language.listId["id17859"];
        }
    }
    
    public string YouCanSummonAesAfterEnhanting
    {
        get
        {
            return (string)Language.listId["id17870"];
        }
    }
    
    public string YouCanSummonAesIn
    {
        get
        {
            return (string)Language.listId["id17869"];
        }
    }
    
    public string YouCanSummonThisAesDuringEnhancingProcess
    {
        get
        {
            return (string)Language.listId["id17328"];
        }
    }
    
    public string YouNeedEnchanceAesToLevelN
    {
        get
        {
            return (string)Language.listId["id17609"];
        }
    }
    
    public string YouWillKnowAboutAesirAndWarOfAesirAfterConstructionEnds
    {
        get
        {
            // Like the other single-text properties, this one reads its key on every access and
            // keeps no copy.
            return (string)Language.listId["id17858"];
        }
    }
}
