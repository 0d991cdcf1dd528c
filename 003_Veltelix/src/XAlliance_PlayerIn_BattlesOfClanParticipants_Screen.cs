/*
 * Title and four outcome texts, each looked up in Language.listId by a fixed key on every read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class XAlliance_PlayerIn_BattlesOfClanParticipants_Screen 
{
    public string Win_Name { get { return (string)Language.listId["id2098"]; } }
    public string AttackHasBeenSuccessful { get { return (string)Language.listId["id2099"]; } }
    public string AttackHasBeenUnsuccessful { get { return (string)Language.listId["id2100"]; } }
    /// <summary>
    /// Attacks and city defence each have separate success and failure texts, so callers pick the
    /// one matching the result.
    /// </summary>
    public string DefenceOfCityHasBeenSuccessful { get { return (string)Language.listId["id2101"]; } }
    public string DefenceOfCityHasBeenUnsuccessful { get { return (string)Language.listId["id2102"]; } }
}
