/*
 * Exposes a fixed set of strings, each read from the static Language.listId table under its own
 * hard-coded "id" key. The class keeps no state of its own. Every getter indexes the table at the
 * moment it is read and casts the entry to string, so the value returned is whatever the table
 * holds then. Nothing is cached, so a caller that stores a returned string keeps the old text even
 * after the table changes.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;

/// <summary>
/// Any number of instances can exist and they are interchangeable, because none of them holds a
/// field and all of them read the same static table.
/// </summary>
public class XGameAccountConnection_Dialog {
    /// <summary>
    /// The constructor is empty because there is nothing to set up; the getters still return text
    /// only once the table holds their keys.
    /// </summary>
    public XGameAccountConnection_Dialog() {
    }

    /// <summary>
    /// The text returned is chosen by the key alone, not by the property name. Changing "id11498"
    /// here changes what every reader of AuthorizationFailed gets, while renaming the property
    /// changes only the name callers must use.
    /// </summary>
    public string AuthorizationFailed {
        get {
            // The entry is cast to string, so the value stored under this key has to be a string,
            // or null, for the read to succeed; the same holds for every getter below.
            return (string)Language.listId["id11498"];
        }
    }

    public string AuthorizationFailed_AccountDetailsNotFound {
        get {
            return (string)Language.listId["id11543"];
        }
    }

    /// <summary>
    /// Like its neighbours, this getter returns the raw table entry unchanged; any further
    /// processing of the text is left to the caller.
    /// </summary>
    public string AuthorizationFailed_ErrorCode {
        get {
            return (string)Language.listId["id11500"];
        }
    }

    public string AuthorizationFailed_ServiceUnavailable {
        get {
            return (string)Language.listId["id11542"];
        }
    }

    public string AuthorizationFailed_Text {
        get {
            return (string)Language.listId["id11499"];
        }
    }

    public string AuthorizationFailed_WrongInfo {
        get {
            return (string)Language.listId["id11515"];
        }
    }

    /// <summary>
    /// Each GameAccountFound_ getter uses a separate key, so any one piece of that group's text can
    /// be changed in the table without touching the others.
    /// </summary>
    public string GameAccountFound_AccountLinkedToGame {
        get {
            return (string)Language.listId["id11537"];
        }
    }

    public string GameAccountFound_Caption {
        get {
            return (string)Language.listId["id11516"];
        }
    }

    public string GameAccountFound_CurrentGameInfo {
        get {
            return (string)Language.listId["id11539"];
        }
    }

    public string GameAccountFound_Info {
        get {
            return (string)Language.listId["id11518"];
        }
    }

    public string GameAccountFound_ReplaceAccount {
        get {
            return (string)Language.listId["id11538"];
        }
    }

    public string GameAccountFound_RestoreProgress {
        get {
            return (string)Language.listId["id11524"];
        }
    }

    public string GameAccountFound_Text {
        get {
            return (string)Language.listId["id11517"];
        }
    }

    public string GameAccountFound_Text1 {
        get {
            return (string)Language.listId["id11525"];
        }
    }

    public string GameAccountFound_Warning {
        get {
            return (string)Language.listId["id11536"];
        }
    }

    public string HelpSaveLoadPlayer_Text {
        get {
            return (string)Language.listId["id11625"];
        }
    }

    public string HelpWhatNeedPlayerMemory_Text {
        get {
            return (string)Language.listId["id11626"];
        }
    }

    public string Influence {
        get {
            return (string)Language.listId["id11519"];
        }
    }

    public string Kingdom {
        get {
            return (string)Language.listId["id11521"];
        }
    }

    public string LinkBtn {
        get {
            return (string)Language.listId["id11590"];
        }
    }

    public string LinkCurrentAccountBtn {
        get {
            return (string)Language.listId["id11589"];
        }
    }

    public string LinkingDate {
        get {
            return (string)Language.listId["id11523"];
        }
    }

    public string LinkUnlink_AccountLinked {
        get {
            return (string)Language.listId["id11531"];
        }
    }

    public string LinkUnlink_AccountUnlinked {
        get {
            return (string)Language.listId["id11532"];
        }
    }

    /// <summary>
    /// Getters are ordered by name, not by key. Here id11526 and id11527 happen to sit next to each
    /// other, but most neighbouring keys do not, so finding a key means searching for it rather
    /// than going by position.
    /// </summary>
    public string LinkUnlink_Captoin {
        get {
            return (string)Language.listId["id11526"];
        }
    }

    public string LinkUnlink_Text {
        get {
            return (string)Language.listId["id11527"];
        }
    }

    public string PalacesLevel {
        get {
            return (string)Language.listId["id11520"];
        }
    }

    public string RestoreCaption {
        get {
            return (string)Language.listId["id11533"];
        }
    }

    public string RestoreCaption_RestoreGameProgress {
        get {
            return (string)Language.listId["id11535"];
        }
    }

    public string RestoreCaption_Text {
        get {
            return (string)Language.listId["id11534"];
        }
    }

    public string RestoreSave_Question {
        get {
            return (string)Language.listId["id11506"];
        }
    }

    public string RestoreSave_Text {
        get {
            return (string)Language.listId["id11505"];
        }
    }

    public string RestoreSaveCaption {
        get {
            return (string)Language.listId["id11504"];
        }
    }

    public string StartOfTheGame {
        get {
            return (string)Language.listId["id11522"];
        }
    }

    public string UnlinkBtn {
        get {
            return (string)Language.listId["id11591"];
        }
    }

    /// <summary>
    /// This key, id17134, lies well outside the id11495 to id11626 span that every other getter in
    /// this class uses, so a search limited to that span will miss it.
    /// </summary>
    public string YouCanLinkOrRestoreYourAccount {
        get {
            return (string)Language.listId["id17134"];
        }
    }

    public string YouCanRestoreYourGameProgress {
        get {
            return (string)Language.listId["id11496"];
        }
    }

    public string YourGameAccountHasBeenLinked {
        get {
            return (string)Language.listId["id11495"];
        }
    }

    public string YoursGameProgressWasntSavedAndWillBeLost {
        get {
            return (string)Language.listId["id11513"];
        }
    }

    /// <summary>
    /// The _qtn variant reads id11541, a different entry from the id11513 read by
    /// YoursGameProgressWasntSavedAndWillBeLost, so the two texts can differ and must be edited
    /// separately.
    /// </summary>
    public string YoursGameProgressWasntSavedAndWillBeLost_qtn {
        get {
            return (string)Language.listId["id11541"];
        }
    }

    public string YouTryingRestoreTheSameAccount {
        get {
            return (string)Language.listId["id11544"];
        }
    }
}
