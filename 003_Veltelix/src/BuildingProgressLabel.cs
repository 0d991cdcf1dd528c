using UnityEngine;

public class BuildingProgressLabel : MonoBehaviour
{
    /// <summary>
    /// Scale follows zoom linearly, e.g. zoom 1000 gives about 1.067 on X and Y.
    /// </summary>
    private const float scaleCoef = 0.001067f;
    private float _lastZoom;

    void Update()
    {
        // Exact float compare is fine here because the value is only copied, never computed.
        if (this._lastZoom == CityView_v2.Instance.currentCameraZoom)
            return; //no need to update
        
        this._lastZoom = CityView_v2.Instance.currentCameraZoom;
        
        // define a new scale coef, based on the current in-game camera zoom
        var newScale = new Vector3(this._lastZoom * scaleCoef, this._lastZoom * scaleCoef, 1);
        
        // update the label object scale
        this.transform.localScale = Vector3.Scale(newScale, Vector3.one);
    }
}
