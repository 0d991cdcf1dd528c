/*
 * Hex colour strings, without a leading hash, for resource statistics tiles.
 */
namespace Veltelix {
public class ResourceStatisticsTileConst
{
  public const string RedColor = "8e0802";
  public const string GreenColor = "553615";
}
}
