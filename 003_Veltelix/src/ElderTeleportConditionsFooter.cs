/*
 * Footer button for the elder teleport conditions view: plays the close sound and steps back one
 * panel.
 */
using UnityEngine;

public class ElderTeleportConditionsFooter : DynamicControl
{
	public ElderTeleportConditionsFooter()
		: base("World/ElderTeleport/ElderTeleportConditionsFooter")
	{
	}

	public void ButtonClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
		PanelManager.Back();
	}
}
