/*
 * Shows or hides this object whenever a panel opens or closes, following PanelManager's scene
 * visibility.
 */
using UnityEngine;

public class RightButtonsEnableSwitcher : MonoBehaviour
{
    private void Start()
    {
        PanelManager.Instance.PanelOpened += Switch;
        PanelManager.Instance.PanelClosed += Switch;
    }

    private void Switch(DynamicControl panelControl)
    {
        var isShow = PanelManager.Instance.IsSceneVisible;
        // When show tweens are on and the scene is now hidden, a DynamicPanel delays the update
        // until its open tween finishes. For other controls the object is left unchanged.
        if (PanelManager.Instance.EnableShowTween && (!isShow))
        {
            var dynamicPanel = panelControl as DynamicPanel;
            if (dynamicPanel != null)
                dynamicPanel.OpenTweenDone += () => gameObject.SetActive(PanelManager.Instance.IsSceneVisible);
        }
        else
            gameObject.SetActive(isShow);
    }
}
