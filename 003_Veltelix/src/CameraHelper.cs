/*
 * Wraps a rig transform and its child TargetCamera behind a singleton. The rig's own transform
 * holds position and tilt. The camera's local z offset sets the distance, and its local z rotation
 * sets the roll. Until Awake registers a component, Instance falls back to FindObjectOfType.
 */
using UnityEngine;

public class CameraHelper : MonoBehaviour
{
    private static CameraHelper _instance = null;

    public static CameraHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CameraHelper>();
            }

            return _instance;
        }
    }

    public void SetOpaqueRendering(bool isNoDistance)
    {
    }

    private void Awake()
    {
        _instance = this;
    }

    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Vector3 localEulerAngles
    {
        get { return transform.localEulerAngles; }
        set { transform.localEulerAngles = value; }
    }

    public float CameraDistance
    {
        // Distance is the camera's local offset along negative z, so a distance of 10 puts the
        // camera at local z = -10.
        get { return -TargetCamera.transform.localPosition.z; }
        set
        {
            Vector3 position = TargetCamera.transform.localPosition;
            position.z = -value;
            TargetCamera.transform.localPosition = position;
        }
    }

    public void SetOrthographic(bool p, float farClip = 4000f)
    {
        TargetCamera.orthographic = p;
        TargetCamera.transparencySortMode = TransparencySortMode.Orthographic;
        if (p) // for no distance camera overlay 
        {
            // A negative near plane is allowed in orthographic mode, and it keeps geometry up to
            // 2000 units behind the camera inside the view volume.
            TargetCamera.nearClipPlane = -2000;
            TargetCamera.farClipPlane = farClip;
        }
        else
        {
            TargetCamera.nearClipPlane = 0.2f;
            TargetCamera.farClipPlane = farClip;
        }
    }

    public void SetFieldOfView(float FieldOfView)
    {
        TargetCamera.fieldOfView = FieldOfView;
    }

    public void SetAngle(float CameraAngle)
    {
        // The angle is negated on x, so a CameraAngle of 30 gives the rig a local x rotation of
        // -30 degrees.
        transform.localEulerAngles = new Vector3(-CameraAngle, 0, 0);
    }

    public void SetPosition(Vector2 position)
    {
        // The Vector2 converts with z set to 0, so this call also moves the rig onto the z = 0
        // plane.
        transform.position = position;
    }

    public float OrthographicSize
    {
        get { return TargetCamera.orthographicSize; }
        set { TargetCamera.orthographicSize = value; }
    }

    public Camera TargetCamera;

    internal void SetRotation(float rotation)
    {
        // This overwrites the camera's whole local rotation, so any x or y rotation on the camera
        // itself is cleared. Tilt lives on the rig through SetAngle.
        TargetCamera.transform.localEulerAngles = new Vector3(0, 0, rotation);
    }
}
