using System;

/// <summary>
/// A map position (X, Y in a kingdom Z) or a size in pixels (X wide, Y high). Two points with the same
/// coordinates are equal, so a point can key a dictionary.
/// </summary>
public class Point
{
	public int X;
	public int Y;
	public int Z;

	public Point()
	{
	}

	public Point(int x, int y)
	{
		X = x;
		Y = y;
	}

	public Point(int x, int y, int z)
	{
		X = x;
		Y = y;
		Z = z;
	}

	public Point(Point point)
	{
		X = point.X;
		Y = point.Y;
		Z = point.Z;
	}

	public bool IsEmpty
	{
		get { return X == 0 && Y == 0 && Z == 0; }
	}

	public int SqrDistanceTo(Point point)
	{
		int dx = X - point.X;
		int dy = Y - point.Y;
		return dx * dx + dy * dy;
	}

	public float DistanceTo(Point point)
	{
		return (float)Math.Sqrt(SqrDistanceTo(point));
	}

	/// <summary>
	/// A kingdom is a staggered map of diamond cells (odd rows half a cell to the right). This
	/// gives the cell on the square grid along the diamond's sides, where the neighbours of a cell
	/// differ by one in X or Y; the kingdom Z stays.
	/// </summary>
	public Point FromMapCoordinate()
	{
		return new Point(X + FloorHalf(Y + 1), FloorHalf(Y) - X, Z);
	}

	/// <summary>
	/// The map cell of a square-grid cell; the inverse of FromMapCoordinate.
	/// </summary>
	public Point ToMapCoordinate()
	{
		int y = X + Y;
		return new Point(X - FloorHalf(y + 1), y, Z);
	}

	static int FloorHalf(int value)
	{
		return value >= 0 ? value / 2 : (value - 1) / 2;
	}

	public override bool Equals(object obj)
	{
		var point = obj as Point;
		return !ReferenceEquals(point, null) && point.X == X && point.Y == Y && point.Z == Z;
	}

	public override int GetHashCode()
	{
		return (X * 397 ^ Y) * 397 ^ Z;
	}

	public static bool operator ==(Point a, Point b)
	{
		if (ReferenceEquals(a, b))
			return true;
		if (ReferenceEquals(a, null))
			return false;
		return a.Equals(b);
	}

	public static bool operator !=(Point a, Point b)
	{
		return !(a == b);
	}

	public override string ToString()
	{
		return string.Format("{0}:{1}:{2}", X, Y, Z);
	}
}
