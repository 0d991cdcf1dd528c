/// <summary>
/// Texts of the Common group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XCommon
{
    /// <summary>
    /// Takes nothing and stores nothing. Every property below reads Language.listId on each access
    /// instead of keeping its text in a field, unlike the JSONArray groups such as XArmors, so two
    /// reads can return different text if the table changes between them.
    /// </summary>
    public XCommon()
    {
    }

    /// <summary>
    /// Keys here run without a gap from id20059 to id20167, one per property in declaration order,
    /// right after XBlacklist_Dialog's id20058. A text inserted in the middle of this list cannot
    /// keep that numbering without moving the keys of the texts after it.
    /// </summary>
    public string AcceptInvitation
    {
        // Only a getter is declared, so these texts cannot be set through this class; a change has
        // to go into the table entry the key names.
        get
        {
            // Returns the entry as stored in the table, with nothing formatted or substituted
            // here.
            return (string)Language.listId["id20059"];
        }
    }

    public string Activate
    {
        get
        {
            return (string)Language.listId["id20060"];
        }
    }

    public string AddAll
    {
        get
        {
            return (string)Language.listId["id20061"];
        }
    }

    public string Alliance
    {
        get
        {
            return (string)Language.listId["id20062"];
        }
    }

    public string Alliances
    {
        get
        {
            return (string)Language.listId["id20063"];
        }
    }

    public string Apply
    {
        get
        {
            return (string)Language.listId["id20064"];
        }
    }

    /// <summary>
    /// Has its own key, apart from the Armor of XArmorsMoreDetailed_Dialog (id20050), so the two
    /// can hold different text even though their names match.
    /// </summary>
    public string Armor
    {
        get
        {
            return (string)Language.listId["id20065"];
        }
    }

    public string Assault
    {
        get
        {
            return (string)Language.listId["id20066"];
        }
    }

    public string Attack
    {
        get
        {
            return (string)Language.listId["id20067"];
        }
    }

    public string Back
    {
        get
        {
            return (string)Language.listId["id20068"];
        }
    }

    public string Bank
    {
        get
        {
            return (string)Language.listId["id20069"];
        }
    }

    public string Block
    {
        get
        {
            return (string)Language.listId["id20070"];
        }
    }

    public string Bonuses
    {
        get
        {
            return (string)Language.listId["id20071"];
        }
    }

    public string Build
    {
        get
        {
            return (string)Language.listId["id20072"];
        }
    }

    public string Buy
    {
        get
        {
            return (string)Language.listId["id20073"];
        }
    }

    public string BuyAndApply
    {
        get
        {
            return (string)Language.listId["id20074"];
        }
    }

    public string Cancel
    {
        get
        {
            return (string)Language.listId["id20075"];
        }
    }

    public string Capture
    {
        get
        {
            return (string)Language.listId["id20076"];
        }
    }

    public string ChangeIcon
    {
        get
        {
            return (string)Language.listId["id20077"];
        }
    }

    public string CitySkinCaption
    {
        get
        {
            return (string)Language.listId["id20078"];
        }
    }

    public string Close
    {
        get
        {
            return (string)Language.listId["id20079"];
        }
    }

    public string Copy
    {
        get
        {
            return (string)Language.listId["id20080"];
        }
    }

    public string Deblock
    {
        get
        {
            return (string)Language.listId["id20081"];
        }
    }

    public string Delete
    {
        get
        {
            return (string)Language.listId["id20082"];
        }
    }

    public string DeleteLetter
    {
        get
        {
            return (string)Language.listId["id20083"];
        }
    }

    public string DeleteProfile
    {
        get
        {
            return (string)Language.listId["id20084"];
        }
    }

    public string DeleteReport
    {
        get
        {
            return (string)Language.listId["id20085"];
        }
    }

    public string Destroy
    {
        get
        {
            return (string)Language.listId["id20086"];
        }
    }

    /// <summary>
    /// Sorted under D by its full name, so it sits among the common words well away from Stone
    /// (id20144).
    /// </summary>
    public string DialogNotEnoughStoneCaption
    {
        get
        {
            return (string)Language.listId["id20087"];
        }
    }

    public string Dismiss
    {
        get
        {
            return (string)Language.listId["id20088"];
        }
    }

    public string EquipHero
    {
        get
        {
            return (string)Language.listId["id20089"];
        }
    }

    public string Experience
    {
        get
        {
            return (string)Language.listId["id20090"];
        }
    }

    public string Explore
    {
        get
        {
            return (string)Language.listId["id20091"];
        }
    }

    /// <summary>
    /// Food, Gold, Metal, Silver, Stone and Wood each have their own key spread through the list by
    /// name order, so the resource names do not form one contiguous range of keys.
    /// </summary>
    public string Food
    {
        get
        {
            return (string)Language.listId["id20092"];
        }
    }

    public string Form
    {
        get
        {
            return (string)Language.listId["id20093"];
        }
    }

    public string FreeOfCharge
    {
        get
        {
            return (string)Language.listId["id20094"];
        }
    }

    public string GetPoints
    {
        get
        {
            return (string)Language.listId["id20095"];
        }
    }

    public string GoOn
    {
        get
        {
            return (string)Language.listId["id20096"];
        }
    }

    public string GoTo
    {
        get
        {
            return (string)Language.listId["id20097"];
        }
    }

    public string Gold
    {
        get
        {
            return (string)Language.listId["id20098"];
        }
    }

    public string Help
    {
        get
        {
            return (string)Language.listId["id20099"];
        }
    }

    public string Hide
    {
        get
        {
            return (string)Language.listId["id20100"];
        }
    }

    public string HowGetStoneBtn
    {
        get
        {
            return (string)Language.listId["id20101"];
        }
    }

    public string Improve
    {
        get
        {
            return (string)Language.listId["id20102"];
        }
    }

    /// <summary>
    /// Info and Information are separate keys (id20103 and id20104), so picking one over the other
    /// reads a different entry.
    /// </summary>
    public string Info
    {
        get
        {
            return (string)Language.listId["id20103"];
        }
    }

    public string Information
    {
        get
        {
            return (string)Language.listId["id20104"];
        }
    }

    public string ItemInfo
    {
        get
        {
            return (string)Language.listId["id20105"];
        }
    }

    public string JoinClan
    {
        get
        {
            return (string)Language.listId["id20106"];
        }
    }

    public string Kingdom
    {
        get
        {
            return (string)Language.listId["id20107"];
        }
    }

    public string KnowledgeBtn
    {
        get
        {
            return (string)Language.listId["id20108"];
        }
    }

    public string Material
    {
        get
        {
            return (string)Language.listId["id20109"];
        }
    }

    /// <summary>
    /// Max and Maximum are likewise separate entries, id20110 and id20111.
    /// </summary>
    public string Max
    {
        get
        {
            return (string)Language.listId["id20110"];
        }
    }

    public string Maximum
    {
        get
        {
            return (string)Language.listId["id20111"];
        }
    }

    public string Message
    {
        get
        {
            return (string)Language.listId["id20112"];
        }
    }

    public string Metal
    {
        get
        {
            return (string)Language.listId["id20113"];
        }
    }

    public string Move
    {
        get
        {
            return (string)Language.listId["id20114"];
        }
    }

    public string Noo
    {
        get
        {
            return (string)Language.listId["id20115"];
        }
    }

    public string Onslaught
    {
        get
        {
            return (string)Language.listId["id20116"];
        }
    }

    public string PointsOfLoyalty
    {
        get
        {
            return (string)Language.listId["id20117"];
        }
    }

    public string PointsOfValour
    {
        get
        {
            return (string)Language.listId["id20118"];
        }
    }

    public string Power
    {
        get
        {
            return (string)Language.listId["id20119"];
        }
    }

    public string PrivacyPolicy
    {
        get
        {
            return (string)Language.listId["id20120"];
        }
    }

    public string Procure
    {
        get
        {
            return (string)Language.listId["id20121"];
        }
    }

    public string Reconnaissance
    {
        get
        {
            return (string)Language.listId["id20122"];
        }
    }

    public string Reinforcement
    {
        get
        {
            return (string)Language.listId["id20123"];
        }
    }

    public string RejectInvitation
    {
        get
        {
            return (string)Language.listId["id20124"];
        }
    }

    /// <summary>
    /// WorldSendBlock.UpdateCounters reads Language.Common.RemoveSelected as the unselect button's
    /// text on each counter update.
    /// </summary>
    public string RemoveSelected
    {
        get
        {
            return (string)Language.listId["id20125"];
        }
    }

    public string Restart
    {
        get
        {
            return (string)Language.listId["id20126"];
        }
    }

    public string Return
    {
        get
        {
            return (string)Language.listId["id20127"];
        }
    }

    public string Review
    {
        get
        {
            return (string)Language.listId["id20128"];
        }
    }

    public string Save
    {
        get
        {
            return (string)Language.listId["id20129"];
        }
    }

    public string Search
    {
        get
        {
            return (string)Language.listId["id20130"];
        }
    }

    public string Select
    {
        get
        {
            return (string)Language.listId["id20131"];
        }
    }

    /// <summary>
    /// Read as Language.Common.SelectAll for the choose-all button of WorldSendBlock, each time its
    /// counters update.
    /// </summary>
    public string SelectAll
    {
        get
        {
            return (string)Language.listId["id20132"];
        }
    }

    /// <summary>
    /// Read as Language.Common.Send for the send button text that WorldSendBlock.UpdateCounters
    /// sets.
    /// </summary>
    public string Send
    {
        get
        {
            return (string)Language.listId["id20133"];
        }
    }

    public string SendBack
    {
        get
        {
            return (string)Language.listId["id20134"];
        }
    }

    public string SendRequest
    {
        get
        {
            return (string)Language.listId["id20135"];
        }
    }

    public string SetUp
    {
        get
        {
            return (string)Language.listId["id20136"];
        }
    }

    public string ShowAllBtn
    {
        get
        {
            return (string)Language.listId["id20137"];
        }
    }

    public string Silver
    {
        get
        {
            return (string)Language.listId["id20138"];
        }
    }

    public string SkillBtn
    {
        get
        {
            return (string)Language.listId["id20139"];
        }
    }

    public string Skills
    {
        get
        {
            return (string)Language.listId["id20140"];
        }
    }

    public string SpeedUp
    {
        get
        {
            return (string)Language.listId["id20141"];
        }
    }

    public string SpeedUpOn
    {
        get
        {
            return (string)Language.listId["id20142"];
        }
    }

    public string Spy
    {
        get
        {
            return (string)Language.listId["id20143"];
        }
    }

    public string Stone
    {
        get
        {
            return (string)Language.listId["id20144"];
        }
    }

    public string Store
    {
        get
        {
            return (string)Language.listId["id20145"];
        }
    }

    public string Support
    {
        get
        {
            return (string)Language.listId["id20146"];
        }
    }

    public string Take
    {
        get
        {
            return (string)Language.listId["id20147"];
        }
    }

    public string TakeOffFromHero
    {
        get
        {
            return (string)Language.listId["id20148"];
        }
    }

    public string TermsOfUse
    {
        get
        {
            return (string)Language.listId["id20149"];
        }
    }

    public string TimeDicreasedOn
    {
        get
        {
            return (string)Language.listId["id20150"];
        }
    }

    /// <summary>
    /// Timer_Day, Timer_Hour, Timer_Minute and Timer_Second are four separate keys, id20151 to
    /// id20154, so each unit word comes from its own entry.
    /// </summary>
    public string Timer_Day
    {
        get
        {
            return (string)Language.listId["id20151"];
        }
    }

    public string Timer_Hour
    {
        get
        {
            return (string)Language.listId["id20152"];
        }
    }

    public string Timer_Minute
    {
        get
        {
            return (string)Language.listId["id20153"];
        }
    }

    public string Timer_Second
    {
        get
        {
            return (string)Language.listId["id20154"];
        }
    }

    public string Title
    {
        get
        {
            return (string)Language.listId["id20155"];
        }
    }

    public string ToAttack
    {
        get
        {
            return (string)Language.listId["id20156"];
        }
    }

    public string ToBankBtn
    {
        get
        {
            return (string)Language.listId["id20157"];
        }
    }

    public string Train
    {
        get
        {
            return (string)Language.listId["id20158"];
        }
    }

    /// <summary>
    /// Placed by ordinal name order: "Units" sorts before "Use" because 'n' comes before 's', so
    /// this key lies between Train and Use.
    /// </summary>
    public string Units_Duplicate
    {
        get
        {
            return (string)Language.listId["id20159"];
        }
    }

    public string Use
    {
        get
        {
            return (string)Language.listId["id20160"];
        }
    }

    public string Withdraw
    {
        get
        {
            return (string)Language.listId["id20161"];
        }
    }

    public string Wood
    {
        get
        {
            return (string)Language.listId["id20162"];
        }
    }

    public string WriteMessage
    {
        get
        {
            return (string)Language.listId["id20163"];
        }
    }

    public string WriteToLeader
    {
        get
        {
            return (string)Language.listId["id20164"];
        }
    }

    /// <summary>
    /// Yes sits near the end and apart from Noo (id20115), because the properties follow name
    /// order, not meaning.
    /// </summary>
    public string Yes
    {
        get
        {
            return (string)Language.listId["id20165"];
        }
    }

    /// <summary>
    /// btnCrush and btnFuse come last because ordinal order puts lowercase letters after every
    /// uppercase one; they take the group's two highest keys.
    /// </summary>
    public string btnCrush
    {
        get
        {
            return (string)Language.listId["id20166"];
        }
    }

    /// <summary>
    /// id20167 is the highest key among the groups in this document.
    /// </summary>
    public string btnFuse
    {
        get
        {
            return (string)Language.listId["id20167"];
        }
    }
}
