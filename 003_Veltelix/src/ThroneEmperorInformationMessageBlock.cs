/// <summary>
/// A message block that shows the given text in the throne presents information prefab.
/// </summary>
public class ThroneEmperorInformationMessageBlock : MessageBlock
{
  public ThroneEmperorInformationMessageBlock(string text)
    : base(text, "WorldThrone/Presents/ThroneEmperorInformationMessageBlock")
  {
  }
}
