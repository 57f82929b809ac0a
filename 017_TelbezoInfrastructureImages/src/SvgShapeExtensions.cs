/*
 * Converts points both ways between a WPF Point and an SvgShapePoint by copying X and Y, so a
 * round trip keeps both coordinates.
 */
using System.Windows;
using Telbezo.Data.Documents;

namespace Telbezo.Infrastructure.Images;

public static class SvgShapeExtensions
{
    public static SvgShapePoint AsSvg(this Point point) => new()
    {
        X = point.X,
        Y = point.Y
    };

    public static Point AsWindows(this SvgShapePoint point) => new()
    {
        X = point.X,
        Y = point.Y
    };
}
