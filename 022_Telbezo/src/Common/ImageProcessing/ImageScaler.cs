/*
 * Converts an image to JPEG, optionally cropped and rotated, with its size set by a scale level. A
 * usable view box is cropped first, and the resulting JPEG bytes replace the input. Without a
 * rotation, one MagicScaler call resizes and encodes into the output stream. With one, a pipeline
 * is built so that an orientation transform can be added. GetSettings supplies the resize and
 * encoder settings for both paths.
 */
using System.Drawing;
using PhotoSauce.MagicScaler;
using PhotoSauce.MagicScaler.Transforms;
using Telbezo.Data.Documents;

namespace Telbezo.Common.ImageProcessing;

public class ImageScaler
{
    public void Scale(
        ReadOnlySpan<byte> image,
        Stream outStream,
        ImageScalerSettings settings
    )
    {
        MemoryStream? stream = null;
        // A null or empty view box skips cropping, and a parsed box of all zeros is also treated
        // as no crop.
        if (!string.IsNullOrEmpty(settings.ViewBox))
        {
            var viewBox = ViewBoxHelper.GetViewBoxValues(settings.ViewBox);
            if (
                viewBox is not
                {
                    x: 0,
                    y: 0,
                    width: 0,
                    height: 0,
                }
            )
            {
                // Declared outside this block so it is disposed at the end of Scale, after image
                // has been pointed at a copied array of its bytes.
                stream = new();
                var processImageSettings = new ProcessImageSettings
                {
                    MatteColor = Color.White,
                    HybridMode = HybridScaleMode.FavorSpeed,
                    OrientationMode = OrientationMode.Ignore,
                    Crop = new Rectangle(
                        viewBox.x,
                        viewBox.y,
                        viewBox.width,
                        viewBox.height
                    ),
                };
                processImageSettings.TrySetEncoderFormat("image/jpeg");
                MagicImageProcessor.ProcessImage(image, stream, processImageSettings);
                image = stream.ToArray();
            }
        }

        // Only the three rotations yield a transform. Unspecified, Normal, FlipHorizontal and any
        // unlisted value leave orientation null and take the single-call path.
        Orientation? orientation = null;
        switch (settings.Orientation)
        {
            case SvgOrientation.Rotate90:
                orientation = Orientation.Rotate90;
                break;
            case SvgOrientation.Rotate180:
                orientation = Orientation.Rotate180;
                break;
            case SvgOrientation.Rotate270:
                orientation = Orientation.Rotate270;
                break;
            case SvgOrientation.Unspecified:
            case SvgOrientation.Normal:
            case SvgOrientation.FlipHorizontal:
                break;
        }

        if (orientation is null)
        {
            MagicImageProcessor.ProcessImage(image, outStream, GetSettings(settings));
        }
        else
        {
            // The pipeline is built from a stream, so the span is copied into a new array.
            using var stream1 = new MemoryStream(image.ToArray());
            using var processingPipeline = MagicImageProcessor.BuildPipeline(
                stream1,
                GetSettings(settings)
            );
            this.Log().Debug($"rotate: {orientation.Value}");
            using var processingPipeline2 = orientation is not null
                ? processingPipeline.AddTransform(new OrientationTransform(orientation.Value))
                : processingPipeline;
            processingPipeline2.WriteOutput(outStream);
            // Rewinds the output for the caller, which requires outStream to be seekable.
            outStream.Position = 0;
        }

        stream?.Dispose();
    }

    private ProcessImageSettings GetSettings(ImageScalerSettings s)
    {
        var processImageSettings = new ProcessImageSettings
        {
            MatteColor = Color.White,
            HybridMode = HybridScaleMode.FavorSpeed,
            OrientationMode = OrientationMode.Ignore,
        };
        processImageSettings.TrySetEncoderFormat("image/jpeg");
        // Full sets no size, so the image keeps its dimensions. Other levels bound both sides by
        // one maximum with Contain, keeping the aspect ratio: if GetMaxLen gave 1000, a 4000x3000
        // image becomes 1000x750 at quality 80. Any other value throws.
        switch (s.ScaleValue)
        {
            case ImageScaleValue.Full:
                break;
            case ImageScaleValue.VeryHigh:
            case ImageScaleValue.High:
            case ImageScaleValue.Medium:
            case ImageScaleValue.Low:
                processImageSettings.Height = s.ScaleValue.GetMaxLen();
                processImageSettings.Width = s.ScaleValue.GetMaxLen();
                processImageSettings.EncoderOptions = new JpegEncoderOptions(
                    80,
                    ChromaSubsampleMode.Default,
                    false
                );
                processImageSettings.ResizeMode = CropScaleMode.Contain;
                break;
            default:
                throw new NotImplementedException($"{s.ScaleValue}");
        }

        return processImageSettings;
    }
}
