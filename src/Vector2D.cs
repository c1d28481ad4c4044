/// <summary>
/// Holds two doubles, set from arguments that default to zero, from a PolygonPoint's two fields, or
/// from another Vector2D.
/// </summary>
public struct Vector2D
{
    public double X;
    public double Y;

    public Vector2D(double x = 0d, double y = 0d)
    {
        X = x;
        Y = y;
    }

    public Vector2D(PolygonPoint point)
    {
        X = point.KGCNMFBALHO;
        Y = point.DGJMMHNJMED;
    }

    public Vector2D(Vector2D other)
    {
        X = other.X;
        Y = other.Y;
    }
}
