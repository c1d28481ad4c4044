// Stand-in for Clipper's ClipperOffset (renamed): offsets polygons and open paths by delta with square, round or miter joins.
using System;
using System.Collections.Generic;

public class PathOffsetter
{
    private readonly double miterLimit;
    private readonly double arcTolerance;
    private readonly List<List<PolygonPoint>> paths = new List<List<PolygonPoint>>();
    private readonly List<JoinShape> joins = new List<JoinShape>();
    private readonly List<OffsetEndType> ends = new List<OffsetEndType>();

    public PathOffsetter(double miterLimit, double arcTolerance)
    {
        this.miterLimit = Math.Max(miterLimit, 2.0);
        this.arcTolerance = arcTolerance > 0 ? arcTolerance : 0.25;
    }

    public void AddPath(List<PolygonPoint> path, JoinShape joinType, OffsetEndType endType)
    {
        List<PolygonPoint> clean = new List<PolygonPoint>();
        foreach (PolygonPoint p in path)
        {
            if (clean.Count == 0 || clean[clean.Count - 1] != p) clean.Add(p);
        }
        bool closed = endType == OffsetEndType.etClosedPolygon || endType == OffsetEndType.etClosedLine;
        if (closed && clean.Count > 1 && clean[0] == clean[clean.Count - 1]) clean.RemoveAt(clean.Count - 1);
        if (clean.Count == 0) return;
        paths.Add(clean);
        joins.Add(joinType);
        ends.Add(endType);
    }

    public void Execute(ref List<List<PolygonPoint>> solution, double delta)
    {
        solution = new List<List<PolygonPoint>>();
        for (int i = 0; i < paths.Count; i++)
        {
            List<PolygonPoint> path = paths[i];
            switch (ends[i])
            {
                case OffsetEndType.etClosedPolygon:
                    if (path.Count < 3)
                    {
                        if (delta > 0) solution.Add(OpenOutline(path, joins[i], OffsetEndType.etOpenRound, delta));
                        break;
                    }
                    // Counter-clockwise rings grow with a positive delta; clockwise ones are turned round first.
                    List<PolygonPoint> ring = new List<PolygonPoint>(path);
                    if (Area(ring) < 0) ring.Reverse();
                    solution.Add(OffsetRing(ring, joins[i], delta));
                    break;
                case OffsetEndType.etClosedLine:
                    if (delta <= 0) break;
                    List<PolygonPoint> line = new List<PolygonPoint>(path);
                    solution.Add(OffsetRing(line, joins[i], delta));
                    line.Reverse();
                    solution.Add(OffsetRing(line, joins[i], delta));
                    break;
                default:
                    if (delta > 0) solution.Add(OpenOutline(path, joins[i], ends[i], delta));
                    break;
            }
        }
    }

    private List<PolygonPoint> OffsetRing(List<PolygonPoint> ring, JoinShape join, double delta)
    {
        List<PolygonPoint> result = new List<PolygonPoint>();
        int n = ring.Count;
        for (int j = 0; j < n; j++)
        {
            PolygonPoint prev = ring[(j + n - 1) % n], cur = ring[j], next = ring[(j + 1) % n];
            AddJoin(result, cur, Normal(prev, cur), Normal(cur, next), join, delta);
        }
        return result;
    }

    // Walks along one side of the path, turns round its end, comes back along the other side.
    private List<PolygonPoint> OpenOutline(List<PolygonPoint> path, JoinShape join, OffsetEndType end, double delta)
    {
        List<PolygonPoint> result = new List<PolygonPoint>();
        if (path.Count == 1)
        {
            double[] n0 = { 1, 0 };
            if (end == OffsetEndType.etOpenButt) end = OffsetEndType.etOpenSquare;
            AddCap(result, path[0], n0, end, delta);
            AddCap(result, path[0], new[] { -n0[0], -n0[1] }, end, delta);
            return result;
        }
        List<PolygonPoint> back = new List<PolygonPoint>(path);
        back.Reverse();
        foreach (List<PolygonPoint> side in new[] { path, back })
        {
            for (int j = 1; j < side.Count - 1; j++)
            {
                AddJoin(result, side[j], Normal(side[j - 1], side[j]), Normal(side[j], side[j + 1]), join, delta);
            }
            AddCap(result, side[side.Count - 1], Normal(side[side.Count - 2], side[side.Count - 1]), end, delta);
        }
        return result;
    }

    // End cap at p, going from the side along normal to the opposite side.
    private void AddCap(List<PolygonPoint> result, PolygonPoint p, double[] normal, OffsetEndType end, double delta)
    {
        double[] forward = { -normal[1], normal[0] };
        if (end == OffsetEndType.etOpenButt)
        {
            result.Add(Point(p, normal[0] * delta, normal[1] * delta));
            result.Add(Point(p, -normal[0] * delta, -normal[1] * delta));
        }
        else if (end == OffsetEndType.etOpenSquare)
        {
            result.Add(Point(p, (normal[0] + forward[0]) * delta, (normal[1] + forward[1]) * delta));
            result.Add(Point(p, (forward[0] - normal[0]) * delta, (forward[1] - normal[1]) * delta));
        }
        else
        {
            AddArc(result, p, Math.Atan2(normal[1], normal[0]), Math.PI, delta);
        }
    }

    private void AddJoin(List<PolygonPoint> result, PolygonPoint p, double[] n1, double[] n2, JoinShape join, double delta)
    {
        double sin = n1[0] * n2[1] - n2[0] * n1[1], cos = n1[0] * n2[0] + n1[1] * n2[1];
        // Straight runs and concave corners take the point where the two offset edges meet (the two edge
        // ends when the corner is too sharp for that); convex corners get the join.
        if (Math.Abs(sin) < 1e-9 && cos > 0 || sin * delta < 0)
        {
            if (1 + cos > 0.1) result.Add(Point(p, (n1[0] + n2[0]) * delta / (1 + cos), (n1[1] + n2[1]) * delta / (1 + cos)));
            else
            {
                result.Add(Point(p, n1[0] * delta, n1[1] * delta));
                result.Add(Point(p, n2[0] * delta, n2[1] * delta));
            }
            return;
        }
        if (join == JoinShape.jtMiter && 1 + cos >= 2 / (miterLimit * miterLimit))
        {
            double q = delta / (1 + cos);
            result.Add(Point(p, (n1[0] + n2[0]) * q, (n1[1] + n2[1]) * q));
        }
        else if (join == JoinShape.jtRound)
        {
            AddArc(result, p, Math.Atan2(n1[1], n1[0]), Math.Atan2(sin, cos), delta);
        }
        else
        {
            // Square (and miters past the limit): cut the corner square to its bisector at distance delta.
            double t = Math.Tan(Math.Atan2(sin, cos) / 4);
            result.Add(Point(p, delta * (n1[0] - n1[1] * t), delta * (n1[1] + n1[0] * t)));
            result.Add(Point(p, delta * (n2[0] + n2[1] * t), delta * (n2[1] - n2[0] * t)));
        }
    }

    // Arc of radius |delta| round p from angle start through sweep (signed), steps set by the arc tolerance.
    private void AddArc(List<PolygonPoint> result, PolygonPoint p, double start, double sweep, double delta)
    {
        double r = Math.Abs(delta);
        double step = r <= arcTolerance ? Math.PI / 2 : 2 * Math.Acos(1 - arcTolerance / r);
        int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / step));
        for (int k = 0; k <= steps; k++)
        {
            double a = start + sweep * k / steps;
            result.Add(Point(p, Math.Cos(a) * delta, Math.Sin(a) * delta));
        }
    }

    // Unit normal on the right of the edge a->b (outward for a counter-clockwise ring).
    private static double[] Normal(PolygonPoint a, PolygonPoint b)
    {
        double dx = b.X - a.X, dy = b.Y - a.Y, len = Math.Sqrt(dx * dx + dy * dy);
        if (len == 0) return new double[] { 0, 0 };
        return new[] { dy / len, -dx / len };
    }

    private static PolygonPoint Point(PolygonPoint p, double dx, double dy)
    {
        return new PolygonPoint((long)Math.Round(p.X + dx), (long)Math.Round(p.Y + dy));
    }

    private static double Area(List<PolygonPoint> ring)
    {
        double a = 0;
        for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
        {
            a += ((double)ring[j].X + ring[i].X) * ((double)ring[j].Y - ring[i].Y);
        }
        return -a * 0.5;
    }
}
