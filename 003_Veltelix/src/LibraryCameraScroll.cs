/*
 * Eases the camera's local height toward a value picked from a scroll fraction and keeps the
 * camera aimed at target every frame. ResetCameraPosition jumps straight to the top position
 * instead of easing.
 */
using UnityEngine;

public class LibraryCameraScroll : MonoBehaviour
{
    public Transform target;

    private float _newPosition;
    private Vector3 _newPosVector3;
    private float _velocity;
    private Vector2 _bounds = new Vector2(-2f, 2.2f);

    private void Start()
    {
        SetCameraPosition(0f);
    }

    private void Update()
    {
        if (transform.localPosition != _newPosVector3)
            transform.localPosition = Vector3.Lerp(transform.localPosition,
                _newPosVector3, 5f * Time.deltaTime);

        transform.LookAt(target);
    }

    public void SetCameraPosition(float scrollDrag)
    {
        // Lerp clamps the fraction and maps 0 to the upper bound 2.2, 1 to -2, and 0.5 to 0.1.
        _newPosition = Mathf.Lerp(_bounds.y, _bounds.x, scrollDrag);
        _newPosVector3 = new Vector3(transform.localPosition.x, _newPosition, transform.localPosition.z);
    }

    public void ResetCameraPosition()
    {
        SetCameraPosition(0f);
        transform.localPosition = _newPosVector3;
        transform.LookAt(target);
    }
}
