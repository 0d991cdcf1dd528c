/*
 * Client-side model of the logged-in player, implementing IUser. It holds scalar profile values
 * plus many collections keyed by id, map point, enum or string for cities, world state, items,
 * research, queues, alliance data and mail. The readonly collections keep one instance for the
 * object's life and are changed in place. Cities are created on demand by GetCity. The remaining
 * members are derived reads: mail counts default to 0 for a group without a counter, and the base
 * kingdom comes from the current city's phantom when it has one.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Model;
using BankViewMode = Braredex.Vikings.Server.API.Model.BankViewMode;

public class User : IUser
{
    public User()
    {
        // Defaults: city 1 selected, fraction 1, and Roulette built from an empty JSON object so
        // it is not null on a new user.
        CurrentCityId = 1;
        Fraction = 1;
        Roulette = new RouletteData(new SimpleJson.JSONClass());
    }

    public int Id { get; set; }
    public int Fraction { get; set; }
    public int Xp { get; set; }
    public double Power { get; set; }
    /// <summary>
    /// IUser sees Power alone as the total; QuestPower is not added.
    /// </summary>
    double IUser.PowerTotal => Power;
    public double QuestPower { get; set; }
    public int Level { get; set; }
    public long Money { get; set; }
    public long LoyaltyPoints { get; set; }
    public long ValourPoints { get; set; }
    public VipStatusData VipStatusData { get; set; }
    public VipStatusType VipStatus { get; set; }
    public int VipPoints { get; set; }
    public int VipLevel { get; set; }
    public string Name { get; set; }
    public int BookmarkQuantity { get; set; }
    public BankViewMode BankViewMode { get; set; }
    public RouletteData Roulette { get; set; }
    public bool UseFbAvatar { get; set; }
    public string Avatar { get; set; }
    /// <summary>
    /// IUser's photo is the Avatar string; UseFbAvatar plays no part in it.
    /// </summary>
    string IUser.Photo => Avatar;
    public DateTime ConnectTime { get; set; }
    public DateTime RegisterTime { get; set; }
    public DateTime LastElderTeleportTime { get; set; }
    public AssaultCountData AssaultCount { get; set; }
    public DignityInfoData AssignedDignity { get; set; }
    public AllianceMemberRoleType AllianceRole;
    public int AllianceMembersCount;
    public AllianceShortRequestEventData Requests;
    public AllianceHelpPointsData HelpPointsData;
    public WonderStateData WonderState;

    public CompetitionData CompetitionOpened;
    public CompetitionData CompetitionRating;

    /// <summary>
    /// Readonly fixes only the reference. These collections are filled, cleared and refilled in
    /// place rather than replaced.
    /// </summary>
    public readonly List<int> DignityIds = new List<int>();
    public readonly HashSet<int> UnlockedSkins = new HashSet<int>();
    public readonly Dictionary<int, CityData> Cities = new Dictionary<int, CityData>();
    public readonly Dictionary<Point, WorldLocationData> WorldLocations = new Dictionary<Point, WorldLocationData>();
    public readonly Dictionary<int, AllianceCityWallInfo> AllianceCityWalls = new Dictionary<int, AllianceCityWallInfo>();
    /// <summary>
    /// For each map Point, an inner dictionary maps an int key to the WallFlags at that point.
    /// </summary>
    public readonly Dictionary<Point, Dictionary<int, WallFlags>> AllianceCityWallPoints = 
        new Dictionary<Point, Dictionary<int, WallFlags>>();
    public readonly Dictionary<int, BookmarkData> Bookmarks = new Dictionary<int, BookmarkData>();
    public readonly Dictionary<int, CompetitionData> Competitions = new Dictionary<int, CompetitionData>();
    
    public readonly Dictionary<Point, BookmarkData> BookmarksByPoint = new Dictionary<Point, BookmarkData>();
    public readonly Dictionary<int, ItemData> Items = new Dictionary<int, ItemData>();
    public readonly Dictionary<int, ItemData> AllianceMarketItems = new Dictionary<int, ItemData>();
    /// <summary>
    /// Enum-keyed dictionaries are built with the matching EnumComparer for their key type.
    /// </summary>
    public readonly Dictionary<ResearchType, int> Research = new Dictionary<ResearchType, int>(EnumComparer.ResearchType);
    /// <summary>
    /// Queues are keyed by string, while the settled values are keyed by id or enum.
    /// </summary>
    public readonly Dictionary<string, ResearchData> ResearchQueue = new Dictionary<string, ResearchData>();
    public readonly Dictionary<UnitType, UnitsImproveData> UnitsImprove = new Dictionary<UnitType, UnitsImproveData>(EnumComparer.UnitType);
    public readonly Dictionary<string, UnitImproveQueueData> UnitsImproveQueue = new Dictionary<string, UnitImproveQueueData>();
    public readonly Dictionary<BoostType, BoostData> Boosts = new Dictionary<BoostType, BoostData>(EnumComparer.BoostType);
    public readonly Dictionary<string, TaskData> Tasks = new Dictionary<string, TaskData>();
    public readonly Dictionary<int, AllianceGiftData> AllianceGifts = new Dictionary<int, AllianceGiftData>();
    public readonly List<ProposalData> Proposals = new List<ProposalData>();
    public readonly List<PresentData> PromoAwardPresents = new List<PresentData>();
    public readonly List<ProductData> BankProduct = new List<ProductData>();
    public readonly CurrentQuests Quests = new CurrentQuests();
    public readonly Dictionary<UnitId, long> RecoveryUnits = new Dictionary<UnitId, long>(EnumComparer.UnitId);
    public readonly Dictionary<string, RecoveryData> RecoveryQueue = new Dictionary<string, RecoveryData>();
    public readonly Dictionary<UnitId, long> ResurrectionUnits = new Dictionary<UnitId, long>(EnumComparer.UnitId);
    public readonly Dictionary<string, RecoveryData> ResurrectionQueue = new Dictionary<string, RecoveryData>();
    public readonly Dictionary<int, MaterialData> Materials = new Dictionary<int, MaterialData>();
    public readonly Dictionary<int, JewelData> Jewels = new Dictionary<int, JewelData>();
    public readonly Dictionary<int, RuneData> Runes = new Dictionary<int, RuneData>();
    public readonly Dictionary<int, RuneFragmentData> RuneFragments = new Dictionary<int, RuneFragmentData>();
    public readonly Dictionary<string, CraftData> CraftQueue = new Dictionary<string, CraftData>();
    public readonly Dictionary<string, JewelCraftData> JewelCraftQueue = new Dictionary<string, JewelCraftData>();
    public readonly Dictionary<string, RuneCraftData> RuneCraftQueue = new Dictionary<string, RuneCraftData>();
    public readonly Dictionary<int, ArmorData> Armor = new Dictionary<int, ArmorData>();
    public readonly Dictionary<int, ContactData> Contacts = new Dictionary<int, ContactData>();
    public readonly Dictionary<int, BlacklistUserData> BlacklistUsers = new Dictionary<int, BlacklistUserData>();

   
    /// <summary>
    /// Starts at 1. The private setter means outside code can read it but not assign it.
    /// </summary>
    public int CurrentCityId { get; private set; }
    public CityData CurrentCity
    {
        get
        {
            return GetCity(CurrentCityId);
        }
    }
    /// <summary>
    /// Creates and stores a new CityData for an unknown id, so a lookup never fails but may add an
    /// entry. For example, GetCity(7) on an empty map leaves Cities with one entry for 7.
    /// </summary>
    public CityData GetCity(int id)
    {
        if (!Cities.ContainsKey(id)) Cities[id] = new CityData(id);
        return Cities[id];
    }
    /// <summary>
    /// Read through CurrentCity, so it may first add the current city to Cities.
    /// </summary>
    int IUser.CityLevel
    {
        get
        {

            return CurrentCity.Castle.Level;

        }
    }

    public int ContactsCount
    {
        get { return Contacts.Count; }
    }

    /// <summary>
    /// Each counter returns 0 when MailCounters has no entry for its group. For example, with no
    /// Battle entry, BattleUnreadCount is 0.
    /// </summary>
    public int PrivateCount => MailCounters.ContainsKey(MailGroup.Private) ? MailCounters[MailGroup.Private].Count : 0;
    public int PrivateUnreadCount => MailCounters.ContainsKey(MailGroup.Private) ? MailCounters[MailGroup.Private].Unread : 0;

    public int BattleCount => MailCounters.ContainsKey(MailGroup.Battle) ? MailCounters[MailGroup.Battle].Count : 0;
    public int BattleUnreadCount => MailCounters.ContainsKey(MailGroup.Battle) ? MailCounters[MailGroup.Battle].Unread : 0;
    public int SystemCount => MailCounters.ContainsKey(MailGroup.System) ? MailCounters[MailGroup.System].Count : 0;
    public int SystemUnreadCount => MailCounters.ContainsKey(MailGroup.System) ? MailCounters[MailGroup.System].Unread : 0;
    /// <summary>
    /// A public field that is not readonly, so the whole dictionary can be replaced. The counters
    /// above look it up on every read.
    /// </summary>
    public Dictionary<MailGroup, MailCounterData> MailCounters = new Dictionary<MailGroup, MailCounterData>(EnumComparer.MailGroup);
    
    public AllianceData Alliance { get; set; }
    
    public int AllianceMarketHistoryCount { get; set; }
    
    /// <summary>
    /// Built from an empty JSON object so it is not null before member data is set.
    /// </summary>
    public AllianceMemberEventData AllianceMembers = new AllianceMemberEventData(new SimpleJson.JSONClass());
    
    /// <summary>
    /// True for the Leader and Rang4 roles only.
    /// </summary>
    public bool IsAllianceLeaderOrRang4 {
        get { return AllianceRole == AllianceMemberRoleType.Leader || AllianceRole == AllianceMemberRoleType.Rang4; }
    }
    public readonly List<AllianceHelpRequestData> UserHelpRequests = new List<AllianceHelpRequestData>();

    public readonly List<AllianceHelpRequestData> AllianceHelpRequests = new List<AllianceHelpRequestData>();
    
    /// <summary>
    /// One AllianceCity per user, exposed through a getter only.
    /// </summary>
    private readonly AllianceCity _allianceCity = new AllianceCity();

    public AllianceCity AllianceCity => _allianceCity;

    public int GetBaseKingdomId()
    {
        // When the current city has a phantom, the Z of the phantom's point is the kingdom id;
        // otherwise the city's own KingdomId is used.
        return CurrentCity.CityPhantom != null ? CurrentCity.CityPhantom.Point.Z : CurrentCity.KingdomId;
    }

    /// <summary>
    /// Linear search over UserHelpRequests. A match needs the same Type and ProcessKey, and for
    /// HelpType.Improve also the same CityId. For other types cityId is ignored, so the default 0
    /// only matters for Improve, where it matches only requests with CityId 0.
    /// </summary>
    public bool ContainsUserHelpRequest(HelpType type, string key, int cityId = 0)
    {
        for(int i=0; i<UserHelpRequests.Count; i++)
        {
            AllianceHelpRequestData item = UserHelpRequests[i];
            if (item.Type != type)
            {
                continue;
            }

            if (item.ProcessKey != key)
            {
                continue;
            }
            if (type == HelpType.Improve && cityId != item.CityId)
            {
                continue;
            }
            return true;
        }
        return false;
    }
}
