/// <summary>
/// Holds an integer 2D point with value equality over X and Y, built from longs, doubles or another
/// point.
/// </summary>
public struct PolygonPoint
{
	public long X;

	public long Y;

	public PolygonPoint(long x, long y)
	{
		this.X = x;
		this.Y = y;
	}

	public PolygonPoint(double x, double y)
	{
		// The cast truncates toward zero, so (2.7, -2.7) becomes (2, -2).
		X = (long)x;
		Y = (long)y;
	}

	public PolygonPoint(PolygonPoint point)
	{
		X = point.X;
		Y = point.Y;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public static bool operator !=(PolygonPoint left, PolygonPoint right)
	{
		// True exactly when == is false.
		return left.X != right.X || !(left.Y == right.Y);
	}

	public static bool operator ==(PolygonPoint left, PolygonPoint right)
	{
		return left.X == right.X && left.Y == right.Y;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		// Objects of any other type compare unequal.
		if (obj is PolygonPoint)
		{
			PolygonPoint other = (PolygonPoint)obj;
			return X == other.X && Y == other.Y;
		}
		return false;
	}
}
