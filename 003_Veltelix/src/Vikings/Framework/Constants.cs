namespace Vikings.Framework
{
  /// <summary>
  /// Codes 1 to 7 are hard errors. Codes from 1001 up are warnings about game rules. Client
  /// handlers match on these exact numbers, so a value must not change unless the server changes
  /// with it.
  /// </summary>
  public sealed class Constants
  {
    /// <summary>
    /// Internal server error.
    /// </summary>
    /// <value>1</value>
    public const int ErrorInternal = 1;
    /// <summary>
    /// Wrong client version
    /// </summary>
    /// <value>2</value>
    public const int ErrorVersion = 2;
    /// <summary>
    /// Wrong authentication token.
    /// </summary>
    /// <value>3</value>
    public const int ErrorToken = 3;
    /// <summary>
    /// Wrong input parameters.
    /// </summary>
    /// <value>4</value>
    public const int ErrorParameters = 4;
    /// <summary>
    /// Wrong server id.
    /// </summary>
    /// <value>5</value>
    public const int ErrorServerId = 5;
    /// <summary>
    /// Diffrent version of game dictionary.
    /// </summary>
    /// <value>6</value>
    /// <remarks>Update of game dictionary</remarks>
    public const int ErrorDictionaryVersion = 6;
    /// <summary>
    /// Not supported type of change.
    /// </summary>
    /// <value>7</value>
    public const int ErrorChangeTypeNotImplemented = 7;
    /// <summary>
    /// Action is not applicable.
    /// </summary>
    /// <value>1001</value>
    public const int WarningNotApplicable = 1001;
    /// <summary>
    /// Bookmarks maximum reached limit.
    /// </summary>
    /// <value>1002</value>
    public const int WarningBookmarksMaximum = 1002;
    /// <summary>
    /// Bookmark already added.
    /// </summary>
    /// <value>1003</value>
    public const int WarningBookmarkAlreadyAdded = 1003;
    /// <summary>
    /// Barrack is busy.
    /// </summary>
    /// <value>1004</value>
    public const int WarningBarrackIsBusy = 1004;
    /// <summary>
    /// Not enought units.
    /// </summary>
    /// <value>1005</value>
    public const int WarningBarrackNotEnough = 1005;
    /// <summary>
    /// Construct queue is empty.
    /// </summary>
    /// <value>1006</value>
    public const int WarningConstructQueueEmpty = 1006;
    /// <summary>
    /// Contact exists.
    /// </summary>
    /// <value>1007</value>
    public const int WarningContactExists = 1007;
    /// <summary>
    /// Contact not found.
    /// </summary>
    /// <value>1008</value>
    public const int WarningContactNotFound = 1008;
    /// <summary>
    /// Exploration queue is empty.
    /// </summary>
    /// <value>1009</value>
    public const int WarningExploreQueueEmpty = 1009;
    /// <summary>
    /// Marching queue is empty.
    /// </summary>
    /// <value>1010</value>
    public const int WarningMarchQueueEmpty = 1010;
    /// <summary>
    /// Train queue is empty.
    /// </summary>
    /// <value>1011</value>
    public const int WarningTrainQueueEmpty = 1011;
    /// <summary>
    /// Not enough resource.
    /// </summary>
    /// <value>1012</value>
    public const int WarningResourceNotEnough = 1012;
    /// <summary>
    /// Training camp is busy.
    /// </summary>
    /// <value>1013</value>
    public const int WarningTrainingCampIsBusy = 1013;
    /// <summary>
    /// Reinforce army is full.
    /// </summary>
    /// <value>1014</value>
    public const int WarningReinforceArmyIsFull = 1014;
    /// <summary>
    /// User is protected by non-agression boost.
    /// </summary>
    /// <value>1015</value>
    public const int WarningUserHasBoostNonAggresion = 1015;
    /// <summary>
    /// Server list is not loading
    /// </summary>
    /// <value>1016</value>
    public const int WarningServerNotAvailable = 1016;
    /// <summary>
    /// Error of reinforce march
    /// </summary>
    /// <value>1017</value>
    public const int WarningMarchReinforce = 1017;
    /// <summary>
    /// Not enought mana
    /// </summary>
    /// <value>1018</value>
    public const int WarningManaNotEnough = 1018;
    /// <summary>
    /// Job is impossible because there are unemployeed tribesmen
    /// </summary>
    /// <value>1019</value>
    public const int WarningPopulationIdle = 1019;
    /// <summary>
    /// Limit of locations
    /// </summary>
    /// <value>1020</value>
    public const int WarningMaxLocationsCount = 1020;
    /// <summary>
    /// In this location dont exist user
    /// </summary>
    /// <value>1021</value>
    public const int WarningLocationWithoutUser = 1021;
    /// <summary>
    /// Location not waste
    /// </summary>
    /// <value>1022</value>
    public const int WarningLocationNotWaste = 1022;
    /// <summary>
    /// Warning notification 
    /// </summary>
    /// <value>1023</value>
    public const int WarningNotification = 1023;
    /// <summary>
    /// Warning reinforrce march 
    /// </summary>
    /// <value>1024</value>
    public const int WarningReinforce = 1024;
    /// <summary>
    /// Warning defender march 
    /// </summary>
    /// <value>1025</value>
    public const int WarningDefender = 1025;
    /// <summary>
    /// Cannot replace village 
    /// </summary>
    /// <value>1026</value>
    public const int WarningCouldNotReplace = 1026;
    /// <summary>
    /// Cannot get daily bonus not the right time  
    /// </summary>
    /// <value>1027</value>
    public const int WarningDailyBonusWrongTime = 1027;
    /// <summary>
    /// Cannot attack gate because have march to village  
    /// </summary>
    /// <value>1028</value>
    public const int WarningMarches = 1028;
    /// <summary>
    /// Cannot find user
    /// </summary>
    /// <value>1029</value>
    public const int WarningUserNotFound = 1029;
    /// <summary>
    /// Resource gain down
    /// </summary>
    /// <value>1030</value>
    public const int WarningResourceGainDown = 1030;
    /// <summary>
    /// Warning reinforrce march - fail 
    /// </summary>
    /// <value>1031</value>
    public const int WarningMarchReinforceFail = 1031;
    /// <summary>
    /// Warning attack march - fail 
    /// </summary>
    /// <value>1032</value>
    public const int WarningMarchAttackFail = 1032;
    /// <summary>
    /// Warning reinforce or attack march - fail 
    /// </summary>
    /// <value>1033</value>
    public const int WarningMarchAttackFailReinforce = 1033;
    /// <summary>
    /// Warning notification for NonagressionBoost
    /// </summary>
    /// <value>1034</value>
    public const int WarningNotificationNonagressionBoost = 1034;
    /// <summary>
    /// Warning marches for NonagressionBoost
    /// </summary>
    /// <value>1035</value>
    public const int WarningMarchesNonagressionBoost = 1035;
    /// <summary>
    /// Warning march cancel time
    /// </summary>
    /// <value>1036</value>
    public const int WarningMarchCancelTime = 1036;
    /// <summary>
    /// Warning march direction
    /// </summary>
    /// <value>1037</value>
    public const int WarningMarchDirection = 1037;
    /// <summary>
    /// Warning not enough units
    /// </summary>
    /// <value>1038</value>
    public const int WarningUnitNotEnough = 1038;
    /// <summary>
    /// Warning location is not city 
    /// </summary>
    /// <value>1039</value>
    public const int WarningLocationNotCity = 1039;
    /// <summary>
    /// Warning defender not found 
    /// </summary>
    /// <value>1040</value>
    public const int WarningDefenderNotFound = 1040;
    /// <summary>
    /// Warning reinforce not found 
    /// </summary>
    /// <value>1041</value>
    public const int WarningReinforceNotFound = 1041;
    /// <summary>
    /// Warning march queue key not found 
    /// </summary>
    /// <value>1042</value>
    public const int WarningMarchQueueKey = 1042;
    /// <summary>
    /// Runes can't be combined due to no enough runestone points gained or previously combined to the maximum. 
    /// </summary>
    /// <value>1043</value>
    public const int WarningRunesCombineNotExists = 1043;
    /// <summary>
    /// Generals reset not found 
    /// </summary>
    /// <value>1044</value>
    public const int WarningGeneralUndressNotFound = 1044;
    /// <summary>
    /// Runes combine not found 
    /// </summary>
    /// <value>1045</value>
    public const int WarningRunesCombineNotFound = 1045;
    /// <summary>
    /// Land not found
    /// </summary>
    /// <value>1046</value>
    public const int WarningLandNotFound = 1046;
    /// <summary>
    /// Alliance name tag already exists
    /// </summary>
    /// <value>1047</value>
    public const int WarningAllianceNameTagExists = 1047;
    /// <summary>
    /// Alliance not exists
    /// </summary>
    /// <value>1048</value>
    public const int WarningAllianceNotExists = 1048;
    /// <summary>
    /// Alliance closed
    /// </summary>
    /// <value>1049</value>
    public const int WarningAllianceClosed = 1049;
    /// <summary>
    /// Alliance request has been processed
    /// </summary>
    /// <value>1050</value>
    public const int WarningRequestProcessed = 1050;
    /// <summary>
    /// Alliance max count members reached
    /// </summary>
    /// <value>1051</value>
    public const int WarningAllianceFull = 1051;
    /// <summary>
    /// Message tournament not exists
    /// </summary>
    /// <value>1052</value>
    public const int WarningMessageNotExists = 1052;
    /// <summary>
    /// Member of alliance not exists
    /// </summary>
    /// <value>1053</value>
    public const int WarningAllianceMemberNotExists = 1053;
    /// <summary>
    /// User is in alliance
    /// </summary>
    /// <value>1054</value>
    public const int WarningUserInAlliance = 1054;
    /// <summary>
    /// Add member alliance is fail
    /// </summary>
    /// <value>1055</value>
    public const int WarningAddMemberFail =1055;
    /// <summary>
    /// Member alliance is fail
    /// </summary>
    /// <value>1056</value>
    public const int WarningAttackAllianceMember = 1056;
    /// <summary>
    /// User is in other alliance
    /// </summary>
    /// <value>1057</value>
    public const int WarningUserInOtherAlliance = 1057;
    /// <summary>
    /// User is not in alliance
    /// </summary>
    /// <value>1058</value>
    public const int WarningUserNotInAlliance = 1058;
    /// <summary>
    /// Not accept reinforcement
    /// </summary>
    /// <value>1059</value>
    public const int WarningReinforceNotAccepted = 1059;
    /// <summary>
    /// Cant apply to alliance
    /// </summary>
    /// <value>1060</value>
    public const int WarningAllianceRole = 1060;
    /// <summary>
    /// In black list not attack
    /// </summary>
    /// <value>1061</value>
    public const int WarningBlackList = 1061;
    /// <summary>
    /// Location is empty
    /// </summary>
    /// <value>1062</value>
    public const int WarningLocationEmpty = 1062;
    /// <summary>
    /// Attack os own location impossible
    /// </summary>
    /// <value>1063</value>
    public const int WarningAttackOwnLocation = 1063;
    /// <summary>
    /// Train finsih
    /// </summary>
    /// <value>1064</value>
    public const int WarningTrainFinished = 1064;
    /// <summary>
    /// Steal message - general in march
    /// </summary>
    /// <value>1065</value>
    public const int WarningGeneralInMarch = 1065;
    /// <summary>
    /// max message  - contacts
    /// </summary>
    /// <value>1066</value>
    public const int WarningMaxContacts = 1066;
    /// <summary>
    /// max message  - black list users
    /// </summary>
    /// <value>1067</value>
    public const int WarningMaxBlackListUsers = 1067;
    /// <summary>
    /// warning attack to own city
    /// </summary>
    /// <value>1068</value>
    public const int WarningOwnCity = 1068;
    /// <summary>
    /// Alliance role owner
    /// </summary>
    /// <value>1069</value>
    public const int WarningAllianceOwner = 1069;
    /// <summary>
    /// Steal message - reinforcement in march
    /// </summary>
    /// <value>1070</value>
    public const int WarningReinforceInMarch = 1070;
    /// <summary>
    /// Alliance role not owner
    /// </summary>
    /// <value>1071</value>
    public const int WarningAllianceNotOwner = 1071;
    /// <summary>
    /// Dignity busy building
    /// </summary>
    /// <value>1072</value>
    public const int WarningDignityBusy = 1072;
    /// <summary>
    /// User same alliance
    /// </summary>
    /// <value>1073</value>
    public const int WarningUserSameAlliance = 1073;
    /// <summary>
    /// User not same alliance
    /// </summary>
    /// <value>1074</value>
    public const int WarningUserNotSameAlliance = 1074;
    /// <summary>
    /// Dignity exist
    /// </summary>
    /// <value>1075</value>
    public const int WarningDignityExists = 1075;
    /// <summary>
    /// Dignity current level does not allow you to apply
    /// </summary>
    /// <value>1076</value>
    public const int WarningDignityNotApply = 1076;
    /// <summary>
    /// Dignity cannot add others is three time
    /// </summary>
    /// <value>1077</value>
    public const int WarningDignitiesMax = 1077;
    /// <summary>
    /// Alliance request already completed
    /// </summary>
    /// <value>1078</value>
    public const int WarningItemRequestCompleted = 1078;
    /// <summary>
    /// Alliance not enough gold to builing locaiton
    /// </summary>
    /// <value>1079</value>
    public const int WarningAllianceMoneyNotEnough = 1079;
    /// <summary>
    /// Alliance location not captured
    /// </summary>
    /// <value>1080</value>
    public const int WarningAllianceLocationNotCaptured = 1080;
    /// <summary>
    /// Location max level
    /// </summary>
    /// <value>1081</value>
    public const int WarningLocationLevelMaximum = 1081;
    /// <summary>
    /// Alliance fortress cache is full
    /// </summary>
    /// <value>1082</value>
    public const int WarningAllianceCacheFull = 1082;
    /// <summary>
    /// Alliance location is empty
    /// </summary>
    /// <value>1083</value>
    public const int WarningAllianceLocationEmpty = 1083;
    /// <summary>
    /// Alliance location has alliance pact
    /// </summary>
    /// <value>1084</value>
    public const int WarningAllianceLocationHasPact = 1084;
    /// <summary>
    /// Alliance proposal not found
    /// </summary>
    /// <value>1085</value>
    public const int WarningProposalNotFound = 1085;
    /// <summary>
    /// Alliance helper not found
    /// </summary>
    /// <value>1085</value>
    public const int WarningHelperNotFound = 1085;
    /// <summary>
    /// Warrior detritus is not restore
    /// </summary>
    /// <value>1086</value>
    public const int WarningDetritNotRestored = 1086;
    /// <summary>
    /// Event money not enough.
    /// </summary>
    /// <value>1087</value>
    public const int WarningEventMoneyNotEnough = 1087;
    /// <summary>
    /// Free speedup seconds.
    /// </summary>
    /// <value>1088</value>
    public const int WarningFreeSpeedupSeconds = 1088;
    /// <summary>
    /// Event finished.
    /// </summary>
    /// <value>1089</value>
    public const int WarningEventFinished = 1089;    
    /// <summary>
    /// Maximum login length.
    /// </summary>
    /// <value>20</value>
    public const int UserLoginLength = 20;
    /// <summary>
    /// Currently supported authentication version.
    /// </summary>
    /// <value>1</value>
    public const int AuthenticationVersion = 1;
    /// <summary>
    /// Free speedup seconds
    /// </summary> 
    public const int FreeSpeedupSeconds = 300;
    /// <summary>
    /// Fake item id
    /// </summary>
    public const int FakelItemId = 1;

    /// <summary>
    /// The values below are static fields, not consts, so they can be reassigned at runtime. Code
    /// that reads them gets the current value, not one fixed at compile time.
    /// </summary>
    public static int ResearchQueueMax = 1;
    public static int AttackEnemyStudyQuestMarchTime = 10;
    /// <summary>
    /// The longest march time in seconds: 24 * 60 * 60 = 86400, which is one day.
    /// </summary>
    public static int MaximumMarchTime = 24*60*60;
    public static int MarchReturnItemId = 92;
  }
}
