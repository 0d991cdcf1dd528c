/*
 * Swings the camera's roll back and forth as a sine wave while enabled, and resets the roll to
 * zero on enable and disable.
 */
using UnityEngine;

public class CameraFloatEffect : MonoBehaviour
{
    public float Angle = 2.0f;
    public float Period = 2.0f;
    private float currentTime;

    void OnEnable()
    {
        this.currentTime = 0;
        CameraHelper.Instance.SetRotation(0);
    }

    void OnDisable()
    {
        if (CameraHelper.Instance != null)
        {
            CameraHelper.Instance.SetRotation(0);
        }
    }

    void Update()
    {
        this.currentTime += Time.deltaTime;
        if (this.currentTime > this.Period)
        {
            // Subtracting the period keeps the leftover time, so the wave stays in phase. For
            // example, with a Period of 2 and a time of 2.1, the time becomes 0.1.
            this.currentTime -= this.Period;
        }

        CameraHelper.Instance.SetRotation(this.Angle * Mathf.Sin(2.0f * Mathf.PI * this.currentTime / this.Period));
    }
}
