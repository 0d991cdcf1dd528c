/*
 * Unity component that forwards a request to open the boost panel to PanelManager.
 */
using UnityEngine;

public class BoostPanelHelper : MonoBehaviour
{
    public BoostPanelHelper()
    {
    }

    public void OpenBoostPanel()
    {
        PanelManager.OpenBoostPanel();
    }
}
