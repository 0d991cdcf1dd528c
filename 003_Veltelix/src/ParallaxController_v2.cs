/*
 * Each LateUpdate moves this object by the camera's offset from the city view's left and top
 * edges, multiplied by Scale, at z = 0.
 */
using UnityEngine;

public class ParallaxController_v2 : MonoBehaviour
{
    public float Scale;

    [System.NonSerialized]
    public ICityView ic;

    // Use this for initialization
    void Start()
    {
        if (ic == null)
        {
            // Falls back to a CityView_v2 in the scene when ic was not assigned.
            ic = FindObjectOfType<CityView_v2>();
        }
    }

    void LateUpdate()
    {
        Vector3 v = ic.CurrentCameraPosition;
        gameObject.transform.position = new Vector3((v.x - ic.GetLeftPosition()) * Scale, (v.y - ic.GetTopPosition()) * Scale, 0f);
    }
}
