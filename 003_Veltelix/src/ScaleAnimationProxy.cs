/*
 * Writes Value to the object's local scale. In play mode, each axis not flagged constant is
 * multiplied by the inherited _scaleFactor; in edit mode Value is used as is.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleAnimationProxy : BaseAnimationProxy
{
    public Vector3 Value;
    public bool ConstantX;

    public bool ConstantY;

    public bool ConstantZ;

    private Transform _transform;

    protected override void ApplyValue()
    {
        // The transform is looked up once and cached for later calls.
        if (!_transform)
        {
            _transform = transform;
        }

        // Vector3 is a struct, so scaling this copy leaves Value untouched; e.g. Value (2,1,1),
        // factor 0.5 on all axes, ConstantY set gives (1,1,0.5).
        var otherValue = Value;
        if (Application.isPlaying)
        {
            if (!ConstantX)
            {
                otherValue.x *= _scaleFactor.x;
            }

            if (!ConstantY)
            {
                otherValue.y *= _scaleFactor.y;
            }

            if (!ConstantZ)
            {
                otherValue.z *= _scaleFactor.z;
            }
        }

        _transform.localScale = otherValue;
    }
}
