/*
 * Copies the alpha of a UI widget into the _ExternalAlpha shader property of every child renderer
 * whose material has it. It rewrites only when the alpha has changed since the last pass.
 */
using UnityEngine;

public class RenderAlphaFromWidget : MonoBehaviour
{
    public UIWidget Widget;

    private Renderer[] _renderers;
    private float _lastAlpha = -1f;

    protected void Start()
    {
        if (!Widget)
        {
            return;
        }

        SetAlpha();
    }

    protected void LateUpdate()
    {
        if (!Widget)
        {
            return;
        }

        var alpha = Widget.alpha;
        if (Mathf.Approximately(alpha, _lastAlpha))
        {
            return;
        }

        SetAlpha();
    }

    protected void SetAlpha()
    {
        var alpha = Widget.alpha;
        if (_renderers == null)
        {
            _renderers = GetComponentsInChildren<Renderer>();
        }

        for (var i = 0; i < _renderers.Length; i++)
        {
            var r = _renderers[i];

            if (!r)
            {
                // A destroyed child invalidates the cached list, so the list is rebuilt and the
                // pass restarted.
                _renderers = null;
                SetAlpha();
                return;
            }

            if (!r.sharedMaterial)
            {
                continue;
            }

            if (!r.sharedMaterial.HasProperty("_ExternalAlpha"))
            {
                continue;
            }

            // The property check uses sharedMaterial, so only renderers that use the property get
            // a per-renderer material copy from .material.
            r.material.SetFloat("_ExternalAlpha", alpha);
        }

        _lastAlpha = alpha;
    }
}
