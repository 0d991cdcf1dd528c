/*
 * Looks up display text for effect and bonus labels in the shared Language.listId table. Every
 * member is a read-only property whose getter indexes that table with one fixed string key and
 * casts the stored object to string. The instance holds no value of its own, so each read reflects
 * the table's contents at that moment, and any XEffects instance returns the same text as any
 * other. The table has to be filled before a getter runs, because nothing in this class loads it
 * or supplies a fallback.
 */
using System.Runtime.CompilerServices;

public class XEffects
{
	/// <summary>
	/// The constructor sets nothing up because the class has no fields; an instance only carries
	/// the getters below.
	/// </summary>
	public XEffects()
	{
	}

	/// <summary>
	/// Callers bind to the property name, while the string key selects the text. Renaming a
	/// property breaks callers when the code is built. Mistyping a key is not caught at build time;
	/// it only takes effect when the getter is read.
	/// </summary>
	public string AllTroopHealth
	{
		get
		{
			// The direct (string) cast throws InvalidCastException if the stored entry is some
			// other type, and passes a null entry through as null, so callers may receive null.
			return (string)Language.listId["id15263"];
		}
	}

	public string CavalryDefense
	{
		get
		{
			// Cavalry labels come from several unrelated keys: defense here, health, damage, and
			// the tiered Offense_ and Defense_ families each read their own entry. Editing one
			// cavalry text leaves the others unchanged.
			return (string)Language.listId["id15249"];
		}
	}

	public string CavalryHealth
	{
		get
		{
			return (string)Language.listId["id15268"];
		}
	}

	public string ConvoyCapacity
	{
		get
		{
			return (string)Language.listId["id17238"];
		}
	}

	public string ConvoySpeed
	{
		get
		{
			return (string)Language.listId["id17237"];
		}
	}

	public string CostConstruction
	{
		get
		{
			// CostConstruction and SpeedConstruction read different keys, id15215 and id15039.
			// Each label stands alone even where names share a word.
			return (string)Language.listId["id15215"];
		}
	}

	/// <summary>
	/// The six CostTraining_Warrior properties read consecutive keys in suffix order, from id15239
	/// for 1 to id15244 for 6. A level added between them cannot reuse the next number, because
	/// DamageAllTroops already reads id15245.
	/// </summary>
	public string CostTraining_Warrior1
	{
		get
		{
			return (string)Language.listId["id15239"];
		}
	}

	public string CostTraining_Warrior2
	{
		get
		{
			return (string)Language.listId["id15240"];
		}
	}

	public string CostTraining_Warrior3
	{
		get
		{
			return (string)Language.listId["id15241"];
		}
	}

	public string CostTraining_Warrior4
	{
		get
		{
			return (string)Language.listId["id15242"];
		}
	}

	public string CostTraining_Warrior5
	{
		get
		{
			return (string)Language.listId["id15243"];
		}
	}

	public string CostTraining_Warrior6
	{
		get
		{
			return (string)Language.listId["id15244"];
		}
	}

	public string DamageAllTroops
	{
		get
		{
			return (string)Language.listId["id15245"];
		}
	}

	public string DamageCavalry
	{
		get
		{
			return (string)Language.listId["id15250"];
		}
	}

	public string DamageHero
	{
		get
		{
			return (string)Language.listId["id15234"];
		}
	}

	public string DamageInfantry
	{
		get
		{
			return (string)Language.listId["id15248"];
		}
	}

	public string DamageSiegeTroops
	{
		get
		{
			return (string)Language.listId["id15252"];
		}
	}

	public string DamageSpies
	{
		get
		{
			return (string)Language.listId["id15254"];
		}
	}

	/// <summary>
	/// Attack and defense get separate keys here (id15246 and id15247), so the two labels can
	/// differ. The same split appears in TroopHealthDuringAttack and TroopHealthDuringDefense.
	/// </summary>
	public string DamageTroopsAttack
	{
		get
		{
			return (string)Language.listId["id15246"];
		}
	}

	public string DamageTroopsDefense
	{
		get
		{
			return (string)Language.listId["id15247"];
		}
	}

	/// <summary>
	/// Within each tiered family the six keys run consecutively by tier. For example,
	/// Defense_Cavalry_Tier1 reads id18218, so Tier4 reads 18218 + 3 = id18221 and Tier6 reads
	/// id18223. This offset holds only while no key in the run is moved.
	/// </summary>
	public string Defense_Cavalry_Tier1
	{
		get
		{
			return (string)Language.listId["id18218"];
		}
	}

	public string Defense_Cavalry_Tier2
	{
		get
		{
			return (string)Language.listId["id18219"];
		}
	}

	public string Defense_Cavalry_Tier3
	{
		get
		{
			return (string)Language.listId["id18220"];
		}
	}

	public string Defense_Cavalry_Tier4
	{
		get
		{
			return (string)Language.listId["id18221"];
		}
	}

	public string Defense_Cavalry_Tier5
	{
		get
		{
			return (string)Language.listId["id18222"];
		}
	}

	public string Defense_Cavalry_Tier6
	{
		get
		{
			return (string)Language.listId["id18223"];
		}
	}

	/// <summary>
	/// Killer defense tiers follow directly after the cavalry run, id18224 to id18229. The order of
	/// the key blocks differs from the alphabetical order of the properties in this file.
	/// </summary>
	public string Defense_Killer_Tier1
	{
		get
		{
			return (string)Language.listId["id18224"];
		}
	}

	public string Defense_Killer_Tier2
	{
		get
		{
			return (string)Language.listId["id18225"];
		}
	}

	public string Defense_Killer_Tier3
	{
		get
		{
			return (string)Language.listId["id18226"];
		}
	}

	public string Defense_Killer_Tier4
	{
		get
		{
			return (string)Language.listId["id18227"];
		}
	}

	public string Defense_Killer_Tier5
	{
		get
		{
			return (string)Language.listId["id18228"];
		}
	}

	public string Defense_Killer_Tier6
	{
		get
		{
			return (string)Language.listId["id18229"];
		}
	}

	/// <summary>
	/// Melee defense opens the defense key range at id18206. The defense blocks run melee, ranger,
	/// cavalry, killer, siege, then scout, six keys each, so the range covers 36 keys ending at
	/// id18241.
	/// </summary>
	public string Defense_Melee_Tier1
	{
		get
		{
			return (string)Language.listId["id18206"];
		}
	}

	public string Defense_Melee_Tier2
	{
		get
		{
			return (string)Language.listId["id18207"];
		}
	}

	public string Defense_Melee_Tier3
	{
		get
		{
			return (string)Language.listId["id18208"];
		}
	}

	public string Defense_Melee_Tier4
	{
		get
		{
			return (string)Language.listId["id18209"];
		}
	}

	public string Defense_Melee_Tier5
	{
		get
		{
			return (string)Language.listId["id18210"];
		}
	}

	public string Defense_Melee_Tier6
	{
		get
		{
			return (string)Language.listId["id18211"];
		}
	}

	public string Defense_Ranger_Tier1
	{
		get
		{
			return (string)Language.listId["id18212"];
		}
	}

	public string Defense_Ranger_Tier2
	{
		get
		{
			return (string)Language.listId["id18213"];
		}
	}

	public string Defense_Ranger_Tier3
	{
		get
		{
			return (string)Language.listId["id18214"];
		}
	}

	public string Defense_Ranger_Tier4
	{
		get
		{
			return (string)Language.listId["id18215"];
		}
	}

	public string Defense_Ranger_Tier5
	{
		get
		{
			return (string)Language.listId["id18216"];
		}
	}

	public string Defense_Ranger_Tier6
	{
		get
		{
			return (string)Language.listId["id18217"];
		}
	}

	/// <summary>
	/// Scout defense keys id18236 to id18241 close the defense range, even though scout sorts
	/// before siege in this file. Reordering properties in the file does not change which key each
	/// one reads.
	/// </summary>
	public string Defense_Scout_Tier1
	{
		get
		{
			return (string)Language.listId["id18236"];
		}
	}

	public string Defense_Scout_Tier2
	{
		get
		{
			return (string)Language.listId["id18237"];
		}
	}

	public string Defense_Scout_Tier3
	{
		get
		{
			return (string)Language.listId["id18238"];
		}
	}

	public string Defense_Scout_Tier4
	{
		get
		{
			return (string)Language.listId["id18239"];
		}
	}

	public string Defense_Scout_Tier5
	{
		get
		{
			return (string)Language.listId["id18240"];
		}
	}

	public string Defense_Scout_Tier6
	{
		get
		{
			return (string)Language.listId["id18241"];
		}
	}

	/// <summary>
	/// Siege defense reads id18230 to id18235, between the killer and scout blocks.
	/// </summary>
	public string Defense_Siege_Tier1
	{
		get
		{
			return (string)Language.listId["id18230"];
		}
	}

	public string Defense_Siege_Tier2
	{
		get
		{
			return (string)Language.listId["id18231"];
		}
	}

	public string Defense_Siege_Tier3
	{
		get
		{
			return (string)Language.listId["id18232"];
		}
	}

	public string Defense_Siege_Tier4
	{
		get
		{
			return (string)Language.listId["id18233"];
		}
	}

	public string Defense_Siege_Tier5
	{
		get
		{
			return (string)Language.listId["id18234"];
		}
	}

	public string Defense_Siege_Tier6
	{
		get
		{
			return (string)Language.listId["id18235"];
		}
	}

	/// <summary>
	/// DefenseTroopsDefense belongs to a different key run (id15257) from the tiered defense
	/// families. Editing the tiered texts does not affect it.
	/// </summary>
	public string DefenseTroopsDefense
	{
		get
		{
			return (string)Language.listId["id15257"];
		}
	}

	/// <summary>
	/// The three Enemy labels read id16137 to id16139. The offense key, id16137, is the lowest of
	/// the three even though EnemyTroopOffense sorts last here.
	/// </summary>
	public string EnemyTroopDefense
	{
		get
		{
			return (string)Language.listId["id16138"];
		}
	}

	public string EnemyTroopHealth
	{
		get
		{
			return (string)Language.listId["id16139"];
		}
	}

	public string EnemyTroopOffense
	{
		get
		{
			return (string)Language.listId["id16137"];
		}
	}

	public string EnergyHero
	{
		get
		{
			return (string)Language.listId["id15227"];
		}
	}

	/// <summary>
	/// The production labels do not form one run. FoodProduction reads id15040 and SilverProduction
	/// id15041, while Lumber, Stone and Iron read id15222 to id15224 and ProductionAllResources
	/// reads id15042. A new resource label therefore cannot take its key from a neighbour plus one.
	/// </summary>
	public string FoodProduction
	{
		get
		{
			return (string)Language.listId["id15040"];
		}
	}

	public string GoldMining
	{
		get
		{
			return (string)Language.listId["id15226"];
		}
	}

	public string HeroExperience
	{
		get
		{
			return (string)Language.listId["id15232"];
		}
	}

	public string InfantryDefence
	{
		get
		{
			return (string)Language.listId["id15258"];
		}
	}

	public string InfirmaryCapacity
	{
		get
		{
			return (string)Language.listId["id15221"];
		}
	}

	public string IronProduction
	{
		get
		{
			return (string)Language.listId["id15224"];
		}
	}

	public string KillerDamage
	{
		get
		{
			return (string)Language.listId["id15251"];
		}
	}

	public string KillerDefense
	{
		get
		{
			return (string)Language.listId["id15260"];
		}
	}

	public string KillerHealth
	{
		get
		{
			return (string)Language.listId["id15269"];
		}
	}

	/// <summary>
	/// LimitTroopsTraining (id15046) sits in the same low run as SpeedTraining (id15045), not with
	/// the troop-training cost keys near id15239.
	/// </summary>
	public string LimitTroopsTraining
	{
		get
		{
			return (string)Language.listId["id15046"];
		}
	}

	public string LumberProduction
	{
		get
		{
			return (string)Language.listId["id15222"];
		}
	}

	public string MarchSpeed
	{
		get
		{
			return (string)Language.listId["id15217"];
		}
	}

	public string MeleeHealth
	{
		get
		{
			return (string)Language.listId["id15266"];
		}
	}

	public string NumberWarriorsMarch
	{
		get
		{
			return (string)Language.listId["id15216"];
		}
	}

	public string NumberWarriorsOnslaught
	{
		get
		{
			return (string)Language.listId["id15218"];
		}
	}

	public string OffenceTroopsInOnslaught
	{
		get
		{
			return (string)Language.listId["id17926"];
		}
	}

	/// <summary>
	/// Each Offense tier key is exactly 36 below the matching Defense tier key. For example,
	/// Defense_Cavalry_Tier1 reads id18218 and 18218 - 36 = 18182, the key read here. The same gap
	/// holds for every family and tier in this file.
	/// </summary>
	public string Offense_Cavalry_Tier1
	{
		get
		{
			return (string)Language.listId["id18182"];
		}
	}

	public string Offense_Cavalry_Tier2
	{
		get
		{
			return (string)Language.listId["id18183"];
		}
	}

	public string Offense_Cavalry_Tier3
	{
		get
		{
			return (string)Language.listId["id18184"];
		}
	}

	public string Offense_Cavalry_Tier4
	{
		get
		{
			return (string)Language.listId["id18185"];
		}
	}

	public string Offense_Cavalry_Tier5
	{
		get
		{
			return (string)Language.listId["id18186"];
		}
	}

	public string Offense_Cavalry_Tier6
	{
		get
		{
			return (string)Language.listId["id18187"];
		}
	}

	public string Offense_Killer_Tier1
	{
		get
		{
			return (string)Language.listId["id18188"];
		}
	}

	public string Offense_Killer_Tier2
	{
		get
		{
			return (string)Language.listId["id18189"];
		}
	}

	public string Offense_Killer_Tier3
	{
		get
		{
			return (string)Language.listId["id18190"];
		}
	}

	public string Offense_Killer_Tier4
	{
		get
		{
			return (string)Language.listId["id18191"];
		}
	}

	public string Offense_Killer_Tier5
	{
		get
		{
			return (string)Language.listId["id18192"];
		}
	}

	public string Offense_Killer_Tier6
	{
		get
		{
			return (string)Language.listId["id18193"];
		}
	}

	/// <summary>
	/// Offense_Melee_Tier1 opens the offense range at id18170. Six families of six tiers fill 36
	/// keys up to id18205, and the first defense key, id18206, follows directly.
	/// </summary>
	public string Offense_Melee_Tier1
	{
		get
		{
			return (string)Language.listId["id18170"];
		}
	}

	public string Offense_Melee_Tier2
	{
		get
		{
			return (string)Language.listId["id18171"];
		}
	}

	public string Offense_Melee_Tier3
	{
		get
		{
			return (string)Language.listId["id18172"];
		}
	}

	public string Offense_Melee_Tier4
	{
		get
		{
			return (string)Language.listId["id18173"];
		}
	}

	public string Offense_Melee_Tier5
	{
		get
		{
			return (string)Language.listId["id18174"];
		}
	}

	public string Offense_Melee_Tier6
	{
		get
		{
			return (string)Language.listId["id18175"];
		}
	}

	public string Offense_Ranger_Tier1
	{
		get
		{
			return (string)Language.listId["id18176"];
		}
	}

	public string Offense_Ranger_Tier2
	{
		get
		{
			return (string)Language.listId["id18177"];
		}
	}

	public string Offense_Ranger_Tier3
	{
		get
		{
			return (string)Language.listId["id18178"];
		}
	}

	public string Offense_Ranger_Tier4
	{
		get
		{
			return (string)Language.listId["id18179"];
		}
	}

	public string Offense_Ranger_Tier5
	{
		get
		{
			return (string)Language.listId["id18180"];
		}
	}

	public string Offense_Ranger_Tier6
	{
		get
		{
			return (string)Language.listId["id18181"];
		}
	}

	/// <summary>
	/// Scout offense, id18200 to id18205, closes the offense range, matching the scout block's
	/// position at the end of the defense range.
	/// </summary>
	public string Offense_Scout_Tier1
	{
		get
		{
			return (string)Language.listId["id18200"];
		}
	}

	public string Offense_Scout_Tier2
	{
		get
		{
			return (string)Language.listId["id18201"];
		}
	}

	public string Offense_Scout_Tier3
	{
		get
		{
			return (string)Language.listId["id18202"];
		}
	}

	public string Offense_Scout_Tier4
	{
		get
		{
			return (string)Language.listId["id18203"];
		}
	}

	public string Offense_Scout_Tier5
	{
		get
		{
			return (string)Language.listId["id18204"];
		}
	}

	public string Offense_Scout_Tier6
	{
		get
		{
			return (string)Language.listId["id18205"];
		}
	}

	/// <summary>
	/// Siege offense reads id18194 to id18199. With 36 added, that gives the siege defense keys
	/// id18230 to id18235.
	/// </summary>
	public string Offense_Siege_Tier1
	{
		get
		{
			return (string)Language.listId["id18194"];
		}
	}

	public string Offense_Siege_Tier2
	{
		get
		{
			return (string)Language.listId["id18195"];
		}
	}

	public string Offense_Siege_Tier3
	{
		get
		{
			return (string)Language.listId["id18196"];
		}
	}

	public string Offense_Siege_Tier4
	{
		get
		{
			return (string)Language.listId["id18197"];
		}
	}

	public string Offense_Siege_Tier5
	{
		get
		{
			return (string)Language.listId["id18198"];
		}
	}

	public string Offense_Siege_Tier6
	{
		get
		{
			return (string)Language.listId["id18199"];
		}
	}

	/// <summary>
	/// The five OffenseAgainstEnemy properties do not share a run. Cavalry and killers read id16548
	/// and id16549, ranged and siege read id16140 and id16141, and melee reads id17148.
	/// </summary>
	public string OffenseAgainstEnemyCavalry
	{
		get
		{
			return (string)Language.listId["id16548"];
		}
	}

	public string OffenseAgainstEnemyKillers
	{
		get
		{
			return (string)Language.listId["id16549"];
		}
	}

	public string OffenseAgainstEnemyMelee
	{
		get
		{
			return (string)Language.listId["id17148"];
		}
	}

	public string OffenseAgainstEnemyRanged
	{
		get
		{
			return (string)Language.listId["id16140"];
		}
	}

	public string OffenseAgainstEnemySiege
	{
		get
		{
			return (string)Language.listId["id16141"];
		}
	}

	public string OpeningSlots
	{
		get
		{
			return (string)Language.listId["id15219"];
		}
	}

	public string PowerСonsumptionHero
	{
		get
		{
			return (string)Language.listId["id15230"];
		}
	}

	public string PowerСonsumptionShaman
	{
		get
		{
			return (string)Language.listId["id15231"];
		}
	}

	public string ProductionAllResources
	{
		get
		{
			return (string)Language.listId["id15042"];
		}
	}

	/// <summary>
	/// ProtectionAllTroops and ProtectionTroopsInAttack read neighbouring keys, id15255 and
	/// id15256, next to DefenseTroopsDefense at id15257.
	/// </summary>
	public string ProtectionAllTroops
	{
		get
		{
			return (string)Language.listId["id15255"];
		}
	}

	public string ProtectionTroopsInAttack
	{
		get
		{
			return (string)Language.listId["id15256"];
		}
	}

	public string RangedDefense
	{
		get
		{
			return (string)Language.listId["id15259"];
		}
	}

	public string RangedOffense
	{
		get
		{
			return (string)Language.listId["id15253"];
		}
	}

	/// <summary>
	/// The untiered per-type health labels run from id15266 to id15271: melee, range, cavalry,
	/// killer, siege, scout. AllTroopHealth reads id15263 just before this run.
	/// </summary>
	public string RangeHealth
	{
		get
		{
			return (string)Language.listId["id15267"];
		}
	}

	public string RecoveringHeroEnergy
	{
		get
		{
			return (string)Language.listId["id15228"];
		}
	}

	public string ReducedInvaderDefense
	{
		get
		{
			return (string)Language.listId["id15236"];
		}
	}

	public string ReducingCostStudyingKnowledge
	{
		get
		{
			return (string)Language.listId["id15044"];
		}
	}

	public string ResourcesYield
	{
		get
		{
			return (string)Language.listId["id15225"];
		}
	}

	public string RestoringShamanPower
	{
		get
		{
			return (string)Language.listId["id15229"];
		}
	}

	/// <summary>
	/// ScoutDefense and ScoutHealth read id15262 and id15271, whereas ScoutSpeed reads id16142 from
	/// another run.
	/// </summary>
	public string ScoutDefense
	{
		get
		{
			return (string)Language.listId["id15262"];
		}
	}

	public string ScoutHealth
	{
		get
		{
			return (string)Language.listId["id15271"];
		}
	}

	public string ScoutSpeed
	{
		get
		{
			return (string)Language.listId["id16142"];
		}
	}

	public string SerialAttackShaman
	{
		get
		{
			return (string)Language.listId["id15233"];
		}
	}

	public string ShamanDamage
	{
		get
		{
			return (string)Language.listId["id15235"];
		}
	}

	public string SiegeDefense
	{
		get
		{
			return (string)Language.listId["id15261"];
		}
	}

	public string SiegeHealth
	{
		get
		{
			return (string)Language.listId["id15270"];
		}
	}

	public string SilverProduction
	{
		get
		{
			return (string)Language.listId["id15041"];
		}
	}

	public string SpeedConstruction
	{
		get
		{
			return (string)Language.listId["id15039"];
		}
	}

	public string SpeedStudyKnowledge
	{
		get
		{
			return (string)Language.listId["id15043"];
		}
	}

	public string SpeedTraining
	{
		get
		{
			return (string)Language.listId["id15045"];
		}
	}

	public string SpeedTrainingTroops
	{
		get
		{
			return (string)Language.listId["id15238"];
		}
	}

	public string StoneProduction
	{
		get
		{
			return (string)Language.listId["id15223"];
		}
	}

	/// <summary>
	/// Each troop type has one training-cost label covering tiers one to six, unlike the six
	/// CostTraining_Warrior properties above. The keys are scattered: melee reads id15680, spies
	/// id15679, ranged and siege id16271 and id16272, cavalry and killer id16598 and id16600.
	/// </summary>
	public string TrainCostCavalryOneSixTier
	{
		get
		{
			return (string)Language.listId["id16598"];
		}
	}

	public string TrainCostKillerOneSixTier
	{
		get
		{
			return (string)Language.listId["id16600"];
		}
	}

	public string TrainCostMeleeOneSixTier
	{
		get
		{
			return (string)Language.listId["id15680"];
		}
	}

	public string TrainCostRangedOneSixTier
	{
		get
		{
			return (string)Language.listId["id16271"];
		}
	}

	public string TrainCostSiegeOneSixTier
	{
		get
		{
			return (string)Language.listId["id16272"];
		}
	}

	public string TrainCostSpyesOneSixTier
	{
		get
		{
			return (string)Language.listId["id15679"];
		}
	}

	/// <summary>
	/// The capturing and guarding variants of defense, health and offense read separate keys
	/// (id17194 and id17263 to id17267), so each of the six combinations can carry its own text.
	/// </summary>
	public string TroopDefenseCapturingPlacePower
	{
		get
		{
			return (string)Language.listId["id17266"];
		}
	}

	public string TroopDefenseGuardingPlacePower
	{
		get
		{
			return (string)Language.listId["id17267"];
		}
	}

	public string TroopHealingSpeed
	{
		get
		{
			return (string)Language.listId["id15220"];
		}
	}

	public string TroopHealthCapturingPlacePower
	{
		get
		{
			return (string)Language.listId["id17264"];
		}
	}

	public string TroopHealthDuringAttack
	{
		get
		{
			return (string)Language.listId["id15264"];
		}
	}

	public string TroopHealthDuringDefense
	{
		get
		{
			return (string)Language.listId["id15265"];
		}
	}

	public string TroopHealthGuardingPlacePower
	{
		get
		{
			return (string)Language.listId["id17265"];
		}
	}

	public string TroopOffenseCapturingPlacePower
	{
		get
		{
			return (string)Language.listId["id17194"];
		}
	}

	public string TroopOffenseQuardingPlacePower
	{
		get
		{
			return (string)Language.listId["id17263"];
		}
	}

	public string WarriorCapacity
	{
		get
		{
			return (string)Language.listId["id15414"];
		}
	}

	public string WarriorTrainingCost
	{
		get
		{
			return (string)Language.listId["id15599"];
		}
	}

	/// <summary>
	/// WeakenGhosts is the last property. A new effect label needs a property and a key, and the
	/// key must exist in Language.listId before the getter is read.
	/// </summary>
	public string WeakenGhosts
	{
		get
		{
			return (string)Language.listId["id15237"];
		}
	}
}
