/// <summary>
/// Vertical placement against the screen: its top, centre or bottom, or the edges of the game area
/// between the top and bottom panels.
/// </summary>
public enum VerticalAnchor
{
	Top,
	Center,
	Bottom,
	GameTop,
	GameBottom
}
