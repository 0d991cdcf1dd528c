/*
 * Exposes strings looked up from the Language table as read-only properties. Each single string is
 * read from Language.listId by a fixed id key and cast to string on every access, with nothing
 * cached. Groups of related keys, such as building and research texts, are built lazily. On the
 * first read, a new JSONArray is created and handed to Language.AddRange with a comma-separated
 * key list, then kept in a backing field that later reads return. Results depend on what Language
 * holds at the moment a property is first read (for lists) or each time it is read (for strings).
 */
using System.Collections.Generic;
using SimpleJson;

public class XClanCity
{
	/// <summary>
	/// Backing fields for the lazily built lists. Each stays null until its property is first read,
	/// then keeps the same array for the life of this instance. Every caller therefore receives one
	/// shared JSONArray, and a change made to it by one caller is seen by the rest.
	/// </summary>
	private JSONArray _BonusesFromResearches;

	/// <summary>
	/// Filled from 11 keys, the same count as _Building_Name and _Building_ShortDescription.
	/// </summary>
	private JSONArray _Building_Description;

	private JSONArray _Building_Name;

	private JSONArray _Building_ShortDescription;

	/// <summary>
	/// Filled from 75 keys, the same count as _Research_Name and _BonusesFromResearches.
	/// </summary>
	private JSONArray _Research_Description;

	private JSONArray _Research_Name;

	/// <summary>
	/// Filled from only 3 keys, unlike the 75-key research lists.
	/// </summary>
	private JSONArray _ResearchType_Description;

	/// <summary>
	/// Expression-bodied, so the dictionary lookup and the cast run on every read rather than once.
	/// Every string property in this class follows the same pattern, each reading one fixed key.
	/// </summary>
	public string AbilityBuildingAfterbuildEnding => (string)Language.listId["id13170"];

	public string AddRes_btn => (string)Language.listId["id13172"];

	public string AfterSpecialEquipmentDismantled => (string)Language.listId["id13743"];

	public string AllPowerCity => (string)Language.listId["id12981"];

	public string AmuletsNotAvailableYet => (string)Language.listId["id13735"];

	public string AreYouSureToDestroyClanCity => (string)Language.listId["id13169"];

	public string AreYouSureYouWantCanceStudyingOfDraft => (string)Language.listId["id13619"];

	/// <summary>
	/// Built on first read from 75 keys in two runs: id13282 through id13319 (38 keys), then
	/// id13510 through id13546 (37 keys). Research_Name and Research_Description use the same 38
	/// plus 37 split, so a position that is in range for one research list is in range for this one
	/// too.
	/// </summary>
	public JSONArray BonusesFromResearches
	{
		get
		{
			// A non-null field means an earlier read already built the list, so it is returned as
			// is and AddRange is not called again.
			if (_BonusesFromResearches != null)
			{
				return _BonusesFromResearches;
			}
			// The field is assigned before AddRange runs, so the array being filled is the same
			// instance that later reads return.
			_BonusesFromResearches = new JSONArray();
			// The keys go in as one comma-separated string. In the order written, position 0 is
			// id13282, position 37 is id13319, and position 38 jumps to id13510.
			Language.AddRange(_BonusesFromResearches, "id13282,id13283,id13284,id13285,id13286,id13287,id13288,id13289,id13290,id13291,id13292,id13293,id13294,id13295,id13296,id13297,id13298,id13299,id13300,id13301,id13302,id13303,id13304,id13305,id13306,id13307,id13308,id13309,id13310,id13311,id13312,id13313,id13314,id13315,id13316,id13317,id13318,id13319,id13510,id13511,id13512,id13513,id13514,id13515,id13516,id13517,id13518,id13519,id13520,id13521,id13522,id13523,id13524,id13525,id13526,id13527,id13528,id13529,id13530,id13531,id13532,id13533,id13534,id13535,id13536,id13537,id13538,id13539,id13540,id13541,id13542,id13543,id13544,id13545,id13546");
			return _BonusesFromResearches;
		}
	}

	public string BonusesNotReceivedYet => (string)Language.listId["id13261"];

	public string BonusesOfSpecialEquipment => (string)Language.listId["id13675"];

	/// <summary>
	/// Drink, Broose, Steel, Plate and Toriars read consecutive keys id12954 to id12958. Their
	/// counterparts ending in s read id12975 to id12979 in the same order, so each second form sits
	/// 21 keys after the first; for example, Broose id12955 plus 21 gives Brooses id12976.
	/// </summary>
	public string Broose => (string)Language.listId["id12955"];

	public string Brooses => (string)Language.listId["id12976"];

	public string Build => (string)Language.listId["id12906"];

	public string BuildClanCity => (string)Language.listId["id12919"];

	/// <summary>
	/// Same lazy pattern as the other lists. It uses 11 keys: nine consecutive ones from id12935 to
	/// id12943, then id13569 and id13626.
	/// </summary>
	public JSONArray Building_Description
	{
		get
		{
			if (_Building_Description != null)
			{
				return _Building_Description;
			}
			_Building_Description = new JSONArray();
			Language.AddRange(_Building_Description, "id12935,id12936,id12937,id12938,id12939,id12940,id12941,id12942,id12943,id13569,id13626");
			return _Building_Description;
		}
	}

	/// <summary>
	/// Built on first read from 11 keys: id12926 through id12934, then id13568 and id13625.
	/// </summary>
	public JSONArray Building_Name
	{
		get
		{
			if (_Building_Name != null)
			{
				return _Building_Name;
			}
			_Building_Name = new JSONArray();
			// In list order, position 8 is id12934, position 9 is id13568 and position 10 is
			// id13625, so the last two entries come from a separate key range.
			Language.AddRange(_Building_Name, "id12926,id12927,id12928,id12929,id12930,id12931,id12932,id12933,id12934,id13568,id13625");
			return _Building_Name;
		}
	}

	/// <summary>
	/// Built on first read from 11 keys: id13009 through id13017, then id13567 and id13627. Its
	/// length matches Building_Name, so a shared index from 0 to 10 stays in range for both.
	/// </summary>
	public JSONArray Building_ShortDescription
	{
		get
		{
			if (_Building_ShortDescription != null)
			{
				return _Building_ShortDescription;
			}
			_Building_ShortDescription = new JSONArray();
			Language.AddRange(_Building_ShortDescription, "id13009,id13010,id13011,id13012,id13013,id13014,id13015,id13016,id13017,id13567,id13627");
			return _Building_ShortDescription;
		}
	}

	public string BuildingDone => (string)Language.listId["id12903"];

	public string BuildingIsUpgradedToMaximumLevel => (string)Language.listId["id13766"];

	public string BuildingNotConstructedYet => (string)Language.listId["id13266"];

	public string BuildNotComplete => (string)Language.listId["id13245"];

	public string BuildOrUpgradeAlreadyBegin => (string)Language.listId["id13164"];

	public string BuildReason_p1 => (string)Language.listId["id12944"];

	public string BuildReason_p2 => (string)Language.listId["id12945"];

	public string BuildReason_p3 => (string)Language.listId["id12946"];

	public string CancelBuildClanCity => (string)Language.listId["id13161"];

	public string CanSentScrollsJarlNotChief => (string)Language.listId["id13163"];

	public string ChangeCityName_Caption => (string)Language.listId["id12898"];

	public string ChangeCityNameItem => (string)Language.listId["id12900"];

	public string ChiefCanBuildCity => (string)Language.listId["id12905"];

	public string CityLevel => (string)Language.listId["id12950"];

	public string CityNotConstructed => (string)Language.listId["id12996"];

	public string CityOld => (string)Language.listId["id12951"];

	public string CityPower => (string)Language.listId["id12982"];

	public string ClanCitadel => (string)Language.listId["id12901"];

	public string ClanCityCanBeDestroyedOnlyChief => (string)Language.listId["id13165"];

	public string ClanCityDescription => (string)Language.listId["id12907"];

	public string ClanCityInfo => (string)Language.listId["id12925"];

	public string ClanCityProgressesWillDisplayBonuses => (string)Language.listId["id13262"];

	public string ClanPower => (string)Language.listId["id12921"];

	public string ClanProgressesTabDisplayMilitary => (string)Language.listId["id13196"];

	public string ClanStrongholdConstructionTime => (string)Language.listId["id13256"];

	public string ClanWhoseTownsLocatedOnValley => (string)Language.listId["id13195"];

	public string CoalMarket => (string)Language.listId["id13615"];

	public string ConditionAreComplete => (string)Language.listId["id13167"];

	public string ConditionForBuildClanCity => (string)Language.listId["id12920"];

	public string ConditionNotComplete => (string)Language.listId["id13166"];

	public string ConditionsCraftingSpecialEquipmentForge => (string)Language.listId["id13674"];

	public string CongratsWithCity => (string)Language.listId["id12904"];

	public string ConstructionSpeedStronghold => (string)Language.listId["id13326"];

	public string ConstructionTime => (string)Language.listId["id13278"];

	public string ContributionConvoySpeed => (string)Language.listId["id13325"];

	public string ContributionToResourceStorage => (string)Language.listId["id13263"];

	/// <summary>
	/// Reads a key from the id17284 to id17286 block, far from the id12xxx and id13xxx keys used by
	/// most properties here. DoYouWantStudyIt and DraftNotStudied read the other two keys of that
	/// block.
	/// </summary>
	public string CreateEquipmentNeedStudyRelevantDraft => (string)Language.listId["id17285"];

	public string DefaultNumber => (string)Language.listId["id13791"];

	public string DescriptionClanCity => (string)Language.listId["id13255"];

	public string DestroyCity_btn => (string)Language.listId["id12953"];

	public string DoYouWantStudyIt => (string)Language.listId["id17286"];

	public string DraftBeingStudied => (string)Language.listId["id13677"];

	public string DraftNotStudied => (string)Language.listId["id17284"];

	public string DraftsAddedThisCategoryInFuture => (string)Language.listId["id13736"];

	public string DrawingOfThingStudied => (string)Language.listId["id13611"];

	public string Drink => (string)Language.listId["id12954"];

	public string Drinks => (string)Language.listId["id12975"];

	public string EmptySlot => (string)Language.listId["id13685"];

	public string EmptySlot_Text => (string)Language.listId["id13686"];

	public string EnterNewCityName => (string)Language.listId["id12899"];

	public string ExaminedDraft => (string)Language.listId["id13609"];

	public string ExaminedDraft_Panel => (string)Language.listId["id13682"];

	public string ExileFailed => (string)Language.listId["id13581"];

	public string ExileFromValleyAesir => (string)Language.listId["id13578"];

	public string FastAndMore => (string)Language.listId["id12987"];

	public string FindInBankOffers => (string)Language.listId["id13350"];

	public string ForConstruction => (string)Language.listId["id13251"];

	public string ForKnowledgeLearning => (string)Language.listId["id13252"];

	public string FromClansmen => (string)Language.listId["id13249"];

	public string GoingProcessBuildingCity => (string)Language.listId["id12902"];

	public string HistoryContributionsNoContributions => (string)Language.listId["id13330"];

	public string HistoryContributionsNoContributions_Text => (string)Language.listId["id13331"];

	public string InFutureYouCanUpgradeThisBuilding => (string)Language.listId["id12949"];

	public string InYards => (string)Language.listId["id13250"];

	public string IsBeingStudied => (string)Language.listId["id13669"];

	public string JarlTherNoSuchPieceEquipmentInventory => (string)Language.listId["id13687"];

	public string JarlTherNoSuchPieceEquipmentInventory_Text => (string)Language.listId["id13688"];

	public string KnowledgeLearningSpeedStronghold => (string)Language.listId["id13327"];

	public string Less_label => (string)Language.listId["id12984"];

	public string MaximumResourceReceived => (string)Language.listId["id13329"];

	public string More_label => (string)Language.listId["id12985"];

	public string MoreDetailsForWarehouse => (string)Language.listId["id13796"];

	public string MustChooseChiefOrMasters => (string)Language.listId["id13001"];

	public string MyCity => (string)Language.listId["id13006"];

	public string NeededForStudyingDraft => (string)Language.listId["id13678"];

	public string NoCloseWithOtherCity => (string)Language.listId["id13004"];

	public string NoForestPlace => (string)Language.listId["id13003"];

	public string NotEnoughResourcesStudyDraft => (string)Language.listId["id13742"];

	public string NotEnoughResourcesToConstructInClanCity => (string)Language.listId["id13264"];

	public string NotEnoughScrolls => (string)Language.listId["id13347"];

	public string NotStudied => (string)Language.listId["id13670"];

	public string NumberResourcesSentStronghold => (string)Language.listId["id13323"];

	public string NumberResourcesYouWantToGet => (string)Language.listId["id13778"];

	public string OnlyChiefAndEldersRightStartDraftStudying => (string)Language.listId["id13676"];

	public string OnlyChiefAndSubchiefCanBuild => (string)Language.listId["id12948"];

	public string OnlyChiefEldersCanUpgradeKnowledge => (string)Language.listId["id13265"];

	public string OnlyClanChiefHasRightDestroyStronghold => (string)Language.listId["id13340"];

	public string PaidHistory => (string)Language.listId["id12992"];

	public string PerformSupremeThingWaxSealItems => (string)Language.listId["id13584"];

	public string PlaceForConstruct => (string)Language.listId["id13000"];

	public string PlaceOnMapCondition => (string)Language.listId["id13002"];

	public string Plate => (string)Language.listId["id12957"];

	public string Plates => (string)Language.listId["id12978"];

	public string PowerCity => (string)Language.listId["id13005"];

	public string PowerCityFromBuildings => (string)Language.listId["id13591"];

	public string PowerCityFromResearches => (string)Language.listId["id13585"];

	public string PowerGrantedRightExileUnwelcomeJarl => (string)Language.listId["id13579"];

	public string ProcessCancel => (string)Language.listId["id13737"];

	public string PurchaseClanStoreFoyaltyPoints => (string)Language.listId["id13349"];

	public string ReasonConstruct => (string)Language.listId["id12997"];

	public string Recycle => (string)Language.listId["id12988"];

	public string Recycled => (string)Language.listId["id12983"];

	public string RecycledNotStarted => (string)Language.listId["id12989"];

	public string RecycledNotStarted_Sklad => (string)Language.listId["id12994"];

	public string RecycledResources => (string)Language.listId["id12995"];

	/// <summary>
	/// Built on first read from 75 keys: id13105 through id13142 (38), then id13473 through id13509
	/// (37). Each run starts at the key right after the matching run of Research_Name ends.
	/// </summary>
	public JSONArray Research_Description
	{
		get
		{
			if (_Research_Description != null)
			{
				return _Research_Description;
			}
			_Research_Description = new JSONArray();
			Language.AddRange(_Research_Description, "id13105,id13106,id13107,id13108,id13109,id13110,id13111,id13112,id13113,id13114,id13115,id13116,id13117,id13118,id13119,id13120,id13121,id13122,id13123,id13124,id13125,id13126,id13127,id13128,id13129,id13130,id13131,id13132,id13133,id13134,id13135,id13136,id13137,id13138,id13139,id13140,id13141,id13142,id13473,id13474,id13475,id13476,id13477,id13478,id13479,id13480,id13481,id13482,id13483,id13484,id13485,id13486,id13487,id13488,id13489,id13490,id13491,id13492,id13493,id13494,id13495,id13496,id13497,id13498,id13499,id13500,id13501,id13502,id13503,id13504,id13505,id13506,id13507,id13508,id13509");
			return _Research_Description;
		}
	}

	/// <summary>
	/// Built on first read from 75 keys: id13067 through id13104, then id13436 through id13472. In
	/// the order written, position 37 is id13104 and position 38 is id13436, the first key of the
	/// second run.
	/// </summary>
	public JSONArray Research_Name
	{
		get
		{
			if (_Research_Name != null)
			{
				return _Research_Name;
			}
			_Research_Name = new JSONArray();
			Language.AddRange(_Research_Name, "id13067,id13068,id13069,id13070,id13071,id13072,id13073,id13074,id13075,id13076,id13077,id13078,id13079,id13080,id13081,id13082,id13083,id13084,id13085,id13086,id13087,id13088,id13089,id13090,id13091,id13092,id13093,id13094,id13095,id13096,id13097,id13098,id13099,id13100,id13101,id13102,id13103,id13104,id13436,id13437,id13438,id13439,id13440,id13441,id13442,id13443,id13444,id13445,id13446,id13447,id13448,id13449,id13450,id13451,id13452,id13453,id13454,id13455,id13456,id13457,id13458,id13459,id13460,id13461,id13462,id13463,id13464,id13465,id13466,id13467,id13468,id13469,id13470,id13471,id13472");
			return _Research_Name;
		}
	}

	/// <summary>
	/// Only three keys, id13246 to id13248, so the positions in list order are 0, 1 and 2.
	/// </summary>
	public JSONArray ResearchType_Description
	{
		get
		{
			if (_ResearchType_Description != null)
			{
				return _ResearchType_Description;
			}
			_ResearchType_Description = new JSONArray();
			Language.AddRange(_ResearchType_Description, "id13246,id13247,id13248");
			return _ResearchType_Description;
		}
	}

	public string ResourcesCannotSentBecauseChiefAnotherKingdom => (string)Language.listId["id13279"];

	public string ResourcesInChiefStock => (string)Language.listId["id12999"];

	public string ResourceTransformationProcessInProgress => (string)Language.listId["id13254"];

	/// <summary>
	/// Scroll and Scrolls do not follow the 21-key offset of the other singular and plural pairs:
	/// Scroll reads id12922, while Scrolls reads id12980, right after Toriarses.
	/// </summary>
	public string Scroll => (string)Language.listId["id12922"];

	public string Scrolls => (string)Language.listId["id12980"];

	public string SelectedEquipmentInlaidWithGems => (string)Language.listId["id13683"];

	public string SelectedEquipmentInlaidWithGems_Text => (string)Language.listId["id13684"];

	public string SendingImpossibleYouInAnotherKingdom => (string)Language.listId["id13332"];

	public string SlowAndLess => (string)Language.listId["id12986"];

	public string SpecialEquipment => (string)Language.listId["id13613"];

	/// <summary>
	/// Together, the Spent, Taked and StatisticsParam properties cover every key from id12959 to
	/// id12974, one key each. The keys are interleaved rather than grouped by name; for example,
	/// StatisticsParam id12966 sits between SpentOnResearches id12965 and TakedFromAlliance
	/// id12967.
	/// </summary>
	public string SpentOnConstruct => (string)Language.listId["id12964"];

	public string SpentOnConstructParam => (string)Language.listId["id12971"];

	public string SpentOnPalace => (string)Language.listId["id12963"];

	public string SpentOnRecycledParam => (string)Language.listId["id12972"];

	public string SpentOnResearches => (string)Language.listId["id12965"];

	public string SpentOnResearchesParam => (string)Language.listId["id12974"];

	public string SpentParam => (string)Language.listId["id12970"];

	public string SpentResources => (string)Language.listId["id12962"];

	public string StatisticsParam => (string)Language.listId["id12966"];

	public string Steel => (string)Language.listId["id12956"];

	public string Steels => (string)Language.listId["id12977"];

	public string StrongholdContributionRate => (string)Language.listId["id13324"];

	public string StrongholdProcessPanel => (string)Language.listId["id13342"];

	public string Studied => (string)Language.listId["id13622"];

	public string StudyBtn => (string)Language.listId["id13621"];

	public string StudyCompleted => (string)Language.listId["id13610"];

	public string StudyDraftCreateNewEquipmentNeedConstructArmsGuildClanStronghold => (string)Language.listId["id13601"];

	public string StudyingTime => (string)Language.listId["id13679"];

	public string Tab_Drafts => (string)Language.listId["id13618"];

	public string TakedFromAlliance => (string)Language.listId["id12967"];

	public string TakedFromClansmen => (string)Language.listId["id12961"];

	public string TakedOnLastWeek => (string)Language.listId["id12968"];

	public string TakedOnPalace => (string)Language.listId["id12960"];

	public string TakedOnPalaceParam => (string)Language.listId["id12973"];

	public string TakedOnThisWeek => (string)Language.listId["id12969"];

	public string TakedResorces => (string)Language.listId["id12959"];

	public string ThisEquipmentCannotCraftednotHaveAccessDraftsFromArmsGuild => (string)Language.listId["id13603"];

	public string TimeAndCostForTransformation => (string)Language.listId["id13777"];

	public string TimeConstruct => (string)Language.listId["id12998"];

	public string ToExileJarlNeed => (string)Language.listId["id13580"];

	public string Toriars => (string)Language.listId["id12958"];

	public string Toriarses => (string)Language.listId["id12979"];

	public string TownJarlLocatedBeyondRange => (string)Language.listId["id13587"];

	public string TransformationSpeed => (string)Language.listId["id13328"];

	public string UpgradeBuildingExpandThingDominion => (string)Language.listId["id13586"];

	public string UpgradeStorageCanSentMoreResources => (string)Language.listId["id13168"];

	public string UpgradeTime => (string)Language.listId["id13277"];

	public string ValleyOfAses => (string)Language.listId["id12947"];

	public string ViewBonuses => (string)Language.listId["id13339"];

	public string YouCanCreateThisItemInForge => (string)Language.listId["id13612"];

	public string YouCanDestroyCity => (string)Language.listId["id12952"];

	public string YouCanGetMoreScrollsFollowingWays => (string)Language.listId["id13348"];

	public string YouCannotExileJarlConditionsNotBeenMet => (string)Language.listId["id13582"];

	public string YouCanPurchaseNecessaryItemsStore => (string)Language.listId["id13583"];

	public string YouCanSentResources => (string)Language.listId["id12993"];

	public string YouCanSpeedingUpResourceTransformation => (string)Language.listId["id13779"];

	public string YouDsmantleSpecialEquipmentThatInlaidGems => (string)Language.listId["id13744"];

	public string YouMustBuildMarket_label => (string)Language.listId["id13173"];

	public string YouNotEnoughFullPower => (string)Language.listId["id13162"];

	public string YourPalaceMustLevelSixHigher => (string)Language.listId["id13751"];

	public string YouSureYouWantToCancelCreationOfItemYouGeteQuipment => (string)Language.listId["id13726"];
}
