/*
 * Keeps per-group mail counters in User.MailCounters in step with server counter events and tells
 * listeners the new and previous values. It also passes on bookmark selection and outgoing
 * messages, and decides whether a combat report may be shared.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class MailManager : BaseManager
{
    public const int DIALOG_PAGE = 20;
    public const int MESSAGE_PAGE = 10;

    public MailGroup OpenedDialogGroup { get; set; }

    public string OpenedDialogKey { get; set; }

    public event Parameter2Handler<MailCounterData, MailCounterData> CounterChanged;

    public event ParameterHandler<Point> BookmarkSelected;

    public MailManager()
    {
        CoreBase.Server.Mail.CounterChanged += CounterChangedHandler;
    }

    public void SelectBookmark(Point bookmarkPosition)
    {
        if(BookmarkSelected != null)
            BookmarkSelected(bookmarkPosition);
    }

    public void SendMessage(int userId, string title, string message)
    {
        CoreBase.Server.Mail.SendMessage(userId, title, message);
    }

    private void CounterChangedHandler(MailCounterEventData data)
    {
        UpdateCounters(data);
    }

    /// <summary>
    /// For a known group, the old values are copied by parsing old.GetData() into a new object
    /// before the stored counter is updated in place. Listeners thus get the updated counter and a
    /// previous-values copy. For a new group, the counter is stored and the previous value is null.
    /// </summary>
    private void UpdateCounters(MailCounterEventData data)
    {
        for (int counterIndex = 0; counterIndex < data.List.Count; counterIndex++)
        {
            var counter = data.List[counterIndex];
            MailCounterData old;
            MailCounterData change = null;
            if (User.MailCounters.TryGetValue(counter.Group, out old))
            {
                change = new MailCounterData(SimpleJson.JSON.Parse(old.GetData()));
                old.Update(counter);
            }
            else
            {
                User.MailCounters[counter.Group] = counter;
            }
            
            if(CounterChanged != null)
                CounterChanged(User.MailCounters[counter.Group], change);
        }
    }

    /// <summary>
    /// Shareable only for the three combat mail types, when the location is not a wonder, throne or
    /// alliance city, and the user's alliance exists with a nonzero id. A null alliance stops
    /// evaluation before Id is read.
    /// </summary>
    public bool CanShareReport(MailData mail)
    {
        return (mail.Type == MailType.Combat || mail.Type == MailType.CombatUnion || mail.Type == MailType.AllianceCityCombat) &&
            (mail.User.Location.Type != Braredex.Vikings.Server.API.Dictionary.LocationType.WonderMonument &&
            mail.User.Location.Type != Braredex.Vikings.Server.API.Dictionary.LocationType.ThroneBuilding &&
            mail.User.Location.Type != Braredex.Vikings.Server.API.Dictionary.LocationType.AllianceCity &&
            CoreBase.Game.User.Alliance != null)
            && CoreBase.Game.User.Alliance.Id != 0;
    }
}
