/*
 * A vertical content block that adds only a bindable Position vector and passes its prefab path to
 * the base together with a fixed 768.
 */
using UnityEngine;

public class NoItemBlock : VerticalDynamicContent
{
    #region Bind properties

    private readonly EZData.Property<Vector3> _privatePositionProperty = new EZData.Property<Vector3>();

    public EZData.Property<Vector3> PositionProperty
    {
        get { return _privatePositionProperty; }
    }

    public Vector3 Position
    {
        get { return PositionProperty.GetValue(); }
        set { PositionProperty.SetValue(value); }
    }

    #endregion

    public NoItemBlock(string prefab) : base(prefab, 768)
    {
    }
}
