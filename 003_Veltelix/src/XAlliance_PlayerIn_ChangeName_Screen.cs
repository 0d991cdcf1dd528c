/*
 * Six texts for this window, each read from Language.listId by a fixed key on every access.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class XAlliance_PlayerIn_ChangeName_Screen
{
    public string Win_Name { get { return (string)Language.listId["id2150"]; } }
    public string TagOfClan { get { return (string)Language.listId["id2151"]; } }
    public string NameOfClanUpTo20Symbols { get { return (string)Language.listId["id2153"]; } }
    public string WithHelpOfItemChangeClanNameYouCanChangeTagAndClanName { get { return (string)Language.listId["id2154"]; } }

    /// <summary>
    /// These two use keys outside the block above but the same lookup and cast.
    /// </summary>
    public string From3To5Symbols { get { return (string)Language.listId["id2373"]; } }
    public string to20Symbols { get { return (string)Language.listId["id12480"]; } }
}
