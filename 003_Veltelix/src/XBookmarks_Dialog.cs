/*
 * Supplies the localized text for a bookmarks dialog. Each read-only property looks up its fixed
 * key in the shared Language.listId table and casts the entry to string. Nothing is cached, so
 * every read repeats the lookup and returns whatever the table holds at that moment. The class has
 * no fields, so any instance gives the same text.
 */
using UnityEngine;
using UnityEngine.UI;

public class XBookmarks_Dialog
{
    //Language
    public string All { get { return (string)Language.listId["id927"]; } }
    /// <summary>
    /// Bookmarks and the three lines after it use keys id924 to id926, while All above uses id927,
    /// so property order does not follow key order.
    /// </summary>
    public string Bookmarks { get { return (string)Language.listId["id924"]; } }
    public string NoBookmarkMatchesParameters { get { return (string)Language.listId["id925"]; } }
    public string NoBookmarksAreMade { get { return (string)Language.listId["id926"]; } }
    public string EnterCoordinates { get { return (string)Language.listId["id928"]; } }
    public string EnteredWrongCoordinates { get { return (string)Language.listId["id929"]; } }
    public string YouCanChangeCommentAndColour { get { return (string)Language.listId["id930"]; } }
    public string Location { get { return (string)Language.listId["id931"]; } }
    /// <summary>
    /// QuantityOfResourse reads id936 and LocationLevel reads id935, which is the reverse of their
    /// listed order, so go by the key rather than the position when changing one.
    /// </summary>
    public string QuantityOfResourse { get { return (string)Language.listId["id936"]; } }
    public string LocationLevel { get { return (string)Language.listId["id935"]; } }
    public string YourComment { get { return (string)Language.listId["id932"]; } }
    public string YourCommentMax40 { get { return (string)Language.listId["id933"]; } }
    public string ChooseBookmarkColour { get { return (string)Language.listId["id934"]; } }
    /// <summary>
    /// EditBookmark (id938) and GoToCoordinates (id937) are also listed out of key order, and
    /// AddBookmark (id939) appears further down.
    /// </summary>
    public string EditBookmark { get { return (string)Language.listId["id938"]; } }
    public string GoToCoordinates { get { return (string)Language.listId["id937"]; } }
    public string DeleteBookmark { get { return (string)Language.listId["id940"]; } }
    public string YouSureDeleteBookmark { get { return (string)Language.listId["id941"]; } }
    public string ThisIsYourCity { get { return (string)Language.listId["id1114"]; } }
    public string Level { get { return (string)Language.listId["id1115"]; } }
    public string Power { get { return (string)Language.listId["id1116"]; } }
    public string ThereIsNot { get { return (string)Language.listId["id1117"]; } }
    /// <summary>
    /// This Alliance reads id1118, a different entry from XBottomPanel's Alliance (id1047), so the
    /// two can show different text.
    /// </summary>
    public string Alliance { get { return (string)Language.listId["id1118"]; } }
    public string AddBookmark { get { return (string)Language.listId["id939"]; } }
    public string YouCanAddBookmarkAndComment { get { return (string)Language.listId["id1084"]; } }
    public string AttachBookmark { get { return (string)Language.listId["id1087"]; } }
    /// <summary>
    /// The bookmark-limit strings from here to YouAreSureIncreaseAmountBookmarks use the
    /// consecutive keys id7734 through id7740.
    /// </summary>
    public string UseBookmarks { get { return (string)Language.listId["id7734"]; } }
    public string MaximumBookmarks { get { return (string)Language.listId["id7735"]; } }
    public string YouCanIncreaseAmountBookmarks { get { return (string)Language.listId["id7736"]; } }
    public string BtnIncrease { get { return (string)Language.listId["id7737"]; } }
    public string AmountBookmarks { get { return (string)Language.listId["id7738"]; } }
    public string LimitBookmarksPlayerCanIncreaseAmount { get { return (string)Language.listId["id7739"]; } }
    public string YouAreSureIncreaseAmountBookmarks { get { return (string)Language.listId["id7740"]; } }
    public string Coordinates { get { return (string)Language.listId["id2805"]; } }
    public string Comment { get { return (string)Language.listId["id2806"]; } }
    public string ColourOfBookmark { get { return (string)Language.listId["id2807"]; } }
    public string ToAddBookmark { get { return (string)Language.listId["id2316"]; } }
    public string YouCanAddYourCommentToBookmark { get { return (string)Language.listId["id2875"]; } }
}
