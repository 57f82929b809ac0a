/*
 * Checks that ImageDescription.GetDimensions scales a polygon's pixel size by a cotation shape
 * whose text gives the real length of its own points' span, and yields zeros when no cotation is
 * present.
 */
using Telbezo.Data.Documents;

namespace Telbezo.Tests;

public class ModsTests
{
    /// <summary>
    /// Builds a shape of the given type and text, copying each coordinate pair into its Points list
    /// in order.
    /// </summary>
    private static SvgShape Shape(SvgShapeType type, string text, params (double X, double Y)[] points)
    {
        var shape = new SvgShape { Type = type, Text = text };
        shape.Points.AddRange(points.Select(p => new SvgShapePoint { X = p.X, Y = p.Y }));
        return shape;
    }

    [Fact]
    public void Wound_dimensions_are_measured_against_the_reference_length()
    {
        // 10 px stand for 5 cm (written with a German decimal comma); the wound is a 20 x 10 px rectangle.
        var image = new ImageDescription();
        image.SvgShapes.Add(Shape(SvgShapeType.Cotation, "5,0 cm", (0, 0), (10, 0)));
        image.SvgShapes.Add(Shape(SvgShapeType.Polygon, "", (0, 0), (20, 0), (20, 10), (0, 10)));

        // The scale is 5 cm per 10 px, or 0.5: width 20 px gives 10, height 10 px gives 5, and the
        // third value is 10 × 5 = 50.
        Assert.Equal((10.0, 5.0, 50.0), image.GetDimensions());

        // Removing the cotation at index 0 leaves only the polygon, so no reference length is
        // left.
        image.SvgShapes.RemoveAt(0);
        Assert.Equal((0.0, 0.0, 0.0), image.GetDimensions());
    }
}
