/*
 * Holds a Vector3 position in a readonly EZData property, exposed both as the property object and
 * as a plain Vector3 wrapper that reads and writes through it.
 */
using EZData;
using UnityEngine;

namespace Assets.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Blocks.BlacksmithBlocks.Storehouse
{
  public class NoItemBlock : DynamicControl
  {
    private readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();

    public NoItemBlock(string prefab) : base(prefab)
    {
    }

    public override Point PreferableSize
    {
      // The same fixed size is returned on every call, whatever the block contains.
      get { return new Point(768, 0, 0); }
    }

    public Property<Vector3> PositionProperty
    {
      get { return _privatePositionProperty; }
    }

    public Vector3 Position
    {
      get { return PositionProperty.GetValue(); }
      set { PositionProperty.SetValue(value); }
    }
  }
}
