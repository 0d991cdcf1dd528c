/*
 * Shown for a kingdom that is still too young for the teleport. It formats a message naming the
 * teleport item and counts down the kingdom's remaining time every frame. When the time runs out,
 * it stops updating the timer and assigns the world location back into Data instead.
 */
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class EmptyLocationMoveKingdomWithTimer : DynamicControl
{
    /// <summary>
    /// The kingdom whose remaining time is queried on every frame. It is fixed at construction.
    /// </summary>
    private readonly int _kingdomId;
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateElderTeleportTimeProperty = new Property<string>();

    public EmptyLocationMoveKingdomWithTimer(int kingdomId) : base("World/ElderTeleport/EmptyLocationYoungKingdomWithTimer")
    {
        _kingdomId = kingdomId;
    }

    public Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }



    public Property<string> ElderTeleportTimeProperty
    {
        get
        {
            return _privateElderTeleportTimeProperty;
        }
    }

    public string ElderTeleportTime
    {
        get
        {
            return ElderTeleportTimeProperty.GetValue();
        }
        set
        {
            ElderTeleportTimeProperty.SetValue(value);
        }
    }

    public void ButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
        PanelManager.Back();
    }

    public override Transform ContentTransform
    {
        get
        {
            return Find("Message");
        }
    }

    protected virtual string ItemColor
    {
        get
        {
            return "[ffe49c]";
        }
    }

    protected override void CreateControls()
    {
        // The text is filled before base.CreateControls runs, so the message is already set when
        // the base builds its controls.
        DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo(Braredex.Vikings.Server.API.Dictionary.ItemType.ELDER_TELEPORT, false);
        Text = string.Format(Language.TeleportToOldKingdoms_Dialog.ConditionsUnderWhichCityCanNotTransferred, ItemColor + Language.Items.Name[itemInfo.Id].Value + "[-]");
        base.CreateControls();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        UpdateYoungKingdomTime();
    }

    private void UpdateYoungKingdomTime()
    {
        double reminingSecondsToElderTeleport = DataHelper.GetKingdomRemainingSecondsToElderTeleport(_kingdomId);
        // Zero or less means the kingdom is old enough. The timer text is left as it was, and the
        // location is reassigned to itself, which sets that Data value again.
        if (reminingSecondsToElderTeleport <= 0.0)
        {
            Data.WorldLocation = Data.WorldLocation;
        }
        else
        {
            // Any positive remainder is formatted with a space separator and replaces the shown
            // time on every frame.
            ElderTeleportTime = Helper.SecondsToString(reminingSecondsToElderTeleport, " ");
        }
    }
}
