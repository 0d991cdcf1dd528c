/*
 * Exposes a table of localized strings loaded from JSON text. Language.initialize parses the
 * content into the shared static node listId, then creates one object per UI section and stores it
 * in a static field named after that section. Section objects hold no data of their own. Their
 * string properties look up a fixed key such as "id2377" in listId each time they are read, and
 * cast the node to string. Because lookups happen at read time, initialize must run before any
 * section is used, and calling it again switches every section object to the new table at once.
 */
using SimpleJson;

/// <summary>
/// Used only as a static holder: every member below except the empty constructor is static, so
/// callers write Language.Section.Property rather than creating an instance.
/// </summary>
public class Language
{
    /// <summary>
    /// Section fields like this one stay null until initialize assigns them. Reading a property
    /// through one before that throws NullReferenceException, so nothing should touch Language
    /// during startup until the JSON content has been passed in.
    /// </summary>
    public static XAcquaintanceWithPlayer_Dialog AcquaintanceWithPlayer_Dialog;
    public static XAdvisor Advisor;
    public static XAlliance_PlayerIn_ApplicationsForMembership_Screen Alliance_PlayerIn_ApplicationsForMembership_Screen;
    public static XAlliance_PlayerIn_BattlesOfClanParticipants_Screen Alliance_PlayerIn_BattlesOfClanParticipants_Screen;
    public static XAlliance_PlayerIn_ChangeDescription_Screen Alliance_PlayerIn_ChangeDescription_Screen;
    public static XAlliance_PlayerIn_ChangeName_Screen Alliance_PlayerIn_ChangeName_Screen;
    public static XAlliance_PlayerIn_Dialog Alliance_PlayerIn_Dialog;
    public static XAlliance_PlayerIn_EnlistmentToClan_Screen Alliance_PlayerIn_EnlistmentToClan_Screen;
    public static XAlliance_PlayerIn_GiftToClansman_Screen Alliance_PlayerIn_GiftToClansman_Screen;
    public static XAlliance_PlayerIn_HelpClan_Screen Alliance_PlayerIn_HelpClan_Screen;
    public static XAlliance_PlayerIn_MessageToAllClanParticipants_Screen Alliance_PlayerIn_MessageToAllClanParticipants_Screen;
    public static XAlliance_PlayerIn_PlayerMenu_Screen Alliance_PlayerIn_PlayerMenu_Screen;
    public static XAlliance_PlayerIn_SentInvitations_Screen Alliance_PlayerIn_SentInvitations_Screen;
    public static XAlliance_PlayerIn_Statistics_Screen Alliance_PlayerIn_Statistics_Screen;
    public static XAlliance_PlayerIn_TransferPower_Screen Alliance_PlayerIn_TransferPower_Screen;
    public static XAlliance_PlayerNotIn_Dialog Alliance_PlayerNotIn_Dialog;
    public static XAnotherAlliance_Information_Dialog AnotherAlliance_Information_Dialog;
    public static XArmors Armors;
    public static XArmorsMoreDetailed_Dialog ArmorsMoreDetailed_Dialog;
    public static XAttack_Dialog Attack_Dialog;
    public static XBank_Dialog Bank_Dialog;
    public static XBarracks_Dialog Barracks_Dialog;
    public static XBattleOfClans BattleOfClans;
    public static XBlacklist_Dialog Blacklist_Dialog;
    public static XBookmarks_Dialog Bookmarks_Dialog;
    public static XBoosts Boosts;
    public static XBossesMonster BossesMonster;
    public static XBottomPanel BottomPanel;
    public static XBuildingInfo BuildingInfo;
    public static XBuildings Buildings;
    public static XBuildings_Store_Dialog Buildings_Store_Dialog;
    public static XChat_Dialog Chat_Dialog;
    public static XChest_Dialog Chest_Dialog;
    public static XCity_Dialog City_Dialog;
    public static XClanCity ClanCity;
    public static XClanStatute ClanStatute;
    public static XClanStore_Dialog ClanStore_Dialog;
    public static XCommandCenter_Dialog CommandCenter_Dialog;
    public static XCommandCenter_ForcesInLocations_Screen CommandCenter_ForcesInLocations_Screen;
    public static XCommandCenter_MarchMoreDetailed_Screen CommandCenter_MarchMoreDetailed_Screen;
    /// <summary>
    /// Shared like every section field: all code reading Language.Common sees the same object, and
    /// that object is replaced, not updated, when initialize runs again.
    /// </summary>
    public static XCommon Common;
    public static XDailyCompetitions_Dialog DailyCompetitions_Dialog;
    public static XEffects Effects;
    public static XEmbassy_Dialog Embassy_Dialog;
    public static XEmperorKingdom EmperorKingdom;
    public static XFB_Connect_Dialog FB_Connect_Dialog;
    public static XForge_Dialog Forge_Dialog;
    public static XGameAccountConnection_Dialog GameAccountConnection_Dialog;
    public static XGameMaintenance GameMaintenance;
    public static XGettingLevel_Dialog GettingLevel_Dialog;
    public static XGooglePlay_Dialog GooglePlay_Dialog;
    public static XHelp_Dialog Help_Dialog;
    public static XHelper Helper;
    public static XHelpForWindow HelpForWindow;
    public static XHero_Skills Hero_Skills;
    public static XHints Hints;
    public static XInformation_AboutOtherPlayers_Dialog Information_AboutOtherPlayers_Dialog;
    public static XInvadersReport_Dialog InvadersReport_Dialog;
    public static XInvateFriends InvateFriends;
    public static XIphoneX_Interface IphoneX_Interface;
    public static XItems Items;
    public static XItems_Mass_Use Items_Mass_Use;
    public static XItems_Store_Dialog Items_Store_Dialog;
    public static XItemsOfResourseReplenishment_Dialog ItemsOfResourseReplenishment_Dialog;
    public static XJewellery_Dialog Jewellery_Dialog;
    public static XJewellery_MoreInformation Jewellery_MoreInformation;
    public static XKingdom_Dialog Kingdom_Dialog;
    public static XKingdomsWar KingdomsWar;
    public static XLazaret_Dialog Lazaret_Dialog;
    public static XLocations Locations;
    public static XLocations_Dialog Locations_Dialog;
    public static XMail_Dialog Mail_Dialog;
    public static XMailMoreDetailed_Dialogs MailMoreDetailed_Dialogs;
    public static XMaintenanceAndForcedUpdate_Dialog MaintenanceAndForcedUpdate_Dialog;
    public static XMarket_Dialog Market_Dialog;
    public static XMaterials Materials;
    public static XMenu_Dialog Menu_Dialog;
    public static XMessage Message;
    public static XNews News;
    public static XNewStrongholdStatistics NewStrongholdStatistics;
    public static XNewYearInvader_Dialog NewYearInvader_Dialog;
    public static XOnslaughtMoreDetailed_Dialog OnslaughtMoreDetailed_Dialog;
    public static XOpeningCinematic OpeningCinematic;
    public static XPalaceWarrior_AnySkill_Screen PalaceWarrior_AnySkill_Screen;
    public static XPalaceWarrior_Armor_Screen PalaceWarrior_Armor_Screen;
    public static XPalaceWarrior_BuyHeroExperience_Screen PalaceWarrior_BuyHeroExperience_Screen;
    public static XPalaceWarrior_ChangeHeroAppearance_Screen PalaceWarrior_ChangeHeroAppearance_Screen;
    public static XPalaceWarrior_Dialog PalaceWarrior_Dialog;
    public static XPalaceWarrior_HeroBonuses_Screen PalaceWarrior_HeroBonuses_Screen;
    public static XPalaceWarrior_HeroSkills_Screen PalaceWarrior_HeroSkills_Screen;
    public static XPantheonAes PantheonAes;
    public static XPlaceOfPower_Title_Dialog PlaceOfPower_Title_Dialog;
    public static XPreloader Preloader;
    public static XPromoCode PromoCode;
    public static XQuests Quests;
    public static XQuests_Dialog Quests_Dialog;
    public static XRanking_Dialog Ranking_Dialog;
    public static XReportsMoreDetailed_Dialogs ReportsMoreDetailed_Dialogs;
    public static XReportsStatisticsDialog ReportsStatisticsDialog;
    public static XResearches Researches;
    public static XResearches_Dialog Researches_Dialog;
    public static XRewardForBuildingsImprovement RewardForBuildingsImprovement;
    public static XRewardForDailyEntranceToGame_Dialog RewardForDailyEntranceToGame_Dialog;
    public static XRoulette_Dialog Roulette_Dialog;
    public static XRunes_Dialog Runes_Dialog;
    public static XScannerSchild ScannerSchild;
    public static XSetHero SetHero;
    public static XSettings_Dialog Settings_Dialog;
    public static XSpeedUpProcess_Dialog SpeedUpProcess_Dialog;
    public static XStorage_Dialog Storage_Dialog;
    public static XStronghold_Dialog Stronghold_Dialog;
    public static XStronghold_Statistics_AnyResourse_Screen Stronghold_Statistics_AnyResourse_Screen;
    public static XStronghold_Statistics_Attack_Screen Stronghold_Statistics_Attack_Screen;
    public static XStronghold_Statistics_BonusesOfBuildings_Screen Stronghold_Statistics_BonusesOfBuildings_Screen;
    public static XStronghold_Statistics_Common_Screen Stronghold_Statistics_Common_Screen;
    public static XStronghold_Statistics_Defense_Screen Stronghold_Statistics_Defense_Screen;
    public static XStronghold_Statistics_Espionage_Screen Stronghold_Statistics_Espionage_Screen;
    public static XStronghold_Statistics_HelpByResources_Screen Stronghold_Statistics_HelpByResources_Screen;
    public static XStronghold_Statistics_Looted_Screen Stronghold_Statistics_Looted_Screen;
    public static XStronghold_Statistics_Miscellaneous_Screen Stronghold_Statistics_Miscellaneous_Screen;
    public static XStronghold_Statistics_Power_Screen Stronghold_Statistics_Power_Screen;
    public static XStronghold_Statistics_Rating_Screen Stronghold_Statistics_Rating_Screen;
    public static XStronghold_Statistics_Reinforcements_Screen Stronghold_Statistics_Reinforcements_Screen;
    public static XTasks Tasks;
    public static XTasks_Dialog Tasks_Dialog;
    public static XTeleportToOldKingdoms_Dialog TeleportToOldKingdoms_Dialog;
    public static XTutorial Tutorial;
    public static XTypes_Of_System_Messages Types_Of_System_Messages;
    public static XUnits Units;
    public static XUnits_Dialog Units_Dialog;
    public static XValkyriesCitadel_Dialog ValkyriesCitadel_Dialog;
    public static XVip_Bonuses_Screen Vip_Bonuses_Screen;
    public static XVip_Dialog Vip_Dialog;
    public static XVip_GettingNewLevel_Screen Vip_GettingNewLevel_Screen;
    public static XVIP_Purchase_Dialog VIP_Purchase_Dialog;
    public static XWarBloc_Dialog WarBloc_Dialog;
    /// <summary>
    /// Last section field. When adding a section, declare its field in this list and add a matching
    /// assignment in initialize. Without the assignment the field stays null after initialization,
    /// and the first read through it throws.
    /// </summary>
    public static XWatchTower_Dialog WatchTower_Dialog;
    /// <summary>
    /// Root of the parsed JSON content, shared by every section getter and by AddRange. It is null
    /// until initialize runs, so any lookup before then throws NullReferenceException on the
    /// indexer call.
    /// </summary>
    public static JSONNode listId;

    /// <summary>
    /// Instances of Language carry no state, since all fields are static. Constructing one has no
    /// effect and does not initialize the table.
    /// </summary>
    public Language() { }
    /// <summary>
    /// Must be called with the full JSON text before any section is read. On a repeated call both
    /// listId and all section objects are replaced. References kept to old section objects still
    /// return strings from the new table, because their getters read the static listId rather than
    /// anything captured at construction.
    /// </summary>
    public static void initialize(string content)
    {
        // The parse runs before any section object is created, so listId is ready before the first
        // new section exists. If the parse throws, neither this assignment nor the ones below take
        // place, leaving listId and the section fields as they were.
        listId = JSON.Parse(content);
        // Each assignment creates a fresh section object. The assignments follow the same order as
        // the field declarations, so comparing the two lists side by side shows any field left
        // without an assignment.
        AcquaintanceWithPlayer_Dialog = new XAcquaintanceWithPlayer_Dialog();
        Advisor = new XAdvisor();
        Alliance_PlayerIn_ApplicationsForMembership_Screen = new XAlliance_PlayerIn_ApplicationsForMembership_Screen();
        Alliance_PlayerIn_BattlesOfClanParticipants_Screen = new XAlliance_PlayerIn_BattlesOfClanParticipants_Screen();
        Alliance_PlayerIn_ChangeDescription_Screen = new XAlliance_PlayerIn_ChangeDescription_Screen();
        Alliance_PlayerIn_ChangeName_Screen = new XAlliance_PlayerIn_ChangeName_Screen();
        Alliance_PlayerIn_Dialog = new XAlliance_PlayerIn_Dialog();
        Alliance_PlayerIn_EnlistmentToClan_Screen = new XAlliance_PlayerIn_EnlistmentToClan_Screen();
        Alliance_PlayerIn_GiftToClansman_Screen = new XAlliance_PlayerIn_GiftToClansman_Screen();
        Alliance_PlayerIn_HelpClan_Screen = new XAlliance_PlayerIn_HelpClan_Screen();
        Alliance_PlayerIn_MessageToAllClanParticipants_Screen = new XAlliance_PlayerIn_MessageToAllClanParticipants_Screen();
        Alliance_PlayerIn_PlayerMenu_Screen = new XAlliance_PlayerIn_PlayerMenu_Screen();
        Alliance_PlayerIn_SentInvitations_Screen = new XAlliance_PlayerIn_SentInvitations_Screen();
        Alliance_PlayerIn_Statistics_Screen = new XAlliance_PlayerIn_Statistics_Screen();
        Alliance_PlayerIn_TransferPower_Screen = new XAlliance_PlayerIn_TransferPower_Screen();
        Alliance_PlayerNotIn_Dialog = new XAlliance_PlayerNotIn_Dialog();
        AnotherAlliance_Information_Dialog = new XAnotherAlliance_Information_Dialog();
        Armors = new XArmors();
        ArmorsMoreDetailed_Dialog = new XArmorsMoreDetailed_Dialog();
        Attack_Dialog = new XAttack_Dialog();
        Bank_Dialog = new XBank_Dialog();
        Barracks_Dialog = new XBarracks_Dialog();
        BattleOfClans = new XBattleOfClans();
        Blacklist_Dialog = new XBlacklist_Dialog();
        Bookmarks_Dialog = new XBookmarks_Dialog();
        Boosts = new XBoosts();
        BossesMonster = new XBossesMonster();
        BottomPanel = new XBottomPanel();
        BuildingInfo = new XBuildingInfo();
        Buildings = new XBuildings();
        Buildings_Store_Dialog = new XBuildings_Store_Dialog();
        Chat_Dialog = new XChat_Dialog();
        Chest_Dialog = new XChest_Dialog();
        City_Dialog = new XCity_Dialog();
        ClanCity = new XClanCity();
        ClanStatute = new XClanStatute();
        ClanStore_Dialog = new XClanStore_Dialog();
        CommandCenter_Dialog = new XCommandCenter_Dialog();
        CommandCenter_ForcesInLocations_Screen = new XCommandCenter_ForcesInLocations_Screen();
        CommandCenter_MarchMoreDetailed_Screen = new XCommandCenter_MarchMoreDetailed_Screen();
        Common = new XCommon();
        DailyCompetitions_Dialog = new XDailyCompetitions_Dialog();
        Effects = new XEffects();
        Embassy_Dialog = new XEmbassy_Dialog();
        EmperorKingdom = new XEmperorKingdom();
        FB_Connect_Dialog = new XFB_Connect_Dialog();
        Forge_Dialog = new XForge_Dialog();
        GameAccountConnection_Dialog = new XGameAccountConnection_Dialog();
        GameMaintenance = new XGameMaintenance();
        GettingLevel_Dialog = new XGettingLevel_Dialog();
        GooglePlay_Dialog = new XGooglePlay_Dialog();
        Help_Dialog = new XHelp_Dialog();
        Helper = new XHelper();
        HelpForWindow = new XHelpForWindow();
        Hero_Skills = new XHero_Skills();
        Hints = new XHints();
        Information_AboutOtherPlayers_Dialog = new XInformation_AboutOtherPlayers_Dialog();
        InvadersReport_Dialog = new XInvadersReport_Dialog();
        InvateFriends = new XInvateFriends();
        // Section objects are created unconditionally, whatever the content holds. A key absent
        // from the JSON only shows up later, when the matching getter is read.
        IphoneX_Interface = new XIphoneX_Interface();
        Items = new XItems();
        Items_Mass_Use = new XItems_Mass_Use();
        Items_Store_Dialog = new XItems_Store_Dialog();
        ItemsOfResourseReplenishment_Dialog = new XItemsOfResourseReplenishment_Dialog();
        Jewellery_Dialog = new XJewellery_Dialog();
        Jewellery_MoreInformation = new XJewellery_MoreInformation();
        Kingdom_Dialog = new XKingdom_Dialog();
        KingdomsWar = new XKingdomsWar();
        Lazaret_Dialog = new XLazaret_Dialog();
        Locations = new XLocations();
        Locations_Dialog = new XLocations_Dialog();
        Mail_Dialog = new XMail_Dialog();
        MailMoreDetailed_Dialogs = new XMailMoreDetailed_Dialogs();
        MaintenanceAndForcedUpdate_Dialog = new XMaintenanceAndForcedUpdate_Dialog();
        Market_Dialog = new XMarket_Dialog();
        Materials = new XMaterials();
        Menu_Dialog = new XMenu_Dialog();
        Message = new XMessage();
        News = new XNews();
        NewStrongholdStatistics = new XNewStrongholdStatistics();
        NewYearInvader_Dialog = new XNewYearInvader_Dialog();
        OnslaughtMoreDetailed_Dialog = new XOnslaughtMoreDetailed_Dialog();
        OpeningCinematic = new XOpeningCinematic();
        PalaceWarrior_AnySkill_Screen = new XPalaceWarrior_AnySkill_Screen();
        PalaceWarrior_Armor_Screen = new XPalaceWarrior_Armor_Screen();
        PalaceWarrior_BuyHeroExperience_Screen = new XPalaceWarrior_BuyHeroExperience_Screen();
        PalaceWarrior_ChangeHeroAppearance_Screen = new XPalaceWarrior_ChangeHeroAppearance_Screen();
        PalaceWarrior_Dialog = new XPalaceWarrior_Dialog();
        PalaceWarrior_HeroBonuses_Screen = new XPalaceWarrior_HeroBonuses_Screen();
        PalaceWarrior_HeroSkills_Screen = new XPalaceWarrior_HeroSkills_Screen();
        PantheonAes = new XPantheonAes();
        PlaceOfPower_Title_Dialog = new XPlaceOfPower_Title_Dialog();
        Preloader = new XPreloader();
        PromoCode = new XPromoCode();
        Quests = new XQuests();
        Quests_Dialog = new XQuests_Dialog();
        Ranking_Dialog = new XRanking_Dialog();
        ReportsMoreDetailed_Dialogs = new XReportsMoreDetailed_Dialogs();
        ReportsStatisticsDialog = new XReportsStatisticsDialog();
        Researches = new XResearches();
        Researches_Dialog = new XResearches_Dialog();
        RewardForBuildingsImprovement = new XRewardForBuildingsImprovement();
        RewardForDailyEntranceToGame_Dialog = new XRewardForDailyEntranceToGame_Dialog();
        Roulette_Dialog = new XRoulette_Dialog();
        Runes_Dialog = new XRunes_Dialog();
        ScannerSchild = new XScannerSchild();
        SetHero = new XSetHero();
        Settings_Dialog = new XSettings_Dialog();
        SpeedUpProcess_Dialog = new XSpeedUpProcess_Dialog();
        Storage_Dialog = new XStorage_Dialog();
        Stronghold_Dialog = new XStronghold_Dialog();
        Stronghold_Statistics_AnyResourse_Screen = new XStronghold_Statistics_AnyResourse_Screen();
        Stronghold_Statistics_Attack_Screen = new XStronghold_Statistics_Attack_Screen();
        Stronghold_Statistics_BonusesOfBuildings_Screen = new XStronghold_Statistics_BonusesOfBuildings_Screen();
        Stronghold_Statistics_Common_Screen = new XStronghold_Statistics_Common_Screen();
        Stronghold_Statistics_Defense_Screen = new XStronghold_Statistics_Defense_Screen();
        Stronghold_Statistics_Espionage_Screen = new XStronghold_Statistics_Espionage_Screen();
        Stronghold_Statistics_HelpByResources_Screen = new XStronghold_Statistics_HelpByResources_Screen();
        Stronghold_Statistics_Looted_Screen = new XStronghold_Statistics_Looted_Screen();
        Stronghold_Statistics_Miscellaneous_Screen = new XStronghold_Statistics_Miscellaneous_Screen();
        Stronghold_Statistics_Power_Screen = new XStronghold_Statistics_Power_Screen();
        Stronghold_Statistics_Rating_Screen = new XStronghold_Statistics_Rating_Screen();
        Stronghold_Statistics_Reinforcements_Screen = new XStronghold_Statistics_Reinforcements_Screen();
        Tasks = new XTasks();
        Tasks_Dialog = new XTasks_Dialog();
        TeleportToOldKingdoms_Dialog = new XTeleportToOldKingdoms_Dialog();
        Tutorial = new XTutorial();
        Types_Of_System_Messages = new XTypes_Of_System_Messages();
        Units = new XUnits();
        Units_Dialog = new XUnits_Dialog();
        ValkyriesCitadel_Dialog = new XValkyriesCitadel_Dialog();
        Vip_Bonuses_Screen = new XVip_Bonuses_Screen();
        Vip_Dialog = new XVip_Dialog();
        Vip_GettingNewLevel_Screen = new XVip_GettingNewLevel_Screen();
        VIP_Purchase_Dialog = new XVIP_Purchase_Dialog();
        WarBloc_Dialog = new XWarBloc_Dialog();
        // After this final assignment every section field declared above has been set. Callers may
        // read strings only once initialize has returned.
        WatchTower_Dialog = new XWatchTower_Dialog();
    }
    /// <summary>
    /// Appends to array the node stored under each key in value, in the order the keys appear. For
    /// example, "id2376,id2377" adds listId["id2376"] then listId["id2377"]. A repeated key is
    /// added once per occurrence. An empty value still produces one lookup, of the empty key. A
    /// null value throws NullReferenceException. Like the getters, it requires initialize to have
    /// run first.
    /// </summary>
    public static void AddRange(JSONArray array, string value)
    {
        // Split on bare commas with no trimming. "id2376, id2377" therefore looks up " id2377"
        // with its leading space, so callers must pass keys without spaces between them.
        string[] ids = value.Split(',');
        // Keys are processed strictly left to right, so the array's order matches the order of the
        // keys in value.
        foreach (string id in ids)
        {
            // The table is read through the static listId rather than passed in, so the lookup
            // uses whatever content initialize loaded last.
            array.Add(listId[id]);
        }
    }
}

/// <summary>
/// One section of strings. It keeps no state, and each property maps to one fixed key in
/// Language.listId. Adding a string means adding a getter with its key, and the key must exist in
/// the JSON content.
/// </summary>
public class XAcquaintanceWithPlayer_Dialog
{
    /// <summary>
    /// The constructor is empty, so initialize can create this object without touching listId.
    /// Construction order among sections has no effect on this class.
    /// </summary>
    public XAcquaintanceWithPlayer_Dialog() { }
    /// <summary>
    /// Like every getter in this class, it reads the table on each access instead of caching. The
    /// result therefore follows the latest initialize call. The cast uses the library's conversion
    /// from a JSON node to its string value.
    /// </summary>
    public string GetValuablePrizeAndOpportunityToUseYourPhotoInGameWithFacebookConnect
    {
        get
        {
            return (string)Language.listId["id2380"];
        }
    }
    /// <summary>
    /// Keys do not follow the property order. Icon uses id2378, while Name, declared after it, uses
    /// id2377. A new property's key has to be taken from the content, not inferred from its
    /// neighbours.
    /// </summary>
    public string Icon
    {
        get
        {
            return (string)Language.listId["id2378"];
        }
    }
    /// <summary>
    /// Reads id2377. Renaming the property does not change which string it returns, because only
    /// the key literal decides that.
    /// </summary>
    public string Name
    {
        get
        {
            return (string)Language.listId["id2377"];
        }
    }
    /// <summary>
    /// Reads id2379. Two properties that shared one key would return the same text, so each key
    /// here appears in exactly one getter.
    /// </summary>
    public string NameOnFacebook
    {
        get
        {
            return (string)Language.listId["id2379"];
        }
    }
    /// <summary>
    /// Reads id2382. Nothing in this class joins strings or inserts values, so each property
    /// returns the stored text exactly as the content holds it.
    /// </summary>
    public string PhotoFromFacebook
    {
        get
        {
            return (string)Language.listId["id2382"];
        }
    }
    /// <summary>
    /// Reads id2376, the lowest key in this class. Properties are arranged alphabetically, not by
    /// key.
    /// </summary>
    public string Win_Name
    {
        get
        {
            return (string)Language.listId["id2376"];
        }
    }
    /// <summary>
    /// Reads id2383. Like the other getters it throws NullReferenceException if read before
    /// initialize, because listId is still null at that point.
    /// </summary>
    public string YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities
    {
        get
        {
            return (string)Language.listId["id2383"];
        }
    }
}
