/// <summary>
/// A widget over the city or world map (the top bar, map buttons): it slides away while the map
/// is shown full screen.
/// </summary>
public class OutdoorMapControl : WidgetControl
{
}
