/*
 * Stands in a scroll for one stone, with a height known up front and its tile built only on
 * demand. Create builds a JewelStashElementTile once and relays its Clicked; Remove detaches and
 * cleans the tile so a later Create can rebuild it.
 */
using UnityEngine;

public class JewelStashElement : DynamicControl
{
  protected readonly int bootsCount;
  protected JewelStashElementTile _tile;

  public JewelStashElement(Data.StoneData data)
    : base(null)
  {
    StoneData = data;
    // Expects Boosts to have a Simple entry; its length is the number of boost rows.
    bootsCount = StoneData.Stone.Boosts[Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Simple].Count;
  }

  public Parameter3Handler<Data.StoneData, Braredex.Vikings.Server.API.Dictionary.MaterialClassType, int> Clicked;

  public Data.StoneData StoneData { get; private set; }

  public override Point PreferableSize
  {
    get
    {
      // The height grows by 83 per boost row: with 3 rows it is 207 + 249 = 456.
      return new Point(768, 207 + 83 * bootsCount);
    }
  }

  public virtual void Create()
  {
    if (_tile != null)
    {
      return;
    }

    _tile = new JewelStashElementTile(StoneData);
    _tile.Clicked += ClickedHandler;
    AddChild(_tile);
    Update();
  }

  public virtual void Remove()
  {
    if (_tile == null)
    {
      return;
    }
    _tile.Clicked -= ClickedHandler;
    _tile.Clean();
    _tile = null;
  }

  protected void ClickedHandler(Data.StoneData stoneData, Braredex.Vikings.Server.API.Dictionary.MaterialClassType classType, int count)
  {
    if (Clicked != null)
    {
      Clicked(stoneData, classType, count);
    }
  }
}
