/*
 * Returns a zero hint offset; the method is virtual so that a subclass can supply another one.
 */
using UnityEngine;

public class SpeedupPanelHelper
{
    public virtual Vector3 GetHintOffset()
    {
        return new Vector3(0, 0, 0);
    }
}
