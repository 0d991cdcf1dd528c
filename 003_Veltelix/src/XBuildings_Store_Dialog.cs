/*
 * Supplies two localized strings for a buildings store window, read from Language.listId on each
 * access.
 */
using UnityEngine;
using UnityEngine.UI;

public class XBuildings_Store_Dialog
{
    //Language
    public string WindowName { get { return (string)Language.listId["id872"]; } }
    public string RequirementNotComplete { get { return (string)Language.listId["id873"]; } }
}
