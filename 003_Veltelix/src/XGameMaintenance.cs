/*
 * Supplies four strings, each fetched on every read from the static Language.listId table by a
 * fixed key and cast to string, with no state held by the instance.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;

public class XGameMaintenance {
    public XGameMaintenance() {
    }

    public string GameMaintenance_Text {
        get {
            return (string)Language.listId["id12873"];
        }
    }

    public string GameMaintenanceOver_Text {
        get {
            return (string)Language.listId["id12875"];
        }
    }

    public string ReasonGameMaintenance_Text {
        get {
            return (string)Language.listId["id12882"];
        }
    }

    public string YourGift {
        get {
            return (string)Language.listId["id12880"];
        }
    }
}
