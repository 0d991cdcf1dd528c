/*
 * Places this object at a screen edge or the center in local units. It recomputes only when the
 * panel scale, the chosen anchors or the screen height change. ExecuteInEditMode makes it run in
 * the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PanelManagerAnchor : MonoBehaviour
{
    public HorizontalAnchor Horizontal;
    public VerticalAnchor Vertical;

    private float _scale;
    private int _lastHeight;

    HorizontalAnchor _lastHorizontal;
    VerticalAnchor _lastVertical;

	void Update()
	{
	    if (!PanelManager.Instance)
	        return;
        if (Mathf.Approximately(_scale, PanelManager.Instance.Scale) && _lastHorizontal == Horizontal && _lastVertical == Vertical && _lastHeight == Screen.height)
            return;
	    if (transform == null)
	        return;

	    _lastHeight = Screen.height;

        _scale = PanelManager.Instance.Scale;
        
        _lastHorizontal = Horizontal;
        _lastVertical = Vertical;
		
		var position = transform.localPosition;
		
		switch (Horizontal)
		{
		    case HorizontalAnchor.Left:
		        position.x = -384f;
		        break;
		    case HorizontalAnchor.Center:
		        position.x = 0;
		        break;
		    case HorizontalAnchor.Right:
		        position.x = 384f;
		        break;
		}

        // Screen height in scaled units, with half of it as the edge offset; for example, height
        // 1536 at scale 2 gives 768, so Top is 384 and GameTop is 384 minus UpPanelHeight.
        float screenKoeff = Screen.height / _scale;

		switch (Vertical)
		{
		    case VerticalAnchor.Top:
		        position.y = screenKoeff / 2;
		        break;
            case VerticalAnchor.GameTop:
                position.y = screenKoeff / 2 - PanelManager.Instance.UpPanelHeight;
                 break;
		    case VerticalAnchor.Center:
		        position.y = 0;
		        break;
            case VerticalAnchor.GameBottom:
                position.y = -screenKoeff / 2 + PanelManager.Instance.BottomPanelHeight;
                break;
		    case VerticalAnchor.Bottom:
		        position.y = -screenKoeff / 2;
		        break;
		}

		// Both coordinates are rounded to whole units before they are applied.
		position.x = Mathf.Round(position.x);
		position.y = Mathf.Round(position.y);

        transform.localPosition = position;
	}
}
