/*
 * Supplies the per-resource statistics screen's labels, one string property per label. Each label
 * is resolved through Language.listId by its own key whenever it is read, so the text follows the
 * table's current contents. The class holds no state.
 */
using SimpleJson;
using UnityEngine;

public class XStronghold_Statistics_AnyResourse_Screen {

    public string Bonuses => (string) Language.listId["id2531"];
    public string Building => (string) Language.listId["id2533"];
    public string Capacity => (string) Language.listId["id2527"];
    public string Constructions => (string) Language.listId["id2545"];
    public string Consumption => (string) Language.listId["id2534"];
    public string ConsumptionOfFoodByArmy => (string) Language.listId["id2528"];
    public string FoodConsumption => (string) Language.listId["id2544"];
    public string IncreaseOfFoodProduction => (string) Language.listId["id2541"];
    public string IncreaseOfMetalProduction => (string) Language.listId["id2540"];
    public string IncreaseOfSilverProduction => (string) Language.listId["id2539"];
    public string IncreaseOfStoneProduction => (string) Language.listId["id2538"];
    public string IncreaseOfWoodProduction => (string) Language.listId["id2537"];
    public string InStock => (string) Language.listId["id2530"];
    /// <summary>
    /// Level reads id2535, a different key from the id2911 used by the common statistics screen's
    /// Level, so the two labels are translated and edited separately.
    /// </summary>
    public string Level => (string) Language.listId["id2535"];
    public string Number => (string) Language.listId["id2546"];
    public string Production => (string) Language.listId["id2536"];
    public string ProductionPerHour => (string) Language.listId["id2529"];
    /// <summary>
    /// Properties are sorted by name, not by key, and neighbouring keys are unrelated, so a new
    /// label's key cannot be worked out from where it sits.
    /// </summary>
    public string ProductionPerHourIncludingConsumption => (string) Language.listId["id6114"];
    public string ProductionPerHourStatistics => (string) Language.listId["id7712"];
    public string TypeOfWarriors => (string) Language.listId["id2542"];
    public string VipStatus => (string) Language.listId["id2532"];
    public string Win_Name => (string) Language.listId["id2543"];

}
