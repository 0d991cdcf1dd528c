/*
 * Read-only text properties, each looked up in Language.listId by a fixed key and cast to string
 * on every read, so no value is cached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class XAlliance_PlayerIn_ApplicationsForMembership_Screen
{
    public string Win_Name { get { return (string)Language.listId["id2142"]; } }
    public string Power { get { return (string)Language.listId["id2145"]; } }
    public string Coordinates { get { return (string)Language.listId["id2146"]; } }
    public string Sent { get { return (string)Language.listId["id2147"]; } }
}
