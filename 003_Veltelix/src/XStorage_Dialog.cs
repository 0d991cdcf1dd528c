/*
 * Serves the storage dialog's texts as string properties. Each property looks up its fixed key in
 * Language.listId on every read, and nothing is cached.
 */
using UnityEngine;

public class XStorage_Dialog {

    public string ChooseUnitTypeAndAmountToTransferOrJustDragIt => (string)Language.listId["id1176"];
    public string ForcesInStorage => (string)Language.listId["id1168"];
    public string ForcesInTheCity => (string)Language.listId["id1167"];
    public string HideInStorage => (string)Language.listId["id1177"];
    /// <summary>
    /// The plain cast throws InvalidCastException if the entry under a key is not a string, while a
    /// null entry reads as null.
    /// </summary>
    public string NotEnoughPlace => (string)Language.listId["id1180"];
    public string ReturnAll => (string)Language.listId["id1175"];
    public string Storage => (string)Language.listId["id1178"];
    public string StorageCapacity => (string)Language.listId["id1169"];
    public string Tab_Info => (string)Language.listId["id1165"];
    public string Tab_Storage => (string)Language.listId["id1166"];

}
