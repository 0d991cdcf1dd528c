/*
 * Serves the texts for detailed report dialogs as read-only instance properties, all drawn from
 * the Language type. Each string property indexes Language.listId with one fixed id on every read
 * and keeps no state of its own. Each JSONArray property builds its list on first read by passing
 * a comma-separated id string to Language.AddRange, stores it in a private backing field and
 * returns that same array afterwards. No call order is needed: any property may be read first, and
 * an array is created only when its own property is read.
 */
using SimpleJson;
/// <summary>
/// Has no constructor logic, and its only instance state is the ten backing fields at the end. Two
/// instances therefore each build and hold their own copy of every list.
/// </summary>
public class XReportsMoreDetailed_Dialogs
{
    /// <summary>
    /// Returns the entry stored under its id on every read, and depends on no other member of the
    /// class.
    /// </summary>
    public string A2Of9
    {
        get
        {
            // The lookup runs on each read and nothing is stored, so if the contents of
            // Language.listId change, the next read sees the new entry. A value under the key that
            // is not a string makes the cast throw here, at read time rather than when the table
            // is filled.
            return (string)Language.listId["id2152"];
        }
    }

    public string ActionNotCompleted
    {
        get
        {
            // A single text looked up on its own; reading it does not build any of the four
            // ActionNotCompleted_ arrays below.
            return (string)Language.listId["id1772"];
        }
    }

    /// <summary>
    /// A lazily built list; every JSONArray property in this class uses the same check, create,
    /// fill and return sequence, each with its own backing field and id string.
    /// </summary>
    public JSONArray ActionNotCompleted_Attack
    {
        get
        {
            // A non-null field means an earlier read already built the list, so the same array
            // instance is handed out again. Callers share it, and any change one of them makes to
            // it is seen by every later read on this instance.
            if (this._ActionNotCompleted_Attack != null)
            {
                return this._ActionNotCompleted_Attack;
            }
            // The new array is stored before it is filled, so if AddRange throws, the field is
            // already non-null. Later reads then return the array as it stands and do not attempt
            // the fill again.
            this._ActionNotCompleted_Attack = new JSONArray();
            // The sixteen ids reach AddRange as one comma-separated string, in the order written.
            // This line runs at most once per instance, because the field is set just before it.
            Language.AddRange(this._ActionNotCompleted_Attack, "id1775,id1776,id1777,id1778,id1779,id1780,id11643,id11644,id11645,id13065,id14269,id16235,id17269,id17271,id17272,id17273");
            return this._ActionNotCompleted_Attack;
        }
    }

    public JSONArray ActionNotCompleted_Espionage
    {
        get
        {
            if (this._ActionNotCompleted_Espionage != null)
            {
                return this._ActionNotCompleted_Espionage;
            }
            this._ActionNotCompleted_Espionage = new JSONArray();
            // Seventeen ids in one string; a missing comma between two of them would run both ids
            // together in the string AddRange receives.
            Language.AddRange(this._ActionNotCompleted_Espionage, "id1781,id1782,id1783,id1784,id1785,id1786,id1791,id8116,id8117,id11646,id13066,id14270,id16236,id17274,id17275,id17276,id17277");
            return this._ActionNotCompleted_Espionage;
        }
    }

    public JSONArray ActionNotCompleted_Onslaught
    {
        get
        {
            if (this._ActionNotCompleted_Onslaught != null)
            {
                return this._ActionNotCompleted_Onslaught;
            }
            this._ActionNotCompleted_Onslaught = new JSONArray();
            // Thirteen ids: eleven consecutive ones followed by two from a much later range, all
            // handed to AddRange in that order.
            Language.AddRange(this._ActionNotCompleted_Onslaught, "id6302,id6303,id6304,id6305,id6306,id6307,id6308,id6309,id6310,id6311,id6312,id17307,id17308");
            return this._ActionNotCompleted_Onslaught;
        }
    }

    public JSONArray ActionNotCompleted_Reinforcements
    {
        get
        {
            if (this._ActionNotCompleted_Reinforcements != null)
            {
                return this._ActionNotCompleted_Reinforcements;
            }
            this._ActionNotCompleted_Reinforcements = new JSONArray();
            // Worked case: the first read creates an empty array and passes these six ids to
            // AddRange. A second read finds the field set and returns the identical array without
            // calling AddRange again.
            Language.AddRange(this._ActionNotCompleted_Reinforcements, "id1787,id1788,id1789,id1790,id17643,id17644");
            return this._ActionNotCompleted_Reinforcements;
        }
    }

    public string Advisor
    {
        get
        {
            return (string)Language.listId["id14579"];
        }
    }

    public string AdvisorMissing
    {
        get
        {
            return (string)Language.listId["id14580"];
        }
    }

    public string ArrivedResourcesToN
    {
        get
        {
            return (string)Language.listId["id201"];
        }
    }

    public string ArrivedTo
    {
        get
        {
            return (string)Language.listId["id2361"];
        }
    }

    public string Attacked
    {
        get
        {
            return (string)Language.listId["id2324"];
        }
    }

    public string AttackPowerPlaceCanOnlyClanMember
    {
        get
        {
            return (string)Language.listId["id7743"];
        }
    }

    public string Bonuses
    {
        get
        {
            return (string)Language.listId["id2336"];
        }
    }

    public JSONArray BonusesList
    {
        get
        {
            if (this._BonusesList != null)
            {
                return this._BonusesList;
            }
            this._BonusesList = new JSONArray();
            // This is the longest id string in the class. Like the others, it is handed to
            // AddRange only on the first read, so it is processed once per instance and not on
            // every read.
            Language.AddRange(this._BonusesList, "id3221,id3222,id3223,id3224,id3225,id3226,id3227,id3228,id3229,id3230,id3231,id3232,id3233,id3234,id3235,id3236,id3237,id3238,id3239,id3240,id3241,id3242,id3243,id3244,id3245,id3246,id3247,id3248,id3249,id3250,id3251,id3252,id3253,id3254,id3255,id3256,id3257,id3258,id3259,id3260,id3261,id3262,id3263,id3264,id3265,id3266,id3267,id3268,id3269,id3270,id3271,id3272,id3273,id3274,id3275,id3276,id3277,id3278,id3279,id3280,id3281,id3282,id3283,id3284,id3285,id3286,id3287,id3288,id3289,id3290,id3291,id3292,id3293,id3294,id7982,id7983,id7984,id7985,id7986,id7987,id7988,id7989,id7990,id7991,id7992,id7993,id7994,id7995,id7996,id7997,id7998,id7999,id8000,id8001,id8002,id8003,id8004,id8005,id8006,id8007,id8008,id8009,id8010,id8011,id8012,id8013,id8014,id8015,id8016,id8017,id8018,id8019,id8020,id8021,id8022,id8023,id8024,id8025,id8026,id8027,id8028,id8029,id8030,id8031,id8032,id8033,id8034,id8035,id8036,id8037,id8038,id8039,id8040,id11988,id11989,id11990,id11991,id11992,id11993,id11994,id11995,id11996,id11997,id11998,id11999,id12000,id12001,id12002,id12003,id12004,id12005,id12006,id12007,id12008,id12009,id12010,id12011,id12012,id12013,id12014,id12015,id12016,id12017,id12018,id12019,id12020,id12021");
            return this._BonusesList;
        }
    }

    public string Boosts
    {
        get
        {
            return (string)Language.listId["id2849"];
        }
    }

    public string Buildings
    {
        get
        {
            return (string)Language.listId["id2339"];
        }
    }

    public string Capture
    {
        get
        {
            return (string)Language.listId["id16665"];
        }
    }

    public string City
    {
        get
        {
            return (string)Language.listId["id2367"];
        }
    }

    public string ClanStrongholdWasDestroyed
    {
        get
        {
            return (string)Language.listId["id13281"];
        }
    }

    public string CollectingResourcesInLocation
    {
        get
        {
            return (string)Language.listId["id2354"];
        }
    }

    public string Defeat
    {
        get
        {
            return (string)Language.listId["id2344"];
        }
    }

    public string Defence
    {
        get
        {
            return (string)Language.listId["id2341"];
        }
    }

    public JSONArray DefenceSummaryMailReason
    {
        get
        {
            if (this._DefenceSummaryMailReason != null)
            {
                return this._DefenceSummaryMailReason;
            }
            this._DefenceSummaryMailReason = new JSONArray();
            // Filled from six consecutive ids. This list shares nothing with the other arrays, so
            // reading it builds no other list.
            Language.AddRange(this._DefenceSummaryMailReason, "id17481,id17482,id17483,id17484,id17485,id17486");
            return this._DefenceSummaryMailReason;
        }
    }

    public string Defended
    {
        get
        {
            return (string)Language.listId["id2325"];
        }
    }

    public string DefendedLocation
    {
        get
        {
            return (string)Language.listId["id17886"];
        }
    }

    public string DuringStayingInLocationYourForcesWerentAttacked
    {
        get
        {
            return (string)Language.listId["id2358"];
        }
    }

    public string EnemyAttackedYourLocationN
    {
        get
        {
            return (string)Language.listId["id200"];
        }
    }

    public string EspionageInCity
    {
        get
        {
            return (string)Language.listId["id2345"];
        }
    }

    public string EspionageSentFromCity
    {
        get
        {
            return (string)Language.listId["id2353"];
        }
    }

    public string Fail
    {
        get
        {
            return (string)Language.listId["id2352"];
        }
    }

    public string ForAttackInvadersJarlMustJoinClan
    {
        get
        {
            return (string)Language.listId["id7863"];
        }
    }

    public string Forces
    {
        get
        {
            return (string)Language.listId["id2349"];
        }
    }

    public string ForcesInReinforcement
    {
        get
        {
            return (string)Language.listId["id2363"];
        }
    }

    public string Gained
    {
        get
        {
            return (string)Language.listId["id2355"];
        }
    }

    public string Health
    {
        get
        {
            return (string)Language.listId["id17879"];
        }
    }

    public string Hero
    {
        get
        {
            return (string)Language.listId["id2334"];
        }
    }

    public JSONArray HeroEconomicBonusList
    {
        get
        {
            if (this._HeroEconomicBonusList != null)
            {
                return this._HeroEconomicBonusList;
            }
            this._HeroEconomicBonusList = new JSONArray();
            // Fifteen ids from three separate ranges, kept in the order written, which is the
            // order AddRange receives them.
            Language.AddRange(this._HeroEconomicBonusList, "id8052,id8053,id8054,id8055,id8056,id8057,id8058,id8059,id8060,id11957,id11958,id11959,id11960,id11961,id12151");
            return this._HeroEconomicBonusList;
        }
    }

    /// <summary>
    /// Cached like every array here: the first read builds it from seven consecutive ids, and later
    /// reads return it unchanged.
    /// </summary>
    public JSONArray HeroInvadersBonusList
    {
        get
        {
            if (this._HeroInvadersBonusList != null)
            {
                return this._HeroInvadersBonusList;
            }
            this._HeroInvadersBonusList = new JSONArray();
            Language.AddRange(this._HeroInvadersBonusList, "id8073,id8074,id8075,id8076,id8077,id8078,id8079");
            return this._HeroInvadersBonusList;
        }
    }

    public string HeroIsMissing
    {
        get
        {
            return (string)Language.listId["id3405"];
        }
    }

    public JSONArray HeroMilitaryBonusList
    {
        get
        {
            if (this._HeroMilitaryBonusList != null)
            {
                return this._HeroMilitaryBonusList;
            }
            this._HeroMilitaryBonusList = new JSONArray();
            // Thirty-three ids in four runs, the last being a single id. The whole list is passed
            // to AddRange in one call.
            Language.AddRange(this._HeroMilitaryBonusList, "id8061,id8062,id8063,id8064,id8065,id8066,id8067,id8068,id8069,id8070,id8071,id8072,id11962,id11963,id11964,id11965,id11966,id11967,id11968,id12032,id12033,id12034,id12035,id12036,id12037,id12038,id12039,id12040,id12041,id12042,id12043,id12044,id12149");
            return this._HeroMilitaryBonusList;
        }
    }

    public string HeroShaman
    {
        get
        {
            return (string)Language.listId["id16588"];
        }
    }

    public string HeroSkills
    {
        get
        {
            return (string)Language.listId["id2338"];
        }
    }

    public string HideHeroBonus
    {
        get
        {
            return (string)Language.listId["id8043"];
        }
    }

    public string HideMoreDetailedInformation
    {
        get
        {
            return (string)Language.listId["id2333"];
        }
    }

    public string InvaderDestroyByJarl
    {
        get
        {
            return (string)Language.listId["id7861"];
        }
    }

    public string Level
    {
        get
        {
            return (string)Language.listId["id3406"];
        }
    }

    public string Losses
    {
        get
        {
            return (string)Language.listId["id2335"];
        }
    }

    public string Materials
    {
        get
        {
            return (string)Language.listId["id2356"];
        }
    }

    public string MembersOfReinforcement
    {
        get
        {
            return (string)Language.listId["id2362"];
        }
    }

    public string NoBonuses
    {
        get
        {
            // A plain string lookup that does not consult BonusesList, so this text is available
            // even if that list has never been built.
            return (string)Language.listId["id8041"];
        }
    }

    public string NoDefenders
    {
        get
        {
            return (string)Language.listId["id7449"];
        }
    }

    public string NoForces
    {
        get
        {
            return (string)Language.listId["id2850"];
        }
    }

    public string NoLosses
    {
        get
        {
            return (string)Language.listId["id2357"];
        }
    }

    public string NowYouCanShareBattleReportClanChat
    {
        get
        {
            return (string)Language.listId["id15604"];
        }
    }

    public string NumberOfMarchesInOnslaught
    {
        get
        {
            return (string)Language.listId["id17537"];
        }
    }

    public string Offense
    {
        get
        {
            return (string)Language.listId["id17878"];
        }
    }

    public string OffenseAgainst_UnitType
    {
        get
        {
            return (string)Language.listId["id18348"];
        }
    }

    public string OnlyMembersClanCanSendReinforcementsPlacePower
    {
        get
        {
            return (string)Language.listId["id11919"];
        }
    }

    public string OnslaugthMembers
    {
        get
        {
            return (string)Language.listId["id7505"];
        }
    }

    public string PlayersProfit
    {
        get
        {
            return (string)Language.listId["id2322"];
        }
    }

    public string Power
    {
        get
        {
            return (string)Language.listId["id2327"];
        }
    }

    public string PowerPlaceInStatusDefencePlayrCannotAttack
    {
        get
        {
            return (string)Language.listId["id7503"];
        }
    }

    public string Received
    {
        get
        {
            return (string)Language.listId["id2368"];
        }
    }

    public string ReceivedReinforcement
    {
        get
        {
            return (string)Language.listId["id2364"];
        }
    }

    public string ReceivedResources
    {
        get
        {
            return (string)Language.listId["id2369"];
        }
    }

    public string Reinforcements
    {
        get
        {
            return (string)Language.listId["id2326"];
        }
    }

    public string Researches
    {
        get
        {
            return (string)Language.listId["id2340"];
        }
    }

    public string Resources
    {
        get
        {
            return (string)Language.listId["id2348"];
        }
    }

    public string Results
    {
        get
        {
            return (string)Language.listId["id2347"];
        }
    }

    public string ScoutHealth
    {
        get
        {
            return (string)Language.listId["id11501"];
        }
    }

    public string SentReinforcement
    {
        get
        {
            return (string)Language.listId["id2365"];
        }
    }

    public string SentResources
    {
        get
        {
            return (string)Language.listId["id2370"];
        }
    }

    public string ShareReportCaption
    {
        get
        {
            return (string)Language.listId["id15606"];
        }
    }

    public string ShareReportCaption_Question
    {
        get
        {
            return (string)Language.listId["id15607"];
        }
    }

    /// <summary>
    /// The show and hide texts are separate properties with separate ids, and neither one depends
    /// on the hero bonus arrays having been built.
    /// </summary>
    public string ShowHeroBonus
    {
        get
        {
            return (string)Language.listId["id8042"];
        }
    }

    public string ShowMoreDetailedInformation
    {
        get
        {
            return (string)Language.listId["id2329"];
        }
    }

    public string Spied
    {
        get
        {
            return (string)Language.listId["id2351"];
        }
    }

    public string Success
    {
        get
        {
            return (string)Language.listId["id2346"];
        }
    }

    public string Target
    {
        get
        {
            return (string)Language.listId["id3459"];
        }
    }

    public string TargetInvaders
    {
        get
        {
            return (string)Language.listId["id7860"];
        }
    }

    public string TimeLifeInvaderOver
    {
        get
        {
            return (string)Language.listId["id7862"];
        }
    }

    public string Total
    {
        get
        {
            return (string)Language.listId["id2350"];
        }
    }

    public string TotalLoss
    {
        get
        {
            return (string)Language.listId["id2328"];
        }
    }

    public string TroopCharacteristics
    {
        get
        {
            return (string)Language.listId["id17880"];
        }
    }

    public string TroopLeftFrom
    {
        get
        {
            return (string)Language.listId["id970"];
        }
    }

    public string TroopReturnedTo
    {
        get
        {
            return (string)Language.listId["id1088"];
        }
    }

    public string Trophies
    {
        get
        {
            return (string)Language.listId["id2847"];
        }
    }

    /// <summary>
    /// Although the names are related, this list and the string property OffenseAgainst_UnitType
    /// are independent reads from Language. Reading one does not build or change the other.
    /// </summary>
    public JSONArray Unit_Type
    {
        get
        {
            if (this._Unit_Type != null)
            {
                return this._Unit_Type;
            }
            this._Unit_Type = new JSONArray();
            // Seven consecutive ids; as with the other arrays, they are passed once, on the first
            // read of Unit_Type.
            Language.AddRange(this._Unit_Type, "id18341,id18342,id18343,id18344,id18345,id18346,id18347");
            return this._Unit_Type;
        }
    }

    public string UserN_Attacked
    {
        get
        {
            return (string)Language.listId["id18132"];
        }
    }

    public string UserN_Defended
    {
        get
        {
            return (string)Language.listId["id18169"];
        }
    }

    public string Victory
    {
        get
        {
            return (string)Language.listId["id2323"];
        }
    }

    public string WhilePerformingMarch
    {
        get
        {
            return (string)Language.listId["id1773"];
        }
    }

    public string WithdrawnFrom
    {
        get
        {
            return (string)Language.listId["id2366"];
        }
    }

    public string YouAttackedCity
    {
        get
        {
            return (string)Language.listId["id2321"];
        }
    }

    public string YouAttackedLocation
    {
        get
        {
            return (string)Language.listId["id2343"];
        }
    }

    public string YouRepelledAttackOfPlayer
    {
        get
        {
            return (string)Language.listId["id2360"];
        }
    }

    public string YourForcesWereAttackedByEnemy
    {
        get
        {
            return (string)Language.listId["id2359"];
        }
    }

    public string YourSharedButtleReportShownChat_Parameter
    {
        get
        {
            return (string)Language.listId["id15613"];
        }
    }

    public string YourTroopCouldntReachTargetAndReturnedToCity
    {
        get
        {
            return (string)Language.listId["id1774"];
        }
    }

    public string YourTroopsWereAttackedByEnemyNumberOfAttacks
    {
        get
        {
            return (string)Language.listId["id5581"];
        }
    }

    public string YouSentEspionageIntoCityJarlN
    {
        get
        {
            return (string)Language.listId["id213"];
        }
    }

    public string YouSentEspionageToLocationN
    {
        get
        {
            return (string)Language.listId["id214"];
        }
    }

    public string YouSharedBattleReportClanChat
    {
        get
        {
            // This is the last of the string properties. All of them use the same one-line lookup,
            // so adding a text means adding a property with its id and no backing field.
            return (string)Language.listId["id15605"];
        }
    }

    /// <summary>
    /// Backing field of ActionNotCompleted_Attack. It stays null until that property is first read,
    /// then holds the array for the life of the instance. No other member of the class writes it.
    /// </summary>
    private JSONArray _ActionNotCompleted_Attack;

    private JSONArray _ActionNotCompleted_Espionage;

    /// <summary>
    /// Backing field of ActionNotCompleted_Onslaught. It is set once, on first read, to an array
    /// that is then filled in place.
    /// </summary>
    private JSONArray _ActionNotCompleted_Onslaught;

    private JSONArray _ActionNotCompleted_Reinforcements;

    /// <summary>
    /// Backing field of BonusesList. It stays null, and its long id string is never processed, if
    /// that property is never read.
    /// </summary>
    private JSONArray _BonusesList;

    private JSONArray _DefenceSummaryMailReason;

    /// <summary>
    /// Backing field of HeroEconomicBonusList. Each of the three hero bonus lists has its own
    /// field, so building one leaves the other two null.
    /// </summary>
    private JSONArray _HeroEconomicBonusList;

    private JSONArray _HeroInvadersBonusList;

    private JSONArray _HeroMilitaryBonusList;

    /// <summary>
    /// Backing field of Unit_Type. Like the other nine fields it is private, so the only way to
    /// obtain or create its array is through its property.
    /// </summary>
    private JSONArray _Unit_Type;
}
