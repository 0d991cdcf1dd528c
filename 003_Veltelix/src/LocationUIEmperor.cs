/// <summary>
/// The crown over the emperor's city.
/// </summary>
public class LocationUIEmperor : LocationUIBase
{
}
