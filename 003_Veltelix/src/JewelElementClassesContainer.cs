/*
 * Lays out one JewelElementClassBlock per material class, in a fixed order from Simple to
 * Legendary, horizontally under the "jewels" child, with a spacer between neighbours. Each block's
 * Clicked is relayed unchanged through this container's own Clicked.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class JewelElementClassesContainer : DynamicControl
{
  private readonly Data.StoneData _stoneData;

  public Parameter3Handler<Data.StoneData, MaterialClassType, int> Clicked;

  public JewelElementClassesContainer(Data.StoneData data)
    : base("BuildingsPanel/Jewelry/Safe/JewelElementClassesContainer")
  {
    _stoneData = data;
    _layoutType = LayoutType.Horizontal;
  }

  public override Transform ContentTransform
  {
    get
    {
      return Instance.transform.Find("jewels");
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    var classes = new[]
    {
      MaterialClassType.Simple,
      MaterialClassType.Usual,
      MaterialClassType.Unusual,
      MaterialClassType.Magic,
      MaterialClassType.Epic,
      MaterialClassType.Legendary
    };

    for (var i = 0; i < classes.Length; i++)
    {
      var cls = classes[i];
      var count = 0;
      // A class missing from Classes ends with count 0, which gives a dimmed, inert block.
      _stoneData.Classes.TryGetValue(cls, out count);

      var jewelElementClassBlock = IoCSetup.Resolve<JewelElementClassBlock>(_stoneData, cls, count);
      jewelElementClassBlock.Clicked += ClickedHandler;
      AddChild(jewelElementClassBlock);

      // Spacers go only between blocks: six blocks and five spacers, each GetSpacingWidth() wide
      // and 2 high.
      if (i < classes.Length - 1)
      {
        AddChild(new SpacingControl(GetSpacingWidth(), 2));
      }
    }
  }

  protected virtual int GetSpacingWidth()
  {
    return 40;
  }

  private void ClickedHandler(Data.StoneData stoneData, MaterialClassType classType, int count)
  {
    if (Clicked != null)
    {
      Clicked(stoneData, classType, count);
    }
  }
}
