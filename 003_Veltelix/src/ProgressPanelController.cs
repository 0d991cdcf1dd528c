/*
 * Keeps this UIPanel spanning the screen width above the bottom panel, redoing layout only when
 * Screen.width changes.
 */
using UnityEngine;

public class ProgressPanelController : MonoBehaviour 
{
	int _width;
	void Update () 
	{
		if (_width == Screen.width)
			return;
		if (!PanelManager.Instance)
			return;
		UIPanel panel = GetComponent<UIPanel>();
		if(!panel)
			return;
		// Cached only after both checks pass, so missing pieces are retried next frame.
		_width = Screen.width;
		panel.transform.localPosition = new Vector3(-_width / 2, PanelManager.Instance.BottomPanelHeight);
		panel.transform.localScale = Vector3.one;
		panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
		panel.baseClipRegion = new Vector4(_width/2, PanelManager.Instance.BottomPanelHeight/2, _width, PanelManager.Instance.BottomPanelHeight);
	}
}
