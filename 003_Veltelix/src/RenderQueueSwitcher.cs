/*
 * Applies a fixed render queue, sorting order and optional sorting layer to this object's renderer
 * every frame, in edit mode as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQueueSwitcher : MonoBehaviour
{
    public int queue;
    public int order;
    public string LayerName;

    private Renderer _renderer;

    private void Start()
    {
        ApplyValues();
    }

    private void Update()
    {
        ApplyValues();
    }

    private void ApplyValues()
    {
        if (!_renderer)
        {
            _renderer = GetComponent<Renderer>();
        }

        if (!_renderer)
        {
            return;
        }

        if (!string.IsNullOrEmpty(LayerName))
        {
            _renderer.sortingLayerName = LayerName;
        }

        // The queue is set on the shared material, so every renderer using that material gets it.
        _renderer.sharedMaterial.renderQueue = queue;
        _renderer.sortingOrder = order;
    }
}
