namespace Telbezo.Common.ImageProcessing;

/// <summary>
/// The preset output size of the image scaler; the numbers are those of DocumentSize
/// (ImageScaleValueExtensions casts between them).
/// </summary>
public enum ImageScaleValue
{
    Undefined = 0,
    Low = 1,
    Medium = 2,
    High = 3,
    VeryHigh = 4,
    Full = 5,
    /// <summary>Scale 1:1, the same as Full.</summary>
    One = Full,
}
