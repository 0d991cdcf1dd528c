using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Values go out to clients as plain integers, so a member must never change its number once
    /// shipped. Numbering starts at 1 and rises by one per line until the explicit resets below, so
    /// inserting a line mid-list shifts every later code.
    /// </summary>
    public enum PopupMessageType: int
    {
        ConstructComplete = 1,
        ExploreComplete,
        ItemBought,
        TrainComplete,
        UpgradeComplete,
        MarchReturn,
        VipStatusRemove,
        VipStatusAdd,
        PresentsRecieve,
        MaterialCraft,
        ArmorDestroy,
        ArmorCraftComplete,
        TaskComplete,
        MailRecieve,
        AllianceUserRequest,
        AllianceUserRequestConfirm,
        AllianceMemberAdd,
        AllianceToUserRequest,
        RequestByAlliance,
        AllianceMemberRemove,
        LazaretRecoverComplete,
        CancelRecoverLazaret,
        ChangeRole,
        CityAttackIncome,
        RequestToUserCancel,
        AllianceRequestRemove,
        UpdateSkinHero,
        AllianceMessageSent,
        UpgradeSkillHero,
        SkillHeroReseted,
        BoostStart,
        BoostCompleted,
        QuestComplete,
        MarchAttackReached,
        CityAttacked,
        ReinforceReached,
        ReinforceLeave,
        MarchSupportReached,
        AllianceAdd,
        AllianceLeave,
        ItemApplied,
        CompetitionClosed,
        BuildingDestroyComplete,
        BankPayment,
        /// <summary>
        /// The explicit 45 makes BankPayment 44 and MarchSupportStart 45. No member takes 46,
        /// because the next reset jumps to 47.
        /// </summary>
        MarchSupportStart = 45,
        /// <summary>
        /// Reset to 47, so the members that follow run on from there: RequestToAlliance is 48 and
        /// CannonShotSuccess ends the list at 92. New members belong after CannonShotSuccess, or
        /// they shift every later code.
        /// </summary>
        RequestByAllianceCancel = 47,
        RequestToAlliance,
        CityReplaced,
        UserRequestToAlliance,
        RequestToAllianceDecline,
        CompetitionSoloWinner,
        CompetitionAllianceWinner,
        CompetitionSoloCheckPoint,
        CompetitionAllianceCheckPoint,
        LoyaltyPointsAdd,
        LoyaltyPointsAddFail,
        UnitDeleted,
        FbConnectAlreadyAssociated,
        ItemBoughtAllianceShop,
        SpyExpose,
        SpySuccess,
        SpyFail,
        MailRecieveSystem,
        CityDefenceAttackSuccess,
        CityDefenceSpyFail,
        ChangedRole,
        ItemBoughtAndApplied,
        UnitRecovered,
        JewelryCraftComplete,
        LazarethUnitRemoved,
        JewelryArmorRemove,
        JewelryArmorSafeRemove,
        ItemEquipped,
        AccountBinded,
        AccountUnbound,
        ReinforceMarchOverloadUnits,
        CompettitionStart,
        CompettitionClose,
        HeroSetWrited,
        HeroSetActivated,
        AllianceDescriptionChanged,
        ItemMultiUseSingleValue,
        ItemMultiUseMaterial,
        ItemMultiUseJewelry,
        ItemMultiUseHeroXp,
        ItemMultiUseResource,
        ItemMultiUseVipPoints,
        ItemMultiUseHeroSpellPower,
        ItemMultiUseSetSlot,
        ItemMultiUseChest,
        /// <summary>
        /// Last member, at 92. Appending here is the one place that moves no existing value.
        /// </summary>
        CannonShotSuccess
    }
    /// <summary>
    /// Zero is Undefined, so an unset or default field reads as Undefined rather than Sent.
    /// </summary>
    public enum PrivateDirection: int
    {
        Undefined,
        Sent,
        Recieved
    }
    /// <summary>
    /// Undefined takes 0, the value of default(RatingPeriodType), so a missing period is never
    /// taken as Current.
    /// </summary>
    public enum RatingPeriodType: int
    {
        Undefined,
        Current,
        Previous,
        Total
    }
    /// <summary>
    /// Values are positional from 0. Reordering changes which rating a stored or sent integer
    /// names.
    /// </summary>
    public enum RatingType: int
    {
        Undefined,
        PowerUser,
        PowerAlliance,
        Attack,
        Defence,
        Grab
    }
    /// <summary>
    /// Kept beside RatingType with its own numbering. The two share names such as Undefined, but
    /// their integers are not interchangeable: 1 is PowerUser in one and Power in the other.
    /// </summary>
    public enum RatingTypeOld: int
    {
        Undefined,
        Power,
        KillUnits,
        RatioKills,
        WinTowns,
        Wins,
        RatioWins,
        Resources
    }
    public enum ReinforceDirection: int
    {
        Undefined,
        Income,
        Leave,
        Reached
    }
    /// <summary>
    /// Undefined at 0 covers the unset case, so real reasons start at 1.
    /// </summary>
    public enum ReinforceFailReason: int
    {
        Undefined,
        ReinforceArmyIsFull,
        UserChanged,
        UserNotInAlliance
    }
    /// <summary>
    /// Positional from 0 with Undefined first. LocationExpired is the last value, at 10; new
    /// reasons go after it.
    /// </summary>
    public enum SpyFailReason: int
    {
        Undefined,
        CityReplaced,
        NonAgressionBoost,
        AllianceSame,
        EmptyLocation,
        LocationWithoutUser,
        LocationBusy,
        NonAgressionBoostWonder,
        NotInAlliance,
        AttackOtherKingdomFail,
        LocationExpired
    }
    /// <summary>
    /// Every counter takes its number from its position, starting with Undefined at 0. Stored
    /// statistics keyed by these integers would be misread after any insertion or reorder, so add
    /// new counters only at the end.
    /// </summary>
    public enum StatisticType: int
    {
        Undefined,
        KillUnits,
        LostUnits,
        TrainUnits,
        RecoverUnits,
        MaxUnitsInMarch,
        TrainMelee,
        RecoverMelee,
        KillMelee,
        LostMelee,
        TrainRange,
        RecoverRange,
        KillRange,
        LostRange,
        TrainCavalry,
        RecoverCavalry,
        KillCavalry,
        LostCavalry,
        TrainKiller,
        RecoverKiller,
        KillKiller,
        LostKiller,
        TrainSiege,
        RecoverSiege,
        KillSiege,
        LostSiege,
        TrainSpy,
        RecoverSpy,
        KillSpy,
        MarchDistance,
        OnlineTime,
        MaxPower,
        WinBattleTown,
        LostBattleTown,
        ResearchCount,
        BuildingUpgraded,
        ResourcesProduction,
        ResourcesUsed,
        ResourcesProductionTown,
        ResourcesProductionLocations,
        ResourcesGrabTown,
        ResourcesLostTown,
        ProductionStone,
        ProductionWood,
        ProductionFood,
        ProductionMetal,
        ProductionSilver,
        UsedStone,
        UsedWood,
        UsedFood,
        UsedMetal,
        UsedSilver,
        ProductionStoneTown,
        ProductionWoodTown,
        ProductionFoodTown,
        ProductionMetalTown,
        ProductionSilverTown,
        ProductionStoneLocation,
        ProductionWoodLocation,
        ProductionFoodLocation,
        ProductionMetalLocation,
        ProductionSilverLocation,
        GrabStoneTown,
        GrabWoodTown,
        GrabFoodTown,
        GrabMetalTown,
        GrabSilverTown,
        LostStoneTown,
        LostWoodTown,
        LostFoodTown,
        LostMetalTown,
        LostSilverTown,
        Battles,
        Wins,
        Losts,
        Attack,
        WinAttack,
        LostAttack,
        Defences,
        WinDefence,
        LostDefence,
        AttackTown,
        WinAttackTown,
        LostAttackTown,
        DefenceTown,
        WinDefenceTown,
        LostDefenceTown,
        AttackLocation,
        WinAttackLocation,
        LostAttackLoaction,
        DefenceLocation,
        WinDefenceLocation,
        LostDefenceLocation,
        Spy,
        WinSpy,
        LostSpy,
        KiiledSpy,
        LostSpyUnits,
        WinDefenceSpy,
        LostDefenceSpy,
        HelpRequest,
        HelpComplete,
        ResourcesSended,
        ResourcesRecieved,
        SendedStone,
        SendedWood,
        SendedFood,
        SendedMetal,
        SendedSilver,
        RecievedStone,
        RecievedWood,
        RecievedFood,
        RecievedMetal,
        RecievedSilver,
        ReinforceLostUnits,
        ReinforceKillUnits,
        ReinforceSend,
        ReinforceRecieved,
        ReinforceBattle,
        ReinforceBattleWin,
        ReinforceBattleLost,
        HeroKillUnits,
        HeroLostUnits,
        HeroKillMelee,
        HeroLostMelee,
        HeroKillRange,
        HeroLostRange,
        HeroKillCavalry,
        HeroLostCavalry,
        HeroKillKiller,
        HeroLostKiller,
        HeroKillSiege,
        HeroLostSiege,
        HeroKillSpy,
        HeroLostSpyUnits,
        HeroMarchDistance,
        HeroBattles,
        HeroWins,
        HeroLosts,
        HeroAttack,
        HeroWinAttack,
        HeroLostAttack,
        HeroDefences,
        HeroWinDefence,
        HeroLostDefence,
        HeroAttackTown,
        HeroWinAttackTown,
        HeroLostAttackTown,
        HeroDefenceTown,
        HeroWinDefenceTown,
        HeroLostDefenceTown,
        HeroAttackLocation,
        HeroWinAttackLocation,
        HeroLostAttackLoaction,
        HeroDefenceLocation,
        HeroWinDefenceLocation,
        HeroLostDefenceLocation,
        HeroSpy,
        HeroWinSpy,
        HeroLostSpy,
        HeroWinDefenceSpy,
        HeroLostDefenceSpy,
        TimeMiningResourcesLocation,
        TimeMiningStoneLocation,
        TimeMiningWoodLocation,
        TimeMiningFoodLocation,
        TimeMiningMetalLocation,
        TimeMiningSilverLocation,
        TimeMiningGoldLocation,
        RecoverByMoneyUnits,
        RecoverByMoneyMelee,
        RecoverByMoneyRange,
        RecoverByMoneyCavalry,
        RecoverByMoneyKiller,
        RecoverByMoneySiege,
        RecoverByMoneySpy,
        ResourceQuest,
        ResourceTasks,
        ResourceSpentBuild,
        ResourceSpentTrain,
        ResourceSpentMilitarySupply,
        ResourceSpentResearch,
        ProductionFoodQuests,
        ProductionFoodTasks,
        SpentFoodBuild,
        SpentFoodTrain,
        SpentFoodMilitarySupply,
        ProductionSilverQuests,
        ProductionSilverTasks,
        SpentSilverBuild,
        SpentSilverTrain,
        ProductionWoodQuests,
        ProductionWoodTasks,
        SpentWoodBuild,
        SpentWoodTrain,
        ProductionMetalQuests,
        /// <summary>
        /// Resource blocks here do not all hold the same members: food has SpentFoodMilitarySupply,
        /// the others do not. Nothing can be derived from a fixed stride per resource.
        /// </summary>
        ProductionMetalTasks,
        SpentMetalBuild,
        SpentMetalTrain,
        ProductionStoneQuests,
        ProductionStoneTasks,
        SpentStoneBuild,
        SpentStoneTrain,
        EnemyEspionage,
        EnemyEspionageResisted,
        EnemyEspionageSucceeded,
        DismissMelee,
        DismissRange,
        DismissCavalry,
        DismissKiller,
        DismissSiege,
        DismissSpy,
        SpentResearchFood,
        SpentResearchStone,
        SpentResearchMetal,
        SpentResearchWood,
        /// <summary>
        /// Last counter. Append new ones after this line.
        /// </summary>
        SpentResearchSilver
    }
    /// <summary>
    /// Values start at Undefined 0 and rise by one in order. Mail already stored with a kind keeps
    /// its integer, so reordering would relabel it.
    /// </summary>
    public enum SystemMailType: int
    {
        Undefined,
        General,
        Ban,
        Update,
        AllianceDeleteByLeader,
        UserDeleteByLeader,
        AllianceDeleteByAdmin,
        RequestByAlliance,
        AllianceJoin,
        AllianceDecline,
        AllianceChangeRole,
        AllianceMessage,
        UserLeaveAlliance,
        OtherUserLeaveAlliance,
        AllianceAddUser,
        AllianceLeaderChanged,
        AllianceWallAdd,
        RequestByAllianceCancel,
        CompetitionSoloWinner,
        CompetitionAllianceWinner,
        CompetitionSoloCheckPoint,
        CompetitionAllianceCheckPoint,
        WonderLost,
        WonderCapture,
        WonderTax,
        WonderBonus,
        DignityApply,
        WonderState,
        OtherUserRemovedFromAlliance,
        AccountUnbound,
        CompetitionKingdomWinnerAll,
        CompetitionKingdomBattleCheckPoint,
        CompetitionKingdomBattleWinnerTop,
        ProposalRemoved,
        AllianceRuleChanged,
        CompetitionKingdomRevengeWinnerAll,
        CompetitionAllianceBattleWinner,
        CompetitionAllianceBattleCheckpoint,
        CompetitionAllianceBattleTop,
        MovedByAllianceCannon
    }
    /// <summary>
    /// Positional from Undefined at 0. Client and server must share the same order, since only the
    /// integer crosses the wire.
    /// </summary>
    public enum TriggerType: int
    {
        Undefined,
        ClickBankButton,
        ChangeTownName,
        RenameHero,
        MarchCancel,
        MoveCity,
        BuyUnits,
        BuildingImprove,
        DestroyBuilding,
        BuyItem,
        BuyAndUseItem,
        ResearchImprove,
        CraftItemImprove,
        CreateClan,
        RecoverUnits,
        AutoPreferedOffer,
        ClickOffer,
        ChangeUserName,
        ChangeUserAvatar,
        SearchScrolls
    }
    /// <summary>
    /// Error codes start at 101 and run by one to ResearchExists at 185. This range stays clear of
    /// UserWarning, which starts at 1000, so one integer field can carry either kind without
    /// ambiguity.
    /// </summary>
    public enum UserError: int
    {
        /// <summary>
        /// The explicit 101 fixes the base. All later members depend on their position after it.
        /// </summary>
        UserNotFound = 101,
        UserBanned,
        ObtainPriceType,
        ObtainNotFound,
        ObtainRequirementType,
        ItemNotFound,
        ItemNotEnough,
        ItemAccess,
        ItemType,
        ItemNotImplemented,
        BuildingRequirementNotFound,
        BuildingCityId,
        ExploreQueueEmpty,
        ExploreQueueKey,
        ExploreQueueTime,
        ExploreQueueType,
        ExploreQueueFull,
        BoostNotFound,
        ResearchNotFound,
        ResearchLevel,
        CityNotFound,
        MoneyNotEnough,
        ResearchRequirementNotFound,
        ChangeTypeNotImplemented,
        LandType,
        MarchRejectReasonNotImplemented,
        PresentTypeNotImplemented,
        VipPointsNotEnough,
        VipStatusWrong,
        VipStatusNotFound,
        DailyBonusNotFound,
        RouletteNotFound,
        RouletteSetNotFound,
        MaterialNotFound,
        QuestNotFound,
        AllianceMember,
        BookmarkNotFound,
        UserAllianceMember,
        TaskNotFound,
        TryActivateSecondTaskInClass,
        TryGetPresentsForNotCompletedTask,
        UserAlredySendRequest,
        UserAllianceRole,
        HersoSkillRequirementNotFound,
        HelpRequestWrong,
        DailyLoginBonus,
        SegmentNotFound,
        GroupNotFound,
        StudyLocationPointIsNull,
        UserEventNotFound,
        LoyaltyPointsNotEnough,
        DimQuestNotFound,
        InvalidQuestCategoryType,
        CompetitionType,
        LeagueNotFound,
        DimProductNotFound,
        AssaultAlreadyExists,
        AssaultTimerNotFound,
        JoinOwnAssault,
        AssaultStatus,
        AssaultOwnerWrong,
        AssaultNotFound,
        AssaultCreatorNotFound,
        DignityExists,
        DignityNotFound,
        AnotherKingdom,
        DignityState,
        MonsterInfoNotFound,
        JewelryNotFound,
        JewelryAmountNotFound,
        KingdomsBattlePairNotFound,
        KingdomsBattlePairKingdomId,
        CityPhantomExists,
        CityPhantomNotExists,
        CompetitionPresentsRecieve,
        BuyItemGoldLimitExceeded,
        AllianceRuleLimit,
        AllianceRuleTitleLimit,
        AllianceRuleTextLimit,
        EventPresentDuplicate,
        FractionId,
        AllianceCityExists,
        AllianceCityCoordinate,
        AllianceCityStatus,
        /// <summary>
        /// Last error, at 185. Appending keeps earlier codes stable, but the list must stay below
        /// 1000 to avoid colliding with warnings.
        /// </summary>
        ResearchExists
    }
    /// <summary>
    /// Default is an alias sharing the value 1 with User. ToString and parsing may report either
    /// name for that value.
    /// </summary>
    public enum UserRole: int
    {
        User = 1,
        Support,
        Admin,
        /// <summary>
        /// Default has no value of its own. Changing User's number would also move Default.
        /// </summary>
        Default = 1
    }
    /// <summary>
    /// Warning codes start at 1000. Several names also appear in UserError, such as ItemNotEnough
    /// and MoneyNotEnough, but there they carry different numbers. Compare codes, never names,
    /// across the two enums.
    /// </summary>
    public enum UserWarning: int
    {
        /// <summary>
        /// Base 1000. The list runs by one to AllianceCityCannonRadiusFailed at 1121.
        /// </summary>
        MovedToAnotherKingdom = 1000,
        BarrackNotEnough,
        ConstructQueueEmpty,
        ExploreQueueEmpty,
        MarchQueueEmpty,
        TrainQueueEmpty,
        ResourceNotEnough,
        ReinforceArmyIsFull,
        UserHasBoostNonAggresion,
        ServerNotAvailable,
        MarchReinforceFail,
        MarchAttackFail,
        MarchAttackFailReinforce,
        MarchDirection,
        UnitNotEnough,
        LocationNotCity,
        MarchQueueKey,
        AttackAllianceMember,
        ReinforceNotAccepted,
        LocationEmpty,
        HeroInMarch,
        FreeSpeedupSeconds,
        LocationWithoutUser,
        CraftNotFound,
        CouldNotReplace,
        Reinforce,
        Marches,
        Defender,
        WarningReinforceNotFound,
        DestroyQueueEmpty,
        BookmarksMaximum,
        BookmarkAlreadyAdded,
        UserNotFound,
        WarningAllianceNameTagExists,
        TaskNotActive,
        AllianceRole,
        UserInAlliance,
        AllianceNotExists,
        AllianceFull,
        PowerNotEnough,
        AllianceStatusPrivate,
        UserNotInAlliance,
        RequestProcessed,
        UserInOtherAlliance,
        ContactExists,
        MaxContacts,
        ContactNotFound,
        BlackUserExists,
        MaxBlackListUsers,
        BlackUserNotFound,
        UserInBlackList,
        HelpNotAllianceMember,
        DefenderNotFound,
        ReinforceNotFound,
        LazaretAvailable,
        LazaretRecoverQueueEmpty,
        AllianceMemberNotExists,
        MarchAttackFailLostBoost,
        NameExists,
        AllianceRequestToUserExists,
        InventoryFull,
        NotificationAttack,
        InvalidReceipt,
        InvalidBundleId,
        InvalidProposal,
        InvalidProduct,
        NotificationReinforceSupport,
        ValorPointsNotEnough,
        AllianceItemsNotEnough,
        CompetitionNotExists,
        AssaultRemoved,
        AssaultInAttack,
        AssaultMaxMarches,
        AssaultUnitsNotEnough,
        AssaultMaxUnits,
        MaxMarchesInAssault,
        InvalidRatingInRateUs,
        TaskNotFound,
        HelpRequestWrong,
        MarchMaxMarches,
        WonderState,
        WonderNonAggression,
        WonderAllianceOther,
        AnotherKingdomAlliance,
        AnotherKingdomUser,
        ItemNotEnough,
        ItemAccess,
        ExploreQueueKey,
        TrainMaximum,
        SpellPowerNotEnough,
        AssaultAlreadyExists,
        LoyaltyPointsNotEnough,
        JewelryClassType,
        JewelryQueueEmpty,
        JewelryQueueKey,
        JewelryCraftQueueMaximum,
        MoneyNotEnough,
        MaterialNotEnough,
        JewelryNotEnough,
        JewelriesMaximium,
        FBConnectFaild,
        UserAlredySendRequest,
        AccountAuthorizationFaild,
        AccountNotFound,
        CityLevelNotEnough,
        ReinforceNotAvailable,
        CityPhantomNotExists,
        CityPhantomExists,
        CityPhantomExistsOtherUser,
        AttackFail,
        KingdomsBattlePairNotFound,
        PromoCodeNotFound,
        PromoCodeAlreadyUsed,
        PromoCodeSameCompany,
        AssaultStartUnitsNotEnough,
        VipLevelMaximum,
        CouldNotBuildAllianceCity,
        CouldNotUpdateAllianceCity,
        AllianceCityExists,
        CouldNotUpdateAllianceCityAddItems,
        AllianceCityCannonShotFailed,
        /// <summary>
        /// Last warning, at 1121. New warnings go after this line.
        /// </summary>
        AllianceCityCannonRadiusFailed
    }
    /// <summary>
    /// LandNotFound is 0, which is also default(WorldError). An unset WorldError reads as
    /// LandNotFound.
    /// </summary>
    public enum WorldError: int
    {
        LandNotFound = 0
    }
}
