using Telbezo.Data.Documents;

namespace Telbezo.Infrastructure.Images;

/// <summary>
/// Maps between the image as stored (RefWidth x RefHeight, where shapes and view box are kept) and
/// the image as shown, turned by the description's orientation (Normal, Rotate90, Rotate180,
/// Rotate270; quarter turns clockwise) and cropped to its view box.
/// </summary>
public static class RotationHelper
{
    /// <summary>
    /// Width and height of the turned image, e.g. 4000 x 3000 turned by 90 degrees gives 3000 x
    /// 4000.
    /// </summary>
    public static (double width, double height) GetRotatedSize(ImageDescription description)
    {
        var (w, h) = ((double)description.RefWidth, (double)description.RefHeight);
        return IsQuarterTurn(description.Orientation) ? (h, w) : (w, h);
    }

    /// <summary>
    /// A stored point as it lies in the turned (not cropped) image.
    /// </summary>
    public static SvgShapePoint TransformPoint(SvgShapePoint point, ImageDescription description)
    {
        var (w, h) = ((double)description.RefWidth, (double)description.RefHeight);
        return description.Orientation switch
        {
            SvgOrientation.Rotate90 => new SvgShapePoint { X = h - point.Y, Y = point.X },
            SvgOrientation.Rotate180 => new SvgShapePoint { X = w - point.X, Y = h - point.Y },
            SvgOrientation.Rotate270 => new SvgShapePoint { X = point.Y, Y = w - point.X },
            _ => new SvgShapePoint { X = point.X, Y = point.Y }
        };
    }

    /// <summary>
    /// A point of the shown image (turned and cropped) as it is stored.
    /// </summary>
    public static SvgShapePoint InverseTransformPoint(SvgShapePoint point, ImageDescription description)
    {
        var (originX, originY, _, _) = GetShownViewBox(description);
        var (u, v) = (point.X + originX, point.Y + originY);
        var (w, h) = ((double)description.RefWidth, (double)description.RefHeight);
        return description.Orientation switch
        {
            SvgOrientation.Rotate90 => new SvgShapePoint { X = v, Y = h - u },
            SvgOrientation.Rotate180 => new SvgShapePoint { X = w - u, Y = h - v },
            SvgOrientation.Rotate270 => new SvgShapePoint { X = w - v, Y = u },
            _ => new SvgShapePoint { X = u, Y = v }
        };
    }

    /// <summary>
    /// A rectangle (origin and size) of the shown image as stored: origin is its corner nearest to
    /// the stored image's origin.
    /// </summary>
    public static (SvgShapePoint origin, SvgShapePoint size) InverseTransformViewBox(SvgShapePoint origin, SvgShapePoint size, ImageDescription description)
    {
        var a = InverseTransformPoint(origin, description);
        var b = InverseTransformPoint(new SvgShapePoint { X = origin.X + size.X, Y = origin.Y + size.Y }, description);
        return (new SvgShapePoint { X = Math.Min(a.X, b.X), Y = Math.Min(a.Y, b.Y) },
                new SvgShapePoint { X = Math.Abs(a.X - b.X), Y = Math.Abs(a.Y - b.Y) });
    }

    /// <summary>
    /// The view box in the turned image (x, y, width, height); the whole turned image when none is
    /// set.
    /// </summary>
    public static (double x, double y, double width, double height) GetShownViewBox(ImageDescription description)
    {
        if (description.ViewBoxSize.IsNullOrZero())
        {
            var (width, height) = GetRotatedSize(description);
            return (0, 0, width, height);
        }

        var origin = description.ViewBoxOrigin ?? new SvgShapePoint();
        var a = TransformPoint(origin, description);
        var b = TransformPoint(new SvgShapePoint { X = origin.X + description.ViewBoxSize.X, Y = origin.Y + description.ViewBoxSize.Y }, description);
        return (Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
    }

    /// <summary>
    /// The SVG transform that turns the stored image into the shown one.
    /// </summary>
    public static string GetSvgTransform(ImageDescription description)
    {
        var (w, h) = (description.RefWidth, description.RefHeight);
        return description.Orientation switch
        {
            SvgOrientation.Rotate90 => $"matrix(0 1 -1 0 {h} 0)",
            SvgOrientation.Rotate180 => $"matrix(-1 0 0 -1 {w} {h})",
            SvgOrientation.Rotate270 => $"matrix(0 -1 1 0 0 {w})",
            _ => "matrix(1 0 0 1 0 0)"
        };
    }

    /// <summary>
    /// The orientation after one more quarter turn clockwise (Normal, Rotate90, Rotate180,
    /// Rotate270, Normal); an orientation outside these starts again at Rotate90.
    /// </summary>
    public static SvgOrientation RotateClockwise(this SvgOrientation orientation) => orientation switch
    {
        SvgOrientation.Rotate90 => SvgOrientation.Rotate180,
        SvgOrientation.Rotate180 => SvgOrientation.Rotate270,
        SvgOrientation.Rotate270 => SvgOrientation.Normal,
        _ => SvgOrientation.Rotate90
    };

    private static bool IsQuarterTurn(SvgOrientation orientation) =>
        orientation is SvgOrientation.Rotate90 or SvgOrientation.Rotate270;
}
