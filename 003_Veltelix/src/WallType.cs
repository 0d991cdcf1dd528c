/// <summary>
/// The shapes of alliance city wall pieces on the map; each has its own prefab and pool.
/// </summary>
public enum WallType
{
	Line,
	Corner,
	CornerIn,
	DoubleCorner,
	DoubleCornerIn,
}
