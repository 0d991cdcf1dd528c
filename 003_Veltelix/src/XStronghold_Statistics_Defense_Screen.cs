/*
 * Provides the defense statistics screen's labels as string properties. Each one looks up a fixed
 * key in Language.listId and casts it on every read, and the class holds no state of its own.
 */
using UnityEngine;

public class XStronghold_Statistics_Defense_Screen {

    public string RatioOfSuccessfulUnsuccessfulDefenses => (string) Language.listId["id2722"];
    public string RatioOfSuccessfulUnsuccessfulDefensesCityOfPlayer => (string) Language.listId["id2739"];
    public string RatioOfSuccessfulUnsuccessfulDefensesOfResourceLocations => (string) Language.listId["id2725"];
    public string SuccessfulDefenses => (string) Language.listId["id2720"];
    public string SuccessfulDefensesCityOfPlayer => (string) Language.listId["id2737"];
    public string SuccessfulDefensesOfResourceLocations => (string) Language.listId["id2723"];
    public string TotalDefenses => (string) Language.listId["id2719"];
    public string TotalDefensesCityOfPlayer => (string) Language.listId["id2736"];
    /// <summary>
    /// This total for resource locations reads id2740, apart from the id2723 to id2725 keys of its
    /// sibling resource-location labels, so it is edited on its own.
    /// </summary>
    public string TotalDefensesOfResourceLocations => (string) Language.listId["id2740"];
    public string UnsuccessfulDefenses => (string) Language.listId["id2721"];
    public string UnsuccessfulDefensesCityOfPlayer => (string) Language.listId["id2738"];
    public string UnsuccessfulDefensesOfResourceLocations => (string) Language.listId["id2724"];

}
