/*
 * Provides the attack statistics screen's labels as string properties. Each one looks up its fixed
 * key in Language.listId and casts the result on every read, and nothing is stored on the
 * instance.
 */
using UnityEngine;

public class XStronghold_Statistics_Attack_Screen {

    /// <summary>
    /// Each ratio label has its own key, separate from its two count labels, so the ratio text is
    /// not put together from them.
    /// </summary>
    public string RatioOfSuccessfulUnsuccessfulAttacksOnCities => (string) Language.listId["id2555"];
    public string RatioWinsDefeatsOfAttacksOnResourseLocations => (string) Language.listId["id2564"];
    public string SuccessfulAttacksOnCities => (string) Language.listId["id2558"];
    public string SuccessfulAttacksOnResourceLocations => (string) Language.listId["id2562"];
    public string TotalAttacksMade => (string) Language.listId["id2553"];
    public string TotalAttacksMadeOnResourseLocations => (string) Language.listId["id2561"];
    public string TotalAttacksOnCitiesMade => (string) Language.listId["id2557"];
    public string UnsuccessfulAttacksOnCities => (string) Language.listId["id2559"];
    public string UnsuccessfulAttacksOnResourceLocations => (string) Language.listId["id2563"];

}
