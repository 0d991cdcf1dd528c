/*
 * Crafting ingredient made of a material type, its class and the required count. All three can be
 * changed after construction.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
  public class MaterialCraftElement
  {
    public MaterialCraftElement(MaterialType type, MaterialClassType classType, int count)
    {
      Class = classType;
      Type = type;
      Count = count;
    }

    public MaterialClassType Class { get; set; }

    public MaterialType Type { get; set; }

    public int Count { get; set; }
  }
}
