/*
 * Provides localized strings as read-only properties that each look up one fixed key in
 * Language.listId on every read and cast the entry to string. Material_Types and
 * BonusesOfMaterialsForCraft work differently: on first read each builds a JSONArray through
 * Language.AddRange and caches it in a private field, then returns that same array on every later
 * read. The two caches are independent, so reading one never builds the other, and nothing here
 * clears either of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;
/// <summary>
/// Instances hold only the two array caches, so each instance builds its own arrays on first use
/// while sharing the string table with every other instance.
/// </summary>
public class XForge_Dialog
{
	/// <summary>
	/// Null until BonusesOfMaterialsForCraft is first read; after that it keeps the array that
	/// property built and returns.
	/// </summary>
	private JSONArray _BonusesOfMaterialsForCraft;
	/// <summary>
	/// Null until Material_Types is first read, then holds that array for the life of the instance.
	/// </summary>
	private JSONArray _Material_Types;
	/// <summary>
	/// This reads id1961, while the Win_Name of XFB_Connect_Dialog reads id1713, so the same
	/// property name gives different text depending on the class it is read through.
	/// </summary>
	public string Win_Name{get{return (string)Language.listId["id1961"];}}
	public string YouCanIncreaseCapacityUsingInventoryExpander{get{return (string)Language.listId["id12146"];}}
	public string MaterialMaxLevel{get{return (string)Language.listId["id2020"];}}
	public string Bonuses{get{return (string)Language.listId["id5331"];}}
	public string NOfTypeN{get{return (string)Language.listId["id5332"];}}
	public string Connected_Win_Name_CraftingItem{get{return (string)Language.listId["id5333"];}}
	public string Tab_Info{get{return (string)Language.listId["id1962"];}}
	public string CombineMaterialsToImproveTheirQuality{get{return (string)Language.listId["id1963"];}}
	public string Tab_Storage{get{return (string)Language.listId["id1965"];}}
	public string Tab_Materials{get{return (string)Language.listId["id1966"];}}
	public string Tab_Items{get{return (string)Language.listId["id1967"];}}
	public string SubTab_Materials{get{return (string)Language.listId["id1964"];}}
	public string TilesBtn{get{return (string)Language.listId["id12142"];}}
	public string ListBtn{get{return (string)Language.listId["id12143"];}}
	public string SubTab_Items{get{return (string)Language.listId["id1970"];}}
	/// <summary>
	/// Helmets, Armors, Boots and Gloves read id1980 through id1983, while SubTab_Weapon reads
	/// id4990 and the two equipment sub-tabs read id14649 and id14648, so key order gives no
	/// grouping to rely on.
	/// </summary>
	public string SubTab_Helmets{get{return (string)Language.listId["id1980"];}}
	public string SubTab_EquipmentAdvisor{get{return (string)Language.listId["id14649"];}}
	public string SubTab_Armors{get{return (string)Language.listId["id1981"];}}
	public string SubTab_Boots{get{return (string)Language.listId["id1982"];}}
	public string SubTab_Gloves{get{return (string)Language.listId["id1983"];}}
	public string SubTab_EquipmentHero{get{return (string)Language.listId["id14648"];}}
	public string SubTab_Weapon{get{return (string)Language.listId["id4990"];}}
	public string All{get{return (string)Language.listId["id1979"];}}
	public string CreatingInProgress{get{return (string)Language.listId["id1984"];}}
	public string CraftingItemInProgress{get{return (string)Language.listId["id5337"];}}
	public string BtnInForge{get{return (string)Language.listId["id8204"];}}
	public string NoMaterials{get{return (string)Language.listId["id1801"];}}
	public string NoEquipment{get{return (string)Language.listId["id1802"];}}
	public string HeroLevel{get{return (string)Language.listId["id8193"];}}
	public string PlayerHas{get{return (string)Language.listId["id1971"];}}
	public string NotAvailable{get{return (string)Language.listId["id5334"];}}
	public string Type{get{return (string)Language.listId["id2489"];}}
	public string TypeOfItem{get{return (string)Language.listId["id2492"];}}
	public string NotEnoughMaterialsBuySome{get{return (string)Language.listId["id1702"];}}
	public string SelectMaterialItAutomaticallyPlaced{get{return (string)Language.listId["id12141"];}}
	public string NotEnoughMaterials{get{return (string)Language.listId["id1696"];}}
	public string SeparatorPlayerItem{get{return (string)Language.listId["id7864"];}}
	public string SeparatorInvadersItem{get{return (string)Language.listId["id7865"];}}
	public string ResultOfCombining{get{return (string)Language.listId["id12144"];}}
	public string SlotsInUse{get{return (string)Language.listId["id13749"];}}
	public string YouCanIncreaseCapacityUsingInventoryExpanderOrDismantlingEquipment{get{return (string)Language.listId["id12148"];}}
	public string ChancesOfGettingItemOfCertainType{get{return (string)Language.listId["id2491"];}}
	public string YouCanGetMoreMaterialsFollowingWays{get{return (string)Language.listId["id1697"];}}
	public string ByCapturingResourceLocationsOnGlobalMap{get{return (string)Language.listId["id1699"];}}
	public string ByCompletingTasksAndReceivingRewards{get{return (string)Language.listId["id1698"];}}
	public string ByPurchasingChestsInItemStore{get{return (string)Language.listId["id1700"];}}
	public string ChooseAnyMaterialAndItWillAutomaticallyPlacedInSlotsForCombining{get{return (string)Language.listId["id1703"];}}
	public string ChoiceOfMaterialType{get{return (string)Language.listId["id5338"];}}
	public string UseSliderSelectAmountMaterials{get{return (string)Language.listId["id12872"];}}
	public string NeededToCraft{get{return (string)Language.listId["id12887"];}}
	public string YouCanCraftSamePieceEquipment{get{return (string)Language.listId["id17532"];}}
	public string AdditionalFreeSlotsInventory{get{return (string)Language.listId["id12811"];}}
	public string YourInventoryFull{get{return (string)Language.listId["id12147"];}}
	public string InventoryFullMessage{get{return (string)Language.listId["id12810"];}}
	public string BulkCombiningWillGiveYou{get{return (string)Language.listId["id12877"];}}
	public string CreateForGold{get{return (string)Language.listId["id5336"];}}
	public string CreateForResources{get{return (string)Language.listId["id5335"];}}
	public string Combining{get{return (string)Language.listId["id12871"];}}
	public string ImpossibleToUpgradeEpicMaterial{get{return (string)Language.listId["id1806"];}}
	public string NotEnoughMaterialsToCombine{get{return (string)Language.listId["id1978"];}}
	public string YouHaveForForge{get{return (string)Language.listId["id12145"];}}
	public string HeroOfNLevel{get{return (string)Language.listId["id2490"];}}
	public string EquippedOnTheHeroWhoIsOutOfTheTown{get{return (string)Language.listId["id11352"];}}
	public string EquippedOnTheShamanOutOfTheTown{get{return (string)Language.listId["id15407"];}}
	/// <summary>
	/// Despite its long name, this is the same single lookup as the others and reads id5339.
	/// </summary>
	public string YouCanChooseMaterialOfAnyTypeOfThoseThatYouHaveMaterialTypeMatchesColorOfBackgroundIfCertainTypeOfMaterialIsMissingWindowOfSlotWillBeBlockedOnTypeOfSelectedMaterialsWillDependQualityOfCraftingItem{get{return (string)Language.listId["id5339"];}}
	/// <summary>
	/// On first read this creates the array, stores it in _Material_Types and has Language.AddRange
	/// fill it from seven keys; later reads return the stored instance.
	/// </summary>
	public JSONArray Material_Types{get{
		// Returning the cached instance means any change a caller makes to the array is seen by
		// every later reader of this property on the same object.
		if(null!=_Material_Types)return _Material_Types;
			// The field is set before AddRange is called, so an exception thrown in AddRange
			// leaves a non-null field, and the next read returns that array without filling it
			// again.
			_Material_Types=new JSONArray();
		// The seven ids are id1998 through id2003 and then id5512; the meaning and order of the
		// elements are whatever Language.AddRange produces from this string.
		Language.AddRange(_Material_Types,"id1998,id1999,id2000,id2001,id2002,id2003,id5512");return _Material_Types;}}
	/// <summary>
	/// Follows the same lazy pattern as Material_Types but with a much longer key list, so the cost
	/// of building the array falls on the first read alone.
	/// </summary>
	public JSONArray BonusesOfMaterialsForCraft{get{
		if(null!=_BonusesOfMaterialsForCraft)return _BonusesOfMaterialsForCraft;
			_BonusesOfMaterialsForCraft=new JSONArray();
		// The key list runs from id3318 to id3330, then id7956 to id7958, id8282 to id8287, and
		// finally id11053 through id11331, and the whole string goes to AddRange in one call.
		Language.AddRange(_BonusesOfMaterialsForCraft,"id3318,id3319,id3320,id3321,id3322,id3323,id3324,id3325,id3326,id3327,id3328,id3329,id3330,id7956,id7957,id7958,id8282,id8283,id8284,id8285,id8286,id8287,id11053,id11054,id11055,id11056,id11057,id11058,id11059,id11060,id11061,id11062,id11063,id11064,id11065,id11066,id11067,id11068,id11069,id11070,id11071,id11072,id11073,id11074,id11075,id11076,id11077,id11078,id11079,id11080,id11081,id11082,id11083,id11084,id11085,id11086,id11087,id11088,id11089,id11090,id11091,id11092,id11093,id11094,id11095,id11096,id11097,id11098,id11099,id11100,id11101,id11102,id11103,id11104,id11105,id11106,id11107,id11108,id11109,id11110,id11111,id11112,id11113,id11114,id11115,id11116,id11117,id11118,id11119,id11120,id11121,id11122,id11123,id11124,id11125,id11126,id11127,id11128,id11129,id11130,id11131,id11132,id11133,id11134,id11135,id11136,id11137,id11138,id11139,id11140,id11141,id11142,id11143,id11144,id11145,id11146,id11147,id11148,id11149,id11150,id11151,id11152,id11153,id11154,id11155,id11156,id11157,id11158,id11159,id11160,id11161,id11162,id11163,id11164,id11165,id11166,id11167,id11168,id11169,id11170,id11171,id11172,id11173,id11174,id11175,id11176,id11177,id11178,id11179,id11180,id11181,id11182,id11183,id11184,id11185,id11186,id11187,id11188,id11189,id11190,id11191,id11192,id11193,id11194,id11195,id11196,id11197,id11198,id11199,id11200,id11201,id11202,id11203,id11204,id11205,id11206,id11207,id11208,id11209,id11210,id11211,id11212,id11213,id11214,id11215,id11216,id11217,id11218,id11219,id11220,id11221,id11222,id11223,id11224,id11225,id11226,id11227,id11228,id11229,id11230,id11231,id11232,id11233,id11234,id11235,id11236,id11237,id11238,id11239,id11240,id11241,id11242,id11243,id11244,id11245,id11246,id11247,id11248,id11249,id11250,id11251,id11252,id11253,id11254,id11255,id11256,id11257,id11258,id11259,id11260,id11261,id11262,id11263,id11264,id11265,id11266,id11267,id11268,id11269,id11270,id11271,id11272,id11273,id11274,id11275,id11276,id11277,id11278,id11279,id11280,id11281,id11282,id11283,id11284,id11285,id11286,id11287,id11288,id11289,id11290,id11291,id11292,id11293,id11294,id11295,id11296,id11297,id11298,id11299,id11300,id11301,id11302,id11303,id11304,id11305,id11306,id11307,id11308,id11309,id11310,id11311,id11312,id11313,id11314,id11315,id11316,id11317,id11318,id11319,id11320,id11321,id11322,id11323,id11324,id11325,id11326,id11327,id11328,id11329,id11330,id11331");return _BonusesOfMaterialsForCraft;}}
}
