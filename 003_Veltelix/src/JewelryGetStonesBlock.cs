/*
 * Info block on the given prefab, or on the stones info prefab when none is given. Its close click
 * plays a sound and goes back one panel.
 */
using UnityEngine;

public class JewelryGetStonesBlock : DynamicControl
{
	public JewelryGetStonesBlock(string prefab = null) : base(prefab ?? "BuildingsPanel/Jewelry/JewelryGetStonesInfo")
	{
	}

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
        PanelManager.Back();
    }

}
