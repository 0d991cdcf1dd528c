/*
 * Places its object by a bound flag: y 270 when true, 100 when false, x and z zero.
 */
using System;
using UnityEngine;

[Serializable]
public class NotificationWidgetPositionBinding : NguiBooleanBinding
{
    protected override void ApplyNewValue(bool newValue)
    {
        gameObject.transform.localPosition = new Vector3(0f, newValue ? 270f : 100f, 0f);
    }
}
