/*
 * Keeps this renderer's material render queue at the queue of a UI widget's draw call plus Offset,
 * so the object draws in step with that widget. The renderer is hidden whenever there is no
 * renderer, material, widget or active draw call to follow. The queue is refreshed in LateUpdate,
 * or, with UpdateBeforeAnimation, from a coroutine that resumes every frame after Update.
 */
using System.Collections;
using UnityEngine;

public class RenderQueueWidgetSwitcher : MonoBehaviour
{
    public UIWidget Target;
    public int Offset;
    public bool isAutoCheck;

    [Tooltip("Update before animation to prevent animated material overriding")]
    public bool UpdateBeforeAnimation;

    private Renderer _renderer;
    private Material _material;
    private IEnumerator _preAnimationUpdate;

    private int _prevRenderQ = -1;

    /// <summary>
    /// Takes the nearest ancestor carrying a UIWidget, and does so only when no Target was
    /// assigned.
    /// </summary>
    private void AutoCheckForTargetPanel()
    {
        if (Target == null)
        {
            for (Transform parentTransform = transform.parent; parentTransform != null; parentTransform = parentTransform.parent)
            {
                UIWidget panel = parentTransform.GetComponent<UIWidget>();
                if (panel != null)
                {
                    Target = panel;
                    break;
                }
            }
        }
    }

    private bool CheckIsNeedDisableRenderer()
    {
        bool disableRenderer = _renderer == null || _material == null || Target == null ||
                               Target.drawCall == null || !Target.drawCall.gameObject.activeInHierarchy;

        if (_renderer)
        {
            _renderer.enabled = !disableRenderer;
        }

        return disableRenderer;
    }

    private void Start()
    {
        _renderer = GetComponent<Renderer>();
        if (_renderer == null)
        {
            return;
        }

        if (isAutoCheck)
        {
            AutoCheckForTargetPanel();
        }

        // Reading .material gives this renderer its own copy, so changing its queue leaves other
        // users of the asset alone.
        _material = _renderer.material;
    }

    private void OnEnable()
    {
        if (isAutoCheck)
        {
            AutoCheckForTargetPanel();
        }

        // On the first enable this runs before Start, while _renderer is still null, so it only
        // reports and changes nothing.
        CheckIsNeedDisableRenderer();

        if (UpdateBeforeAnimation)
        {
            StartCoroutine(_preAnimationUpdate = OnPreAnimationUpdate());
        }
    }

    private void OnDisable()
    {
        if (_preAnimationUpdate != null)
        {
            StopCoroutine(_preAnimationUpdate);
            _preAnimationUpdate = null;
        }
    }

    private IEnumerator OnPreAnimationUpdate()
    {
        while (true)
        {
            yield return null;
            UpdateRenderQueue();
        }
    }

    private void LateUpdate()
    {
        if (UpdateBeforeAnimation)
        {
            return;
        }

        UpdateRenderQueue();
    }

    private void UpdateRenderQueue()
    {
        if (CheckIsNeedDisableRenderer())
        {
            return;
        }

        var targetRenderQ = Target.drawCall.renderQueue;
        // Skips the write when nothing has changed; for example, a draw-call queue of 3000 with
        // Offset 2 writes 3002 once.
        if (targetRenderQ + Offset == _prevRenderQ)
        {
            return;
        }

        _prevRenderQ = targetRenderQ + Offset;
        _material.renderQueue = _prevRenderQ;
    }
}
