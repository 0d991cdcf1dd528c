/*
 * Shows the full length of the teleport cooldown, not a live countdown. On creation it reads the
 * cooldown in days from the game dictionary and formats it once into the bound time text.
 */
using EZData;

public class ElderTeleportConfirmTimer : DynamicControl
{
    private readonly Property<string> _privateElderTeleportTimeProperty = new Property<string>();

    public ElderTeleportConfirmTimer() : base("World/ElderTeleport/ConfirmDialog/ElderTeleportConfirmTimerBlock")
    {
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

    protected override void CreateControls()
    {
        base.CreateControls();
        // The constant is in days and is converted to seconds before formatting. For example, 2
        // days gives 2 × 24 × 3600 = 172800 seconds, which is passed to SecondsToString with a
        // space separator.
        float constant = CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.ELDER_TELEPORT_COOLDOWN_DAYS);
        ElderTeleportTime = Helper.SecondsToString(constant * 24f * 3600f, " ");
    }
}
