/*
 * Collects the fixed numeric codes and defaults used across the client: protocol error codes,
 * server warning codes, item and skin ids, asset paths, and a table from location type to the
 * warning for a full defender list. Every member is const or static, so no instance is needed to
 * read them. The const members are fixed at compile time. The static int fields can be reassigned
 * at runtime, so other code can overwrite them.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix.Framework
{
    public sealed class Constants
    {
        /// <summary>
        /// Error codes run from 1 to 7 and warnings start at 1001, so the two groups never overlap
        /// as values.
        /// </summary>
        public const int ErrorInternal = 1;
        public const int ErrorVersion = 2;
        public const int ErrorToken = 3;
        public const int ErrorParameters = 4;
        public const int ErrorServerId = 5;
        public const int ErrorDictionaryVersion = 6;
        public const int ErrorChangeTypeNotImplemented = 7;

        /// <summary>
        /// Because these are const, each number is compiled into every caller; changing one means
        /// rebuilding the code that uses it.
        /// </summary>
        public const int WarningNotApplicable = 1001;
        public const int WarningBookmarksMaximum = 1002;
        public const int WarningBookmarkAlreadyAdded = 1003;
        public const int WarningBarrackIsBusy = 1004;
        public const int WarningBarrackNotEnough = 1005;
        public const int WarningConstructQueueEmpty = 1006;
        public const int WarningContactExists = 1007;
        public const int WarningContactNotFound = 1008;
        public const int WarningExploreQueueEmpty = 1009;
        public const int WarningMarchQueueEmpty = 1010;
        public const int WarningTrainQueueEmpty = 1011;
        public const int WarningResourceNotEnough = 1012;
        public const int WarningTrainingCampIsBusy = 1013;
        public const int WarningReinforceArmyIsFull = 1014;
        public const int WarningUserHasBoostNonAggresion = 1015;
        public const int WarningServerNotAvailable = 1016;
        public const int WarningMarchReinforce = 1017;
        public const int WarningManaNotEnough = 1018;
        public const int WarningPopulationIdle = 1019;
        public const int WarningMaxLocationsCount = 1020;
        public const int WarningLocationWithoutUser = 1021;
        public const int WarningLocationNotWaste = 1022;
        public const int WarningNotification = 1023;
        public const int WarningReinforce = 1024;
        public const int WarningDefender = 1025;
        public const int WarningCouldNotReplace = 1026;
        public const int WarningDailyBonusWrongTime = 1027;
        public const int WarningMarches = 1028;
        public const int WarningUserNotFound = 1029;
        public const int WarningResourceGainDown = 1030;
        public const int WarningMarchReinforceFail = 1031;
        public const int WarningMarchAttackFail = 1032;
        public const int WarningMarchAttackFailReinforce = 1033;
        public const int WarningNotificationNonagressionBoost = 1034;
        public const int WarningMarchesNonagressionBoost = 1035;
        public const int WarningMarchCancelTime = 1036;
        public const int WarningMarchDirection = 1037;
        public const int WarningUnitNotEnough = 1038;
        public const int WarningLocationNotCity = 1039;
        public const int WarningDefenderNotFound = 1040;
        public const int WarningReinforceNotFound = 1041;
        public const int WarningMarchQueueKey = 1042;
        public const int WarningRunesCombineNotExists = 1043;
        public const int WarningGeneralUndressNotFound = 1044;
        public const int WarningRunesCombineNotFound = 1045;
        public const int WarningLandNotFound = 1046;
        public const int WarningAllianceNameTagExists = 1047;
        public const int WarningAllianceNotExists = 1048;
        public const int WarningAllianceClosed = 1049;
        public const int WarningRequestProcessed = 1050;
        public const int WarningAllianceFull = 1051;
        public const int WarningMessageNotExists = 1052;
        public const int WarningAllianceMemberNotExists = 1053;
        public const int WarningUserInAlliance = 1054;
        public const int WarningAddMemberFail = 1055;
        public const int WarningAttackAllianceMember = 1056;
        public const int WarningUserInOtherAlliance = 1057;
        public const int WarningUserNotInAlliance = 1058;
        public const int WarningReinforceNotAccepted = 1059;
        public const int WarningAllianceRole = 1060;
        public const int WarningBlackList = 1061;
        public const int WarningLocationEmpty = 1062;
        public const int WarningAttackOwnLocation = 1063;
        public const int WarningTrainFinished = 1064;
        public const int WarningGeneralInMarch = 1065;
        public const int WarningMaxContacts = 1066;
        public const int WarningMaxBlackListUsers = 1067;
        public const int WarningOwnCity = 1068;
        public const int WarningAllianceOwner = 1069;
        public const int WarningReinforceInMarch = 1070;
        public const int WarningAllianceNotOwner = 1071;
        public const int WarningDignityBusy = 1072;
        public const int WarningUserSameAlliance = 1073;
        public const int WarningUserNotSameAlliance = 1074;
        public const int WarningDignityExists = 1075;
        public const int WarningDignityNotApply = 1076;
        public const int WarningDignitiesMax = 1077;
        public const int WarningItemRequestCompleted = 1078;
        public const int WarningAllianceMoneyNotEnough = 1079;
        public const int WarningAllianceLocationNotCaptured = 1080;
        public const int WarningLocationLevelMaximum = 1081;
        public const int WarningAllianceCacheFull = 1082;
        public const int WarningAllianceLocationEmpty = 1083;
        public const int WarningAllianceLocationHasPact = 1084;
        public const int WarningProposalNotFound = 1085;
        public const int WarningHelperNotFound = 1085;
        public const int WarningDetritNotRestored = 1086;
        public const int WarningEventMoneyNotEnough = 1087;
        public const int WarningFreeSpeedupSeconds = 1088;
        public const int WarningEventFinished = 1089;

        // Default constants values without download from server
        // declared here
        public static int ResearchQueueMax = 1;
        /// <summary>
        /// Unlike the const members around it, this field and the other static int fields can be
        /// changed. Their value at any moment depends on whether something has assigned them since
        /// startup.
        /// </summary>
        public static int AttackEnemyStudyQuestMarchTime = 10;
        /// <summary>
        /// Length limit for a user login. It is const, so no downloaded value can adjust it.
        /// </summary>
        public const int UserLoginLength = 20;
        public const int AuthenticationVersion = 1;
        public const int FreeSpeedupSeconds = 300;

        /// <summary>
        /// FakelItemId is const, while MarchReturnItemId and ChangeFractionItemId are static, so
        /// only the latter two can change without recompiling.
        /// </summary>
        public const int FakelItemId = 1;
        public static int MaximumMarchTime = 86400;
        public static int MarchReturnItemId = 92;

        /// <summary>
        /// Item ids for alliance city features; the cannon ammo and drawing ids below belong to the
        /// same group.
        /// </summary>
        public const int AllianceCityActItemId = 228;
        /// <summary>
        /// Teleport and return item ids for the kingdoms battle, paired in the same way as the
        /// Throne ids 417 and 418 below.
        /// </summary>
        public const int TeleportkingdomsBattle = 211;
        public const int TeleportReturnkingdomsBattle = 212;
        public static int ChangeFractionItemId = 227;

        // Canon da cidade
        public const int AllianceCityCannonAmmoItemId = 263;

        // Desenho para criar selo da cidade
        public const int AllianceCityDrawingItemId = 277;

        /// <summary>
        /// Built once with EnumComparer.LocationType as the key comparer. Only June, December and
        /// FrozenCapital have entries, so an indexer lookup with any other location type throws
        /// KeyNotFoundException, while TryGetValue returns false. readonly fixes the reference, but
        /// the dictionary's contents can still be modified.
        /// </summary>
        public static readonly Dictionary<LocationType, UserWarning> MaxDefendersWarnings = new Dictionary<LocationType, UserWarning>(EnumComparer.LocationType)
                {
                    { LocationType.June, UserWarning.MaxDefendersOnJune},
                    { LocationType.December, UserWarning.MaxDefendersOnDecember},
                    { LocationType.FrozenCapital, UserWarning.MaxDefendersOnFrozenCapital}
                };

        public const int THRONE_KINGDOM_ID = -5;

        // Constantes para Thorne
        public const int TeleportThroneBattle = 417; // Teleport Throne
        public const int TeleportReturnThroneBattle = 418; // Teleport return from Throne for his kingdom

        /// <summary>
        /// Both paths are relative and already end in the .unity3d bundle extension.
        /// </summary>
        public const string EmperorAwardArmorSetUrl = "resources/emperor/awards/emperor_set.unity3d";
        public const string EmperorAwardChestUrl = "resources/emperor/awards/emperor_chests.unity3d";
        /// <summary>
        /// Identifies a city skin rather than an item.
        /// </summary>
        public const int EmperorCitySkinId = 416;
    }
}
