/*
 * An integer requirement type and its required value, both set only in the constructor.
 */
namespace DictionaryInfo
{
  public class BaseRequirement
  {
    public BaseRequirement(int type, int value)
    {
      Type = type;
      Value = value;
    }

    public int Type { get; private set; }

    public int Value { get; private set; }
  }
}
