/*
 * Static content of the cost info dialog. Its button plays a close sound and goes back, and
 * children are placed under the child named Message.
 */
using UnityEngine;
using EZData;

public class ElderTeleportInfoDialogContent : DynamicControl
{
    public ElderTeleportInfoDialogContent() : base("World/ElderTeleport/ElderTeleportInfoDialogContent")
    {
    }

    public void ButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
        PanelManager.Back();
    }

    public override Transform ContentTransform
    {
        get
        {
            return Find("Message");
        }
    }
}
