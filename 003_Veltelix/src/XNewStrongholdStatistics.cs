/*
 * Exposes the display strings for stronghold statistics as read-only properties, each of which
 * reads a fixed key from the static Language.listId table when it is read. The only state is one
 * lazily built JSONArray of resource-statistic entries. Language.AddRange fills that array from a
 * comma-separated key list the first time it is read, and later reads reuse it. The string
 * properties look up the table on every read, so they always reflect its current contents, while
 * the array is filled once and never refilled. Each key must be present in Language.listId before
 * its property is read; what happens for a missing key depends on that table, not on this class.
 */
using SimpleJson;

/// <summary>
/// An instance holds no per-instance data besides the cached array. Separate instances therefore
/// return the same strings, but each builds its own ResourcesStatList on first read.
/// </summary>
public class XNewStrongholdStatistics
{
	/// <summary>
	/// Null until ResourcesStatList is first read; after that it holds the array that getter
	/// returns on every later read. Nothing else in the class assigns it.
	/// </summary>
	private JSONArray _ResourcesStatList;

	/// <summary>
	/// Every string property here is expression-bodied, so the dictionary lookup runs again on each
	/// read rather than once. A caller that reads the same property inside a loop repeats the
	/// lookup each time.
	/// </summary>
	public string AdditionalSlots => Language.listId["id12566"];

	public string ArmyHistory => Language.listId["id13747"];

	public string BaseNumberOfClanMembers => Language.listId["id14261"];

	public string Bonus => Language.listId["id12521"];

	public string buildParams => Language.listId["id12575"];

	public string Capacity => Language.listId["id12511"];

	public string CapacityConvoysToClanCity => Language.listId["id17866"];

	public string CapacityFarm => Language.listId["id14066"];

	public string CapacityLumberMill => Language.listId["id14065"];

	public string CapacityManor => Language.listId["id14068"];

	public string CapacityMine => Language.listId["id14064"];

	public string CapacityParams => Language.listId["id13748"];

	public string CapacityStone => Language.listId["id14067"];

	public string CavalryDefense => Language.listId["id12537"];

	public string CavalryDismissed => Language.listId["id12558"];

	public string CavalryHealth => Language.listId["id12546"];

	public string CavalryOffense => Language.listId["id12528"];

	public string citySkin => Language.listId["id12597"];

	public string ConstructionCost => Language.listId["id12499"];

	public string ConstructionSpeed => Language.listId["id12495"];

	public string ConstructTheInfirmaryToResurrectWarriors => Language.listId["id14196"];

	public string ConstructTheInnToUseReinforcements => Language.listId["id14062"];

	public string ConstructTheMilitaryCampForAssault => Language.listId["id14063"];

	public string Convoys => Language.listId["id12491"];

	public string CriticalHit => Language.listId["id12598"];

	public string DecreasedFoodConsumption => Language.listId["id12562"];

	public string DefaultNumberAttacks => Language.listId["id13671"];

	public string DefaultNumberSlots => Language.listId["id12565"];

	/// <summary>
	/// The per-type tier 1 to 5 defense keys run consecutively from id18242 to id18271 in the order
	/// Melee, Cavalry, Ranger, Killer, Siege, Scout. The tier 6 keys come from a separate range,
	/// id14559 to id14564, in the order Melee, Ranger, Cavalry, Killer, Siege, Scout. A key can
	/// therefore not be computed from type and tier, and each property has to be edited on its own.
	/// </summary>
	public string Defense_Cavalry_Tier1 => Language.listId["id18247"];

	public string Defense_Cavalry_Tier2 => Language.listId["id18248"];

	public string Defense_Cavalry_Tier3 => Language.listId["id18249"];

	public string Defense_Cavalry_Tier4 => Language.listId["id18250"];

	public string Defense_Cavalry_Tier5 => Language.listId["id18251"];

	/// <summary>
	/// The tier 6 key sits in the id14548 to id14577 block with the other Tier6 health, offense,
	/// march and training keys, not next to tiers 1 to 5 of the same troop type.
	/// </summary>
	public string Defense_Cavalry_Tier6 => Language.listId["id14561"];

	public string Defense_Killer_Tier1 => Language.listId["id18257"];

	public string Defense_Killer_Tier2 => Language.listId["id18258"];

	public string Defense_Killer_Tier3 => Language.listId["id18259"];

	public string Defense_Killer_Tier4 => Language.listId["id18260"];

	public string Defense_Killer_Tier5 => Language.listId["id18261"];

	public string Defense_Killer_Tier6 => Language.listId["id14562"];

	public string Defense_Melee_Tier1 => Language.listId["id18242"];

	public string Defense_Melee_Tier2 => Language.listId["id18243"];

	public string Defense_Melee_Tier3 => Language.listId["id18244"];

	public string Defense_Melee_Tier4 => Language.listId["id18245"];

	public string Defense_Melee_Tier5 => Language.listId["id18246"];

	public string Defense_Melee_Tier6 => Language.listId["id14559"];

	public string Defense_Ranger_Tier1 => Language.listId["id18252"];

	public string Defense_Ranger_Tier2 => Language.listId["id18253"];

	public string Defense_Ranger_Tier3 => Language.listId["id18254"];

	public string Defense_Ranger_Tier4 => Language.listId["id18255"];

	public string Defense_Ranger_Tier5 => Language.listId["id18256"];

	public string Defense_Ranger_Tier6 => Language.listId["id14560"];

	public string Defense_Scout_Tier1 => Language.listId["id18267"];

	public string Defense_Scout_Tier2 => Language.listId["id18268"];

	public string Defense_Scout_Tier3 => Language.listId["id18269"];

	public string Defense_Scout_Tier4 => Language.listId["id18270"];

	public string Defense_Scout_Tier5 => Language.listId["id18271"];

	public string Defense_Scout_Tier6 => Language.listId["id14564"];

	public string Defense_Siege_Tier1 => Language.listId["id18262"];

	public string Defense_Siege_Tier2 => Language.listId["id18263"];

	public string Defense_Siege_Tier3 => Language.listId["id18264"];

	public string Defense_Siege_Tier4 => Language.listId["id18265"];

	public string Defense_Siege_Tier5 => Language.listId["id18266"];

	public string Defense_Siege_Tier6 => Language.listId["id14563"];

	public string EnemyEspionages => Language.listId["id12551"];

	public string EnemyTroopDefense => Language.listId["id12517"];

	public string EnemyTroopHealth => Language.listId["id12519"];

	public string EnemyTroopOffense => Language.listId["id12518"];

	public string EnemyTroopsDestroyed => Language.listId["id12601"];

	public string EquipmentCraftingSpeed => Language.listId["id12497"];

	public string EspionagesConducted => Language.listId["id12550"];

	public string EspionagesNotPrevented => Language.listId["id12554"];

	public string EspionagesPrevented => Language.listId["id12553"];

	public string GemFusingSpeed => Language.listId["id12498"];

	public string generalInfo => Language.listId["id12490"];

	public string GoldYieldingSpeed => Language.listId["id12513"];

	/// <summary>
	/// Health and Offense (id12523, id15440) are separate keys from TroopHealth and TroopOffense
	/// (id12541, id12522), so swapping one property for the other changes the shown text.
	/// </summary>
	public string Health => Language.listId["id12523"];

	/// <summary>
	/// Only tier 6 has per-type health properties. Tiers 1 to 5 use the type-independent
	/// WarriorsHealth_Tier1 to _Tier5, whose keys id14543 to id14547 come directly before these
	/// (id14548 to id14553).
	/// </summary>
	public string Health_Cavalry_Tier6 => Language.listId["id14550"];

	public string Health_Killer_Tier6 => Language.listId["id14551"];

	public string Health_Melee_Tier6 => Language.listId["id14548"];

	public string Health_Ranger_Tier6 => Language.listId["id14549"];

	public string Health_Scout_Tier6 => Language.listId["id14553"];

	public string Health_Siege_Tier6 => Language.listId["id14552"];

	public string HerosEnergyDepletion => Language.listId["id12568"];

	public string HerosEnergyReserve => Language.listId["id12570"];

	public string HerosEnergyRestoration => Language.listId["id12571"];

	public string HerosOffense => Language.listId["id12573"];

	public string HerosSkin => Language.listId["id17247"];

	public string HerosSpeed => Language.listId["id12572"];

	public string HeroXP => Language.listId["id14189"];

	public string History => Language.listId["id12506"];

	public string IncreasedFoodProduction => Language.listId["id12563"];

	public string InfirmariesCapacity => Language.listId["id12602"];

	public string KillerDefense => Language.listId["id12538"];

	public string KillerHealth => Language.listId["id12547"];

	public string KillerOffense => Language.listId["id12529"];

	public string KillersDismissed => Language.listId["id12559"];

	public string KnowledgeLearningCost => Language.listId["id12500"];

	public string KnowledgeLearningSpeed => Language.listId["id12496"];

	public string MainEnergyReserve => Language.listId["id12567"];

	public string MarchSpeed => Language.listId["id12510"];

	public string MeleeDefense => Language.listId["id12535"];

	public string MeleeDismissed => Language.listId["id12556"];

	public string MeleeHealth => Language.listId["id12544"];

	public string MeleeOffense => Language.listId["id12526"];

	public string NumberAttacksInSeries => Language.listId["id12569"];

	public string NumberOfClanMembers => Language.listId["id14260"];

	public string NumberWarriorsInOnslaught => Language.listId["id12507"];

	public string ObtainedParameter => Language.listId["id13772"];

	public string Offense => Language.listId["id15440"];

	/// <summary>
	/// The per-type offense keys for tiers 1 to 5 use the same type order as the defense ones and
	/// run from id17569 to id17598. Tier 6 again uses a separate range, id14570 to id14575, and
	/// there Ranger comes before Cavalry.
	/// </summary>
	public string Offense_Cavalry_Tier1 => Language.listId["id17574"];

	public string Offense_Cavalry_Tier2 => Language.listId["id17575"];

	public string Offense_Cavalry_Tier3 => Language.listId["id17576"];

	public string Offense_Cavalry_Tier4 => Language.listId["id17577"];

	public string Offense_Cavalry_Tier5 => Language.listId["id17578"];

	public string Offense_Cavalry_Tier6 => Language.listId["id14572"];

	public string Offense_Killer_Tier1 => Language.listId["id17584"];

	public string Offense_Killer_Tier2 => Language.listId["id17585"];

	public string Offense_Killer_Tier3 => Language.listId["id17586"];

	public string Offense_Killer_Tier4 => Language.listId["id17587"];

	public string Offense_Killer_Tier5 => Language.listId["id17588"];

	public string Offense_Killer_Tier6 => Language.listId["id14573"];

	public string Offense_Melee_Tier1 => Language.listId["id17569"];

	public string Offense_Melee_Tier2 => Language.listId["id17570"];

	public string Offense_Melee_Tier3 => Language.listId["id17571"];

	public string Offense_Melee_Tier4 => Language.listId["id17572"];

	public string Offense_Melee_Tier5 => Language.listId["id17573"];

	public string Offense_Melee_Tier6 => Language.listId["id14570"];

	public string Offense_Ranger_Tier1 => Language.listId["id17579"];

	public string Offense_Ranger_Tier2 => Language.listId["id17580"];

	public string Offense_Ranger_Tier3 => Language.listId["id17581"];

	public string Offense_Ranger_Tier4 => Language.listId["id17582"];

	public string Offense_Ranger_Tier5 => Language.listId["id17583"];

	public string Offense_Ranger_Tier6 => Language.listId["id14571"];

	public string Offense_Scout_Tier1 => Language.listId["id17594"];

	public string Offense_Scout_Tier2 => Language.listId["id17595"];

	public string Offense_Scout_Tier3 => Language.listId["id17596"];

	public string Offense_Scout_Tier4 => Language.listId["id17597"];

	public string Offense_Scout_Tier5 => Language.listId["id17598"];

	public string Offense_Scout_Tier6 => Language.listId["id14575"];

	public string Offense_Siege_Tier1 => Language.listId["id17589"];

	public string Offense_Siege_Tier2 => Language.listId["id17590"];

	public string Offense_Siege_Tier3 => Language.listId["id17591"];

	public string Offense_Siege_Tier4 => Language.listId["id17592"];

	public string Offense_Siege_Tier5 => Language.listId["id17593"];

	public string Offense_Siege_Tier6 => Language.listId["id14574"];

	/// <summary>
	/// These OffenseAgainstEnemy/OffenseWhenAttacking keys share the id14069 to id14079 block with
	/// the Capturing and Guarding PlacePower variants further down, not with the general
	/// TroopOffense keys.
	/// </summary>
	public string OffenseAgainstEnemyCavalry => Language.listId["id14079"];

	public string OffenseAgainstEnemyKillers => Language.listId["id14074"];

	public string OffenseAgainstEnemySiege => Language.listId["id14073"];

	public string OffenseWhenAttackingEnemyMelee => Language.listId["id14071"];

	public string OffenseWhenAttackingEnemyRanged => Language.listId["id14072"];

	public string PillagedFromMyTown => Language.listId["id12494"];

	public string PlunderedFromEnemyTowns => Language.listId["id13771"];

	public string Prophet => Language.listId["id12501"];

	public string RangedDefense => Language.listId["id12536"];

	public string RangedDismissed => Language.listId["id12557"];

	public string RangedOffense => Language.listId["id12527"];

	public string RangeHealth => Language.listId["id12545"];

	public string RatioEspionages => Language.listId["id12555"];

	public string ReceivedFromClansmen => Language.listId["id12492"];

	public string ReceivedFromOtherSources => Language.listId["id14441"];

	public string ReducedEnemyTroopDefense => Language.listId["id13761"];

	public string ReducedEnemyTroopHealth => Language.listId["id13763"];

	public string ReducedEnemyTroopOffense => Language.listId["id13762"];

	public string ReducedInvaderDefense => Language.listId["id12574"];

	public string Reinforcements => Language.listId["id13746"];

	public string Resources => Language.listId["id12673"];

	/// <summary>
	/// Builds the list on first read and caches it in _ResourcesStatList; every later read returns
	/// that same instance. Anything a caller adds to or removes from the returned array is
	/// therefore seen by all later readers of this object.
	/// </summary>
	public JSONArray ResourcesStatList
	{
		get
		{
			// The null check is the only guard. An array that ended up empty is still non-null and
			// is returned as is, without another fill.
			if (_ResourcesStatList != null)
			{
				return _ResourcesStatList;
			}
			// The field is assigned before AddRange runs. If AddRange throws, the array stays
			// cached in whatever state it was left, and the next read returns it without trying to
			// fill it again.
			_ResourcesStatList = new JSONArray();
			// Eleven keys are passed as one comma-separated string: the ten consecutive ids
			// id12576 to id12585, then id14481 from outside that run. A new resource entry means
			// editing this string rather than adding a property.
			Language.AddRange(_ResourcesStatList, "id12576,id12577,id12578,id12579,id12580,id12581,id12582,id12583,id12584,id12585,id14481");
			return _ResourcesStatList;
		}
	}

	public string ResourcesYield => Language.listId["id12512"];

	public string ResourcesYielded => Language.listId["id13770"];

	public string ResurrectionCost => Language.listId["id12515"];

	public string rewardForQuest => Language.listId["id12485"];

	public string rewardForTask => Language.listId["id12484"];

	public string RuneFusingSpeed => Language.listId["id15434"];

	public string ScoutDefense => Language.listId["id12540"];

	public string ScoutHealth => Language.listId["id12549"];

	public string ScoutOffense => Language.listId["id12531"];

	public string ScoutsDismissed => Language.listId["id12561"];

	public string ScoutSpeed => Language.listId["id12586"];

	public string SecondCraftsman => Language.listId["id12502"];

	public string SentToClansmen => Language.listId["id12493"];

	public string SiegeDefense => Language.listId["id12539"];

	public string SiegeDismissed => Language.listId["id12560"];

	public string SiegeHealth => Language.listId["id12548"];

	public string SiegeOffense => Language.listId["id12530"];

	public string spentOnConstruction => Language.listId["id12486"];

	public string spentOnKnowledge => Language.listId["id12489"];

	public string SpentOnOther => Language.listId["id14523"];

	/// <summary>
	/// SpentOnOther and SpentOnOtherParam use unrelated keys (id14523, id14542), so picking the
	/// wrong one of the pair gives a different string rather than a variant of the same text.
	/// </summary>
	public string SpentOnOtherParam => Language.listId["id14542"];

	public string SpentOnResurrect => Language.listId["id14442"];

	public string spentOnTraining => Language.listId["id12487"];

	public string spentOnTroopUpkeep => Language.listId["id12488"];

	public string Stronghold => Language.listId["id13561"];

	public string TaxPOPMasters => Language.listId["id14443"];

	public string TitleOfKingdom => Language.listId["id16634"];

	public string ToImproveConductStudiesAndUnlockHeroSkills => Language.listId["id14058"];

	public string ToSendCartsBuildPort => Language.listId["id14209"];

	public string TotalEnemyEspionages => Language.listId["id12552"];

	public string TotalNumberConvoys => Language.listId["id12503"];

	public string TotalNumberWarriors => Language.listId["id12504"];

	public string TotalSlotsInInventory => Language.listId["id12564"];

	public string TrainingCost => Language.listId["id12509"];

	public string TrainingCostForGold => Language.listId["id12516"];

	public string TrainingSpeed => Language.listId["id12508"];

	public string TroopDefense => Language.listId["id12532"];

	/// <summary>
	/// The Capturing and Guarding PlacePower variants for offense, defense and health all use keys
	/// from id14069 to id14078, apart from the plain TroopDefense, TroopDefenseDuringAttack and
	/// TroopDefenseDuringDefense keys around id12532.
	/// </summary>
	public string TroopDefenseCapturingPlacePower => Language.listId["id14076"];

	public string TroopDefenseDuringAttack => Language.listId["id12534"];

	public string TroopDefenseDuringDefense => Language.listId["id12533"];

	public string TroopDefenseGuardingPlacePower => Language.listId["id14075"];

	public string TroopDefenseOnslaught => Language.listId["id16238"];

	public string TroopHealingSpeed => Language.listId["id12514"];

	public string TroopHealth => Language.listId["id12541"];

	public string TroopHealthCapturingPlacePower => Language.listId["id14078"];

	public string TroopHealthDuringAttack => Language.listId["id12543"];

	public string TroopHealthDuringDefense => Language.listId["id12542"];

	public string TroopHealthGuardingPlacePower => Language.listId["id14077"];

	/// <summary>
	/// TroopMarchSpeed and TroopTrainingSpeed exist only for tier 6 here. The general MarchSpeed
	/// and TrainingSpeed properties use their own keys, id12510 and id12508.
	/// </summary>
	public string TroopMarchSpeed_Tier6 => Language.listId["id14577"];

	public string TroopOffense => Language.listId["id12522"];

	public string TroopOffenseCapturingPlacePower => Language.listId["id14069"];

	public string TroopOffenseDuringAttack => Language.listId["id12525"];

	public string TroopOffenseDuringDefense => Language.listId["id12524"];

	public string TroopOffenseGuardingPlacePower => Language.listId["id14070"];

	public string TroopOffenseInOnslaught => Language.listId["id12520"];

	public string Troops => Language.listId["id12505"];

	public string TroopsLost => Language.listId["id12600"];

	public string TroopTrainingSpeed_Tier6 => Language.listId["id14576"];

	public string ValleyOfAesir => Language.listId["id13253"];

	/// <summary>
	/// These are type-independent values for tiers 1 to 5, and tier 6 has no such property. Tier 6
	/// defense is instead split by troop type in the Defense_*_Tier6 properties, whose keys
	/// (id14559 onward) directly follow WarriorsDefense_Tier5 (id14558).
	/// </summary>
	public string WarriorsDefense_Tier1 => Language.listId["id14554"];

	public string WarriorsDefense_Tier2 => Language.listId["id14555"];

	public string WarriorsDefense_Tier3 => Language.listId["id14556"];

	public string WarriorsDefense_Tier4 => Language.listId["id14557"];

	public string WarriorsDefense_Tier5 => Language.listId["id14558"];

	public string WarriorsHealth_Tier1 => Language.listId["id14543"];

	public string WarriorsHealth_Tier2 => Language.listId["id14544"];

	public string WarriorsHealth_Tier3 => Language.listId["id14545"];

	public string WarriorsHealth_Tier4 => Language.listId["id14546"];

	public string WarriorsHealth_Tier5 => Language.listId["id14547"];

	/// <summary>
	/// WarriorsOffense_Tier5 (id14569) is directly followed by the per-type Offense_*_Tier6 keys
	/// starting at id14570. Unlike health, offense also has per-type properties for tiers 1 to 5 in
	/// the id17569 range.
	/// </summary>
	public string WarriorsOffense_Tier1 => Language.listId["id14565"];

	public string WarriorsOffense_Tier2 => Language.listId["id14566"];

	public string WarriorsOffense_Tier3 => Language.listId["id14567"];

	public string WarriorsOffense_Tier4 => Language.listId["id14568"];

	public string WarriorsOffense_Tier5 => Language.listId["id14569"];

	public string WarriorsTrained => Language.listId["id12599"];

	/// <summary>
	/// YieldedInResourceLocations and YieldedInResourceLocationsParameter read different keys
	/// (id13769, id13773). ObtainedParameter (id13772) and ResourcesYielded (id13770) sit in the
	/// same small run.
	/// </summary>
	public string YieldedInResourceLocations => Language.listId["id13769"];

	public string YieldedInResourceLocationsParameter => Language.listId["id13773"];

	public string YouDontHaveASingleWarrior => Language.listId["id14061"];
}
