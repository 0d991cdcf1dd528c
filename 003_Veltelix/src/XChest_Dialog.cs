/*
 * Supplies the chest dialog's localized strings. Each property re-reads its key from
 * Language.listId and casts it to string, so nothing is cached between reads.
 */
using UnityEngine;

public class XChest_Dialog
{
    //Language
    public string Win_Name { get { return (string)Language.listId["id1814"]; } }
    public string Congratulations { get { return (string)Language.listId["id1163"]; } }
    public string YouFoundHiddenGift { get { return (string)Language.listId["id1164"]; } }
    public string ChestCanBeOpenedIn { get { return (string)Language.listId["id1815"]; } }
    public string Reward { get { return (string)Language.listId["id1816"]; } }
}
