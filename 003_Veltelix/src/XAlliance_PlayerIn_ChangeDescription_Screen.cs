/*
 * Two texts, each read from Language.listId by a fixed key and cast to string on every access.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class XAlliance_PlayerIn_ChangeDescription_Screen
{
    public string Win_Name { get { return (string)Language.listId["id2155"]; } }
    public string DescriptionOfClanUpTo50Symbols { get { return (string)Language.listId["id2156"]; } }
}
