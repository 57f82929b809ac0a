/*
 * Holds a polygon as a mutable list of 2D points that starts empty rather than null.
 */
namespace Telbezo.Data.Documents.Algos.MinimumBoundingBox;

public class Polygon2d
{
    public List<Vector2d> Points { get; set; } = new();
}
