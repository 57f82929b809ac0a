using System.Globalization;

namespace Telbezo.Common.ImageProcessing;

public static class ViewBoxHelper
{
    /// <summary>
    /// Reads an SVG viewBox "x y width height" (spaces and/or commas); anything else gives all
    /// zeros. Fractions are rounded to whole pixels.
    /// </summary>
    public static (int x, int y, int width, int height) GetViewBoxValues(string? viewBox)
    {
        var parts = (viewBox ?? string.Empty).Split([' ', ','], StringSplitOptions.RemoveEmptyEntries);
        var values = new int[4];
        if (parts.Length != 4)
            return (0, 0, 0, 0);
        for (var i = 0; i < 4; i++)
        {
            if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var v))
                return (0, 0, 0, 0);
            values[i] = (int)Math.Round(v);
        }

        return (values[0], values[1], values[2], values[3]);
    }
}
