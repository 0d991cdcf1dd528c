/*
 * Serves the espionage statistics screen's labels as string properties. Each one is resolved
 * through Language.listId by its own key and cast to string every time it is read.
 */
using UnityEngine;

public class XStronghold_Statistics_Espionage_Screen {

    public string RatioOfKillsLossesOfSpies => (string) Language.listId["id2732"];
    public string RatioOfSuccessfulUnsuccessfulDefensesAgainstEspionage => (string) Language.listId["id2735"];
    public string RatioOfSuccessfulUnsuccessfulEspionages => (string) Language.listId["id2729"];
    /// <summary>
    /// Spy losses here read id2731, separate from the common screen's LostSpies key id2824, so
    /// changing one text leaves the other as it was.
    /// </summary>
    public string SpiesLost => (string) Language.listId["id2731"];
    public string SpiesOfEnemyKilled => (string) Language.listId["id2730"];
    public string SuccessfulDefensesAgainstEnemyEspionage => (string) Language.listId["id2733"];
    public string SuccessfulEspionages => (string) Language.listId["id2727"];
    public string TotalEspionages => (string) Language.listId["id2726"];
    public string UnsuccessfulDefensesAgainstEnemyEspionage => (string) Language.listId["id2734"];
    public string UnsuccessfulEspionages => (string) Language.listId["id2728"];

}
