/*
 * Options for ImageScaler: a scale level, an orientation, an optional view box string and optional
 * shapes.
 */
using Telbezo.Data.Documents;

namespace Telbezo.Common.ImageProcessing;

public class ImageScalerSettings
{
    public ImageScaleValue ScaleValue { get; set; }
    public SvgOrientation Orientation { get; set; }
    public string? ViewBox { get; set; }
    public SvgShape[]? Shapes { get; set; }
}
