/// <summary>
/// The spinner over a location whose data is still being requested.
/// </summary>
public class LocationUIWaiter : LocationUIBase
{
}
