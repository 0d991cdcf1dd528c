/*
 * A condition row for the user's teleport cooldown. While not done, it recomputes its text every
 * frame from the remaining seconds. Once they reach zero it shows the ready text and marks itself
 * done, which stops further updates. Both texts are format templates: the ready one receives the
 * colored item name as {0}, and the not-ready one also receives the colored timer as {1}.
 */
using System.Runtime.CompilerServices;
using Braredex.Vikings.Server.API;

public class ElderTeleportCooldownConditionItem : ElderTeleportConditionItem
{
    private string _readyText;
    private string _notReadyText;
    protected DictionaryInfo.Item _item;

    public ElderTeleportCooldownConditionItem(string readyText, string notReadyText, bool isDone, DictionaryInfo.Item item) : base(readyText, isDone)
    {
        _readyText = readyText;
        _notReadyText = notReadyText;
        _item = item;
        // When the cooldown is not yet over, the text starts empty and the first frame update
        // fills it with the countdown.
        Text = isDone ? string.Format(_readyText, GetItemName()) : string.Empty;
    }

    protected virtual string ItemColor
    {
        get
        {
            return "[ffe49c]";
        }
    }

    public override Point PreferableSize
    {
        get
        {
            // The row is one and a half times the base height, truncated to int. For example, 45
            // becomes 67. The width is unchanged.
            return new Point(base.PreferableSize.X, (int) (base.PreferableSize.Y * 1.5), 0);
        }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Once IsDone is set, the timer is no longer refreshed.
        if (!IsDone)
        {
            UpdateReminigTime();
        }
    }

    protected void UpdateReminigTime()
    {
        double userRemainingSecondsToElderTeleport = DataHelper.GetUserRemainingSecondsToElderTeleport();
        // Zero or negative remaining time counts as ready. Setting IsDone here ends the per-frame
        // updates.
        if (userRemainingSecondsToElderTeleport <= 0)
        {
            Text = string.Format(_readyText, GetItemName());
            IsDone = true;
        }
        else
        {
            Text = string.Format(_notReadyText, GetItemName(), GetTimerText(userRemainingSecondsToElderTeleport));
        }
    }

    /// <summary>
    /// The timer and item name are wrapped in a color tag and closed with [-]. Subclasses can
    /// change the color through ItemColor.
    /// </summary>
    protected virtual string GetTimerText(double seconds)
    {
        return ItemColor + Helper.SecondsToString(seconds, " ") + "[-]";
    }

    protected virtual string GetItemName()
    {
        return ItemColor + Language.Items.Name[_item.Id].Value + "[-]";
    }
}
