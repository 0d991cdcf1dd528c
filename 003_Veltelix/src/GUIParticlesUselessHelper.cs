/*
 * On start, cancels the combined root and panel scale by setting the inverse local scale, so a
 * combined scale of 2 gives 0.5. It then places the object at world y of -1 with local x of 0.
 */
using UnityEngine;

public class GUIParticlesUselessHelper : MonoBehaviour
{
    void Start()
    {
        Vector3 uiScale = transform.root.localScale;
        uiScale *= PanelManager.Instance.Scale;
        transform.localScale = new Vector3(1 / uiScale.x, 1 / uiScale.y, 1 / uiScale.z);
        transform.position = new Vector3(0, -1, 0);

        Vector3 pos = transform.localPosition;
        pos.x = 0;
        transform.localPosition = pos;

        CoreBase.Log("GUIParticlesUselessHelper new position global:" + transform.position + " local: " + transform.localPosition);
    }
}
