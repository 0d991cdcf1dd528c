/*
 * A confirm message that loads the alert block prefab in place of the default message block.
 */
using EZData;

public class ElderTeleportConfirmAlert : ElderTeleportConfirmMessage
{
    public ElderTeleportConfirmAlert(string message) : base(message, "World/ElderTeleport/ConfirmDialog/ElderTeleportConfirmAlertBlock")
    {
    }
}
