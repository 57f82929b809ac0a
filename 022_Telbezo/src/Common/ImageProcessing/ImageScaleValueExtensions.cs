/*
 * Lets an ImageScaleValue use DocumentSize's sizing helpers by casting it to DocumentSize and
 * delegating both calls to it.
 */
using Telbezo.Data.Documents;

namespace Telbezo.Common.ImageProcessing;

public static class ImageScaleValueExtensions
{
    public static int GetMaxLen(this ImageScaleValue size) => ((DocumentSize)size).GetMaxLen();

    public static (int width, int height) GetWidthAndHeight(
        this ImageScaleValue size,
        int width,
        int height
    ) => ((DocumentSize)size).GetWidthAndHeight(width, height);
}
