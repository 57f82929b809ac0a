namespace Telbezo.Data.Documents;

/// <summary>
/// Geometry of the shapes drawn on an image (polygons of wounds, reference lengths).
/// </summary>
public sealed partial class SvgShape
{
    /// <summary>
    /// True when the point lies inside the polygon of the shape's points (even-odd rule); a shape
    /// of fewer than three points contains nothing.
    /// </summary>
    public static bool IsPointInPolygon(SvgShape shape, SvgShapePoint point)
    {
        var points = shape?.Points;
        if (points == null || points.Count < 3 || point == null)
        {
            return false;
        }

        var inside = false;
        for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
        {
            var a = points[i];
            var b = points[j];
            if ((a.Y > point.Y) != (b.Y > point.Y)
                && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
            {
                inside = !inside;
            }
        }

        return inside;
    }

    /// <summary>
    /// The mean of the shape's points; the origin when it has none.
    /// </summary>
    public static SvgShapePoint GetCentroid(SvgShape shape)
    {
        var points = shape?.Points;
        if (points == null || points.Count == 0)
        {
            return new SvgShapePoint();
        }

        return new SvgShapePoint { X = points.Average(x => x.X), Y = points.Average(x => x.Y) };
    }
}

public static class SvgShapePointExtensions
{
    /// <summary>
    /// True for a missing point and for (0, 0), which stands for "not set".
    /// </summary>
    public static bool IsNullOrZero(this SvgShapePoint? point) => point == null || (point.X == 0 && point.Y == 0);
}
