/*
 * Supplies the Message group's texts. Most members are string properties that look up a single key
 * in the static Language.listId on every read and cast the result, keeping nothing.
 * BanConditions_Description, Notifications and Warnings instead build a JSONArray on first read by
 * passing Language.AddRange a comma-separated key list. They store that array in a private field
 * and return the same object afterwards. The constructor sets nothing, so the three fields start
 * null and each instance builds its own arrays.
 */
using SimpleJson;

/// <summary>
/// Texts of the Message group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XMessage
{
    /// <summary>
    /// Nothing happens here. The three array getters build only while their fields are null, so
    /// setting a field to an empty array in advance would make its getter return that empty array
    /// unfilled.
    /// </summary>
    public XMessage()
    {
    }

    /// <summary>
    /// Each string getter reads listId afresh and keeps no copy, so a change to listId is seen on
    /// the next read. If listId returns an object, the cast passes null through and throws on a
    /// value that is not a string.
    /// </summary>
    public string AbortCollectingResourcesAndReturnTroopToCity
    {
        get
        {
            return (string)Language.listId["id20887"];
        }
    }

    public string AreYouSureCancelTheOnslaught
    {
        get
        {
            return (string)Language.listId["id20888"];
        }
    }

    public string AreYouSureWantResetHeroSkills
    {
        get
        {
            return (string)Language.listId["id20889"];
        }
    }

    public string AtThisMomentForcesAlreadyAreTrainedDoYouWantToSpeedUpProcess
    {
        get
        {
            return (string)Language.listId["id20890"];
        }
    }

    /// <summary>
    /// The keys follow the properties in the order they are written, starting at id20887. The array
    /// properties take whole blocks out of the same sequence.
    /// </summary>
    public string AttackCityLvlLessSix
    {
        get
        {
            return (string)Language.listId["id20891"];
        }
    }

    public string AttackEnemyOrdenInAnotherKingdom
    {
        get
        {
            return (string)Language.listId["id20892"];
        }
    }

    public string Attention
    {
        get
        {
            return (string)Language.listId["id20893"];
        }
    }

    /// <summary>
    /// This is the first of the three JSONArray properties that share one pattern: the first read
    /// builds the array, and later reads return the stored one without calling AddRange again.
    /// </summary>
    public JSONArray BanConditions_Description
    {
        get
        {
            // Only the field being null decides whether to build, so the build runs at most once
            // per instance unless the field is set back to null.
            if (this._BanConditions_Description != null)
            {
                return this._BanConditions_Description;
            }
            // The empty array is placed in the field before AddRange fills it, and the same object
            // goes to every caller. A caller that changes the array therefore changes what later
            // reads return.
            this._BanConditions_Description = new JSONArray();
            // This block, id20894 to id20901, lies between Attention's id20893 and
            // BuyEnergyItemCantHaveEffect's id20902, which keeps the keys in step with the order
            // of the properties.
            Language.AddRange(this._BanConditions_Description, "id20894,id20895,id20896,id20897,id20898,id20899,id20900,id20901");
            return this._BanConditions_Description;
        }
    }

    public string BuyEnergyItemCantHaveEffect
    {
        get
        {
            return (string)Language.listId["id20902"];
        }
    }

    public string BuyEnergyItemWhatever
    {
        get
        {
            return (string)Language.listId["id20903"];
        }
    }

    public string CodeOfError
    {
        get
        {
            return (string)Language.listId["id20904"];
        }
    }

    public string CombineGemsAbortProcess
    {
        get
        {
            return (string)Language.listId["id20905"];
        }
    }

    public string CommentsLengthNoMoreLimits
    {
        get
        {
            return (string)Language.listId["id20906"];
        }
    }

    public string ConditionsOfOnslaught
    {
        get
        {
            return (string)Language.listId["id20907"];
        }
    }

    public string ConstructingN
    {
        get
        {
            return (string)Language.listId["id20908"];
        }
    }

    public string DismantleEquipmentInlaidGems
    {
        get
        {
            return (string)Language.listId["id20909"];
        }
    }

    public string EnergyLevelIncreasedUnitsMeansArticlesTheEnergyHero
    {
        get
        {
            return (string)Language.listId["id20910"];
        }
    }

    public string EnterTextOfMessage
    {
        get
        {
            return (string)Language.listId["id20911"];
        }
    }

    public string ErrorConnection
    {
        get
        {
            return (string)Language.listId["id20912"];
        }
    }

    /// <summary>
    /// FantomItemDescriptionPart1 and Part2 are two separate entries, id20913 and id20914. Nothing
    /// here joins them, so a caller that wants both has to read both.
    /// </summary>
    public string FantomItemDescriptionPart1
    {
        get
        {
            return (string)Language.listId["id20913"];
        }
    }

    public string FantomItemDescriptionPart2
    {
        get
        {
            return (string)Language.listId["id20914"];
        }
    }

    public string ForClanCreationPlayerMustHaveGold
    {
        get
        {
            return (string)Language.listId["id20915"];
        }
    }

    public string ForCreateOnslaughtOrJoinNeedWarBloc
    {
        get
        {
            return (string)Language.listId["id20916"];
        }
    }

    public string GoToSpeedUp
    {
        get
        {
            return (string)Language.listId["id20917"];
        }
    }

    public string HeroHaveMaxEnergy
    {
        get
        {
            return (string)Language.listId["id20918"];
        }
    }

    public string IfYouWillSpyOrAttackEffectOfPeaceTreatyWillEndYouSureYouWantToContinue
    {
        get
        {
            return (string)Language.listId["id20919"];
        }
    }

    public string ImpossibleAction
    {
        get
        {
            return (string)Language.listId["id20920"];
        }
    }

    /// <summary>
    /// This property and its Shaman counterpart read neighbouring keys, id20921 and id20922, one
    /// for each case.
    /// </summary>
    public string ImpossiblePutThingOnWhileHeroOnMarch
    {
        get
        {
            return (string)Language.listId["id20921"];
        }
    }

    public string ImpossiblePutThingOnWhileShamanOnMarch
    {
        get
        {
            return (string)Language.listId["id20922"];
        }
    }

    /// <summary>
    /// The barracks and infirmary messages are separate entries, id20923 and id20924.
    /// </summary>
    public string ImpossibleToDemolishBarracksDuringTrainingWarriorsSpeedUpTrainingProcess
    {
        get
        {
            return (string)Language.listId["id20923"];
        }
    }

    public string ImpossibleToDemolishInfirmaryDuringRecoveringWarriorsSpeedUpRecoveringProcess
    {
        get
        {
            return (string)Language.listId["id20924"];
        }
    }

    public string ImpossibleToPerformActionMissingRequiredItem
    {
        get
        {
            return (string)Language.listId["id20925"];
        }
    }

    public string ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold
    {
        get
        {
            return (string)Language.listId["id20926"];
        }
    }

    /// <summary>
    /// The two invader messages read id20927 and id20928. The caller decides which one applies.
    /// </summary>
    public string InvaderHasAlreadyBeenKilled
    {
        get
        {
            return (string)Language.listId["id20927"];
        }
    }

    public string InvaderInAnotherKingdomActionImpossible
    {
        get
        {
            return (string)Language.listId["id20928"];
        }
    }

    /// <summary>
    /// The Link_ texts, like PrivacyPolicy_Link and TermsOfUse_Link further down, come from the
    /// language file like any other entry, so each language file supplies its own value.
    /// </summary>
    public string Link_Facebook
    {
        get
        {
            return (string)Language.listId["id20929"];
        }
    }

    public string Link_Forum
    {
        get
        {
            return (string)Language.listId["id20930"];
        }
    }

    public string Link_InContact
    {
        get
        {
            return (string)Language.listId["id20931"];
        }
    }

    public string Link_Instagram
    {
        get
        {
            return (string)Language.listId["id20932"];
        }
    }

    public string Link_Twitter
    {
        get
        {
            return (string)Language.listId["id20933"];
        }
    }

    /// <summary>
    /// MessageDeleted and MessagesDeleted are separate keys, id20934 and id20935. Choosing between
    /// them is left to the caller.
    /// </summary>
    public string MessageDeleted
    {
        get
        {
            return (string)Language.listId["id20934"];
        }
    }

    public string MessagesDeleted
    {
        get
        {
            return (string)Language.listId["id20935"];
        }
    }

    public string NecessaryPointAmountPurchasedItem
    {
        get
        {
            return (string)Language.listId["id20936"];
        }
    }

    public string NoAvailableForces
    {
        get
        {
            return (string)Language.listId["id20937"];
        }
    }

    public string NotEnoughEnergyForAttackInvaders
    {
        get
        {
            return (string)Language.listId["id20938"];
        }
    }

    public string NotEnoughPointsOfValorForMakingOrder
    {
        get
        {
            return (string)Language.listId["id20939"];
        }
    }

    public string NotEnoughResourcesUpgradeKnowledgeReplenishStronghold
    {
        get
        {
            return (string)Language.listId["id20940"];
        }
    }

    /// <summary>
    /// Notifications follows the same build-once pattern with its own field, so building it does
    /// not touch the other two arrays.
    /// </summary>
    public JSONArray Notifications
    {
        get
        {
            // A non-null field means the build has already happened. The check does not look at
            // how many entries the array holds.
            if (this._Notifications != null)
            {
                return this._Notifications;
            }
            // Because the field is set before AddRange runs, an exception from AddRange leaves a
            // partly filled array stored, and later reads return it without trying again.
            this._Notifications = new JSONArray();
            // The keys run from id20941 to id21035. This block sits directly after id20940, read
            // by the string property just above, and before id21036, read by the next one.
            Language.AddRange(this._Notifications, "id20941,id20942,id20943,id20944,id20945,id20946,id20947,id20948,id20949,id20950,id20951,id20952,id20953,id20954,id20955,id20956,id20957,id20958,id20959,id20960,id20961,id20962,id20963,id20964,id20965,id20966,id20967,id20968,id20969,id20970,id20971,id20972,id20973,id20974,id20975,id20976,id20977,id20978,id20979,id20980,id20981,id20982,id20983,id20984,id20985,id20986,id20987,id20988,id20989,id20990,id20991,id20992,id20993,id20994,id20995,id20996,id20997,id20998,id20999,id21000,id21001,id21002,id21003,id21004,id21005,id21006,id21007,id21008,id21009,id21010,id21011,id21012,id21013,id21014,id21015,id21016,id21017,id21018,id21019,id21020,id21021,id21022,id21023,id21024,id21025,id21026,id21027,id21028,id21029,id21030,id21031,id21032,id21033,id21034,id21035");
            return this._Notifications;
        }
    }

    public string NumberOfAvailableBookmarksIncreasedBy10NowYouCanSaveUpToNBookmarks
    {
        get
        {
            // The getter returns the stored text as it is. Nothing in this class formats it or
            // fills anything into it.
            return (string)Language.listId["id21036"];
        }
    }

    public string NumberOfAvailableSlotsInInventorySuccessfullyExtendedForAnotherNowYouCanUseSlots
    {
        get
        {
            return (string)Language.listId["id21037"];
        }
    }

    public string OnlyJarlsConsistingClansCanAttackPlacesOfPower
    {
        get
        {
            return (string)Language.listId["id21038"];
        }
    }

    public string OnslaughtCancelledKBattleFinished
    {
        get
        {
            return (string)Language.listId["id21039"];
        }
    }

    public string PlayerNotInClanButUseClanItem
    {
        get
        {
            return (string)Language.listId["id21040"];
        }
    }

    public string PrivacyPolicy_Link
    {
        get
        {
            return (string)Language.listId["id21041"];
        }
    }

    public string ProcessCompleted
    {
        get
        {
            return (string)Language.listId["id21042"];
        }
    }

    public string RegistrationWithFacebookConnectWillBringYouExtra1000GoldAndAllowsToUseYourNameAndIconFromSocialNetwork
    {
        get
        {
            return (string)Language.listId["id21043"];
        }
    }

    public string RemovingBuilding
    {
        get
        {
            return (string)Language.listId["id21044"];
        }
    }

    public string SendUnitsInGoldMineWhenLessCapasity
    {
        get
        {
            return (string)Language.listId["id21045"];
        }
    }

    public string SuchHeroNameIsUnacceptable
    {
        get
        {
            return (string)Language.listId["id21046"];
        }
    }

    public string TermsOfUse_Link
    {
        get
        {
            return (string)Language.listId["id21047"];
        }
    }

    public string ThisSlotOnlyAvailableForTypeEquipment
    {
        get
        {
            return (string)Language.listId["id21048"];
        }
    }

    public string TillEndOfCollectingResourcesLeft
    {
        get
        {
            return (string)Language.listId["id21049"];
        }
    }

    public string TimeOfOperationOfPeaceTreaty
    {
        get
        {
            return (string)Language.listId["id21050"];
        }
    }

    /// <summary>
    /// The two clan-leader messages read id21051 and id21052, so the language file keeps the two
    /// wordings apart.
    /// </summary>
    public string ToApplyThisItemHasRightOnlyClanLeader
    {
        get
        {
            return (string)Language.listId["id21051"];
        }
    }

    public string ToApplyThisItemYouHaveToBeInClanAndBeItsLeader
    {
        get
        {
            return (string)Language.listId["id21052"];
        }
    }

    public string ToConductEspionageYouHaveToChooseAtLeastOneSpy
    {
        get
        {
            return (string)Language.listId["id21053"];
        }
    }

    public string ToPerformThisActionYouHaveToBuildForge
    {
        get
        {
            return (string)Language.listId["id21054"];
        }
    }

    public string ToPerformThisActionYouHaveToConstructBuildingN
    {
        get
        {
            return (string)Language.listId["id21055"];
        }
    }

    public string TroopLedByHeroGetsAdditionalBonusesToCharacteristicsYouWantToSendHeroOnThisMarch
    {
        get
        {
            return (string)Language.listId["id21056"];
        }
    }

    public string UpdatingEliteJobsNotWorkVipStatusInactive
    {
        get
        {
            return (string)Language.listId["id21057"];
        }
    }

    public string UpgradingNToLevelN
    {
        get
        {
            return (string)Language.listId["id21058"];
        }
    }

    /// <summary>
    /// Warnings is built only when first read, so an instance that never reads it never calls
    /// AddRange for it.
    /// </summary>
    public JSONArray Warnings
    {
        get
        {
            if (this._Warnings != null)
            {
                return this._Warnings;
            }
            // As with the other arrays, the field is assigned before it is filled, so the object
            // is already stored while AddRange runs.
            this._Warnings = new JSONArray();
            // The list ends at id21220 and the next string property reads id21221, so the key
            // sequence has no gap at this block's edges.
            Language.AddRange(this._Warnings, "id21059,id21060,id21061,id21062,id21063,id21064,id21065,id21066,id21067,id21068,id21069,id21070,id21071,id21072,id21073,id21074,id21075,id21076,id21077,id21078,id21079,id21080,id21081,id21082,id21083,id21084,id21085,id21086,id21087,id21088,id21089,id21090,id21091,id21092,id21093,id21094,id21095,id21096,id21097,id21098,id21099,id21100,id21101,id21102,id21103,id21104,id21105,id21106,id21107,id21108,id21109,id21110,id21111,id21112,id21113,id21114,id21115,id21116,id21117,id21118,id21119,id21120,id21121,id21122,id21123,id21124,id21125,id21126,id21127,id21128,id21129,id21130,id21131,id21132,id21133,id21134,id21135,id21136,id21137,id21138,id21139,id21140,id21141,id21142,id21143,id21144,id21145,id21146,id21147,id21148,id21149,id21150,id21151,id21152,id21153,id21154,id21155,id21156,id21157,id21158,id21159,id21160,id21161,id21162,id21163,id21164,id21165,id21166,id21167,id21168,id21169,id21170,id21171,id21172,id21173,id21174,id21175,id21176,id21177,id21178,id21179,id21180,id21181,id21182,id21183,id21184,id21185,id21186,id21187,id21188,id21189,id21190,id21191,id21192,id21193,id21194,id21195,id21196,id21197,id21198,id21199,id21200,id21201,id21202,id21203,id21204,id21205,id21206,id21207,id21208,id21209,id21210,id21211,id21212,id21213,id21214,id21215,id21216,id21217,id21218,id21219,id21220");
            return this._Warnings;
        }
    }

    public string YouAlreadyHaveSimilarProcessStronghold
    {
        get
        {
            return (string)Language.listId["id21221"];
        }
    }

    public string YouAlreadyUnlockedMaximumSlots
    {
        get
        {
            return (string)Language.listId["id21222"];
        }
    }

    /// <summary>
    /// This property reads id21223, not the id20807 read by the property of the same name in
    /// XMailMoreDetailed_Dialogs. The two can hold different wording, and editing one entry leaves
    /// the other unchanged.
    /// </summary>
    public string YouAreAlreadyInThisClan
    {
        get
        {
            return (string)Language.listId["id21223"];
        }
    }

    public string YouCanCancelOrRelocateClanCity
    {
        get
        {
            return (string)Language.listId["id21224"];
        }
    }

    public string YouCanPurchaseHeroEnergy
    {
        get
        {
            return (string)Language.listId["id21225"];
        }
    }

    public string YouCanSendNoMoreThanWarriors
    {
        get
        {
            return (string)Language.listId["id21226"];
        }
    }

    public string YouCannotRelocateTown
    {
        get
        {
            return (string)Language.listId["id21227"];
        }
    }

    public string YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave
    {
        get
        {
            return (string)Language.listId["id21228"];
        }
    }

    public string YouCantBuildClanCityNoConditions
    {
        get
        {
            return (string)Language.listId["id21229"];
        }
    }

    public string YouEnteredInvalidSymbol
    {
        get
        {
            return (string)Language.listId["id21230"];
        }
    }

    public string YouHaveToChooseAtLeast1Warrior
    {
        get
        {
            return (string)Language.listId["id21231"];
        }
    }

    /// <summary>
    /// This only returns the message. No length rule is checked in this class.
    /// </summary>
    public string YouHaveToEnterAtLeast3Symbols
    {
        get
        {
            return (string)Language.listId["id21232"];
        }
    }

    public string YouHaveToEnterNewNameOfPlayer
    {
        get
        {
            return (string)Language.listId["id21233"];
        }
    }

    public string YouHaveToIncludeInTroopAtLeastOneWarrior
    {
        get
        {
            return (string)Language.listId["id21234"];
        }
    }

    public string YouHaventItemsSuitableForSlotNWouldYouLikeToGoToItemCreationInForge
    {
        get
        {
            return (string)Language.listId["id21235"];
        }
    }

    /// <summary>
    /// The three "no changes" messages read id21236, id21237 and id21238, one entry each.
    /// </summary>
    public string YouHaventMadeAnyChanges
    {
        get
        {
            return (string)Language.listId["id21236"];
        }
    }

    public string YouHaventMadeAnyChangesToHeroIcon
    {
        get
        {
            return (string)Language.listId["id21237"];
        }
    }

    public string YouHaventMadeAnyChangesToHeroName
    {
        get
        {
            return (string)Language.listId["id21238"];
        }
    }

    public string YouMustAddHeroEnergy
    {
        get
        {
            return (string)Language.listId["id21239"];
        }
    }

    public string YouMustBeInClanToAssaultThroneJotunheim
    {
        get
        {
            return (string)Language.listId["id21240"];
        }
    }

    public string YouSureRemoveTroopFromOnslaught
    {
        get
        {
            return (string)Language.listId["id21241"];
        }
    }

    public string YouSureWantCancelUpTroopsResourcesNotReturned
    {
        get
        {
            return (string)Language.listId["id21242"];
        }
    }

    public string YouSureWantUpTypeTroops
    {
        get
        {
            return (string)Language.listId["id21243"];
        }
    }

    public string YouSureYouWantToCancelCreationOfItem
    {
        get
        {
            return (string)Language.listId["id21244"];
        }
    }

    /// <summary>
    /// Each cancel confirmation, for item creation, training and researches, has its own key, from
    /// id21244 to id21246.
    /// </summary>
    public string YouSureYouWantToCancelTrainingOfWarriors
    {
        get
        {
            return (string)Language.listId["id21245"];
        }
    }

    public string YouSureYouWantToCancelUpgradingResearches
    {
        get
        {
            return (string)Language.listId["id21246"];
        }
    }

    public string YouSureYouWantToDismantleItemYouWillBeRefundedPartiallyOfMaterialsTakenForItemCreation
    {
        get
        {
            return (string)Language.listId["id21247"];
        }
    }

    public string YouSureYouWantToDismissTroopOfWarriors
    {
        get
        {
            return (string)Language.listId["id21248"];
        }
    }

    public string YouSureYouWantToExcludeThisJarlFromOnslaughtParticipantsList
    {
        get
        {
            return (string)Language.listId["id21249"];
        }
    }

    public string YouSureYouWantToExpelPlayerNFromClan
    {
        get
        {
            return (string)Language.listId["id21250"];
        }
    }

    public string YouSureYouWantToGoToTheseCoordinates
    {
        get
        {
            return (string)Language.listId["id21251"];
        }
    }

    public string YouSureYouWantToLeaveOnslaught
    {
        get
        {
            return (string)Language.listId["id21252"];
        }
    }

    public string YouSureYouWantToRefuseFromReinforcementsOfJarlNAndSendHisForcesBack
    {
        get
        {
            return (string)Language.listId["id21253"];
        }
    }

    public string YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating
    {
        get
        {
            return (string)Language.listId["id21254"];
        }
    }

    /// <summary>
    /// YourForcesOnTheirWay takes id21255, the last key in this class. A new Message text needs a
    /// key that no string property and no array block already uses, or both would read the same
    /// entry.
    /// </summary>
    public string YourForcesOnTheirWay
    {
        get
        {
            return (string)Language.listId["id21255"];
        }
    }

    /// <summary>
    /// Null until BanConditions_Description is first read, then holds the filled array for the life
    /// of this instance. Nothing in the class resets it.
    /// </summary>
    private JSONArray _BanConditions_Description;

    /// <summary>
    /// Notifications follows the same rule. A second XMessage instance keeps its own field and
    /// builds its own array on first read.
    /// </summary>
    private JSONArray _Notifications;

    /// <summary>
    /// Backs Warnings under the same rule. Like the other two fields, it is private, so only its
    /// getter fills it.
    /// </summary>
    private JSONArray _Warnings;
}
