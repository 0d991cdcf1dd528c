/*
 * Supplies the common statistics screen's labels as string properties. Each one reads its own
 * fixed key from Language.listId and casts it to string on every access, so the class keeps no
 * fields and no text. Most unit kinds have a family of labels (trained, recovered in infirmary,
 * destroyed of enemy, lost), and each member of a family has its own key.
 */
using UnityEngine;

public class XStronghold_Statistics_Common_Screen {

    /// <summary>
    /// Keys within one unit kind's family are not evenly spaced. For example, TrainedInfantrymen
    /// reads id2697 while LostInfantrymen reads id2819, so a key cannot be derived from a
    /// sibling's.
    /// </summary>
    public string Defeats => (string) Language.listId["id2693"];
    public string DestroyedEnemyForces => (string) Language.listId["id2688"];
    public string DestroyedOfEnemyCavalry => (string) Language.listId["id2705"];
    public string DestroyedOfEnemyInfantrymen => (string) Language.listId["id2699"];
    public string DestroyedOfEnemyKillers => (string) Language.listId["id2708"];
    public string DestroyedOfEnemyMarksmen => (string) Language.listId["id2702"];
    public string DestroyedOfEnemySiege => (string) Language.listId["id2711"];
    public string DestroyedOfEnemySpies => (string) Language.listId["id2714"];
    public string DistanceTraveledByArmyKm => (string) Language.listId["id2715"];
    public string Experience => (string) Language.listId["id2910"];
    /// <summary>
    /// Level here reads id2911, not the id2535 used by the per-resource screen's Level, so editing
    /// one leaves the other unchanged.
    /// </summary>
    public string Level => (string) Language.listId["id2911"];
    public string LostCavalry => (string) Language.listId["id2821"];
    public string LostForces => (string) Language.listId["id2689"];
    public string LostInfantrymen => (string) Language.listId["id2819"];
    public string LostKillers => (string) Language.listId["id2822"];
    public string LostMarksmen => (string) Language.listId["id2820"];
    public string LostSiege => (string) Language.listId["id2823"];
    public string LostSpies => (string) Language.listId["id2824"];
    public string MaxSizeOfTroop => (string) Language.listId["id2696"];
    public string RatioKillsLosses => (string) Language.listId["id2690"];
    /// <summary>
    /// This ratio reads id2554, which is distinct from the id2555 city-attack ratio on the attack
    /// screen.
    /// </summary>
    public string RatioOfSuccessfulUnsuccessfulAttacks => (string) Language.listId["id2554"];
    public string RatioWinsDefeats => (string) Language.listId["id2694"];
    public string RecoveredCavalryInInfirmary => (string) Language.listId["id2704"];
    public string RecoveredInfantrymenInInfirmary => (string) Language.listId["id2698"];
    public string RecoveredKillersInInfirmary => (string) Language.listId["id2707"];
    public string RecoveredMarksmenInInfirmary => (string) Language.listId["id2701"];
    public string RecoveredSiegeInInfirmary => (string) Language.listId["id2710"];
    public string RecoveredSpiesInInfirmary => (string) Language.listId["id2713"];
    /// <summary>
    /// The warriors-wide totals for recovered and trained troops have their own keys and are not
    /// composed from the per-kind labels.
    /// </summary>
    public string RecoveredWarriorsInInfirmary => (string) Language.listId["id2695"];
    public string SkillN => (string) Language.listId["id1793"];
    public string SuccessfulAttacks => (string) Language.listId["id2717"];
    public string TotalAttacks => (string) Language.listId["id2716"];
    public string TotalBattles => (string) Language.listId["id2884"];
    public string TrainedCavalry => (string) Language.listId["id2703"];
    public string TrainedInfantrymen => (string) Language.listId["id2697"];
    public string TrainedKillers => (string) Language.listId["id2706"];
    public string TrainedMarksmen => (string) Language.listId["id2700"];
    public string TrainedSiege => (string) Language.listId["id2709"];
    public string TrainedSpies => (string) Language.listId["id2712"];
    public string TrainedWarriors => (string) Language.listId["id2691"];
    public string UnitInLazaretStatistics => (string) Language.listId["id7714"];
    public string UnsuccessfulAttacks => (string) Language.listId["id2718"];
    /// <summary>
    /// Lookups happen only on read, so a bad entry under any key shows up only when that label is
    /// accessed, not when the screen object is created.
    /// </summary>
    public string Wins => (string) Language.listId["id2692"];

}
