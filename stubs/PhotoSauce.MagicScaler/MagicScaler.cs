// Stand-in for PhotoSauce.MagicScaler: the settings, pipeline and file-info calls that Telbezo uses,
// carried out with SixLabors.ImageSharp (crop, fit into a box, flatten on the matte colour, turn,
// encode as JPEG).
using PhotoSauce.MagicScaler.Transforms;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;
using SixLabors.ImageSharp.Processing;

namespace PhotoSauce.MagicScaler
{
    public enum HybridScaleMode { FavorSpeed }

    public enum OrientationMode { Normalize, Ignore }

    public enum CropScaleMode { Crop, Max, Stretch, Contain }

    public enum ChromaSubsampleMode { Default }

    /// <summary>EXIF orientation values.</summary>
    public enum Orientation { Normal = 1, FlipHorizontal = 2, Rotate180 = 3, FlipVertical = 4, Transpose = 5, Rotate90 = 6, Transverse = 7, Rotate270 = 8 }

    public interface IEncoderOptions
    {
    }

    public readonly record struct JpegEncoderOptions(int Quality, ChromaSubsampleMode Subsample, bool SuppressApp0) : IEncoderOptions;

    public interface IPixelTransform
    {
    }

    public class ProcessImageSettings
    {
        public System.Drawing.Color MatteColor { get; set; }
        /// <summary>
        /// HybridMode is never read in this stub. MagicScaler uses it to trade resampling quality
        /// for speed.
        /// </summary>
        public HybridScaleMode HybridMode { get; set; }
        public OrientationMode OrientationMode { get; set; }
        public System.Drawing.Rectangle Crop { get; set; }
        /// <summary>0 leaves that edge to follow from the other one, or unscaled when both are 0.</summary>
        public int Width { get; set; }
        public int Height { get; set; }
        public IEncoderOptions? EncoderOptions { get; set; }
        public CropScaleMode ResizeMode { get; set; }
        public string MimeType { get; private set; } = "image/jpeg";

        /// <summary>Only JPEG output is supported.</summary>
        public bool TrySetEncoderFormat(string mimeType)
        {
            if (mimeType != "image/jpeg") return false;
            MimeType = mimeType;
            return true;
        }
    }

    public static class MagicImageProcessor
    {
        /// <summary>
        /// Nothing is returned here. MagicScaler's ProcessImage returns a ProcessImageResult
        /// describing the settings used.
        /// </summary>
        public static void ProcessImage(ReadOnlySpan<byte> image, Stream outStream, ProcessImageSettings settings)
        {
            using var pipeline = new ProcessingPipeline(Image.Load(image), settings);
            pipeline.WriteOutput(outStream);
        }

        public static ProcessingPipeline BuildPipeline(Stream image, ProcessImageSettings settings) =>
            new(Image.Load(image), settings);
    }

    public sealed class ProcessingPipeline : IDisposable
    {
        private readonly Image _image;
        private readonly ProcessImageSettings _settings;
        private readonly List<IPixelTransform> _transforms = new();

        internal ProcessingPipeline(Image image, ProcessImageSettings settings)
        {
            _image = image;
            _settings = settings;
        }

        public ProcessingPipeline AddTransform(IPixelTransform transform)
        {
            _transforms.Add(transform);
            return this;
        }

        public void WriteOutput(Stream outStream)
        {
            var s = _settings;
            var matte = Color.FromRgba(s.MatteColor.R, s.MatteColor.G, s.MatteColor.B, s.MatteColor.A);
            _image.Mutate(x =>
            {
                if (s.OrientationMode == OrientationMode.Normalize)
                    x.AutoOrient();
                var crop = Rectangle.Intersect(new Rectangle(s.Crop.X, s.Crop.Y, s.Crop.Width, s.Crop.Height), new Rectangle(0, 0, _image.Width, _image.Height));
                if (!s.Crop.IsEmpty && crop.Width > 0 && crop.Height > 0)
                    x.Crop(crop);
                if (s.Width > 0 || s.Height > 0)
                {
                    var mode = s.ResizeMode switch
                    {
                        CropScaleMode.Crop => ResizeMode.Crop,
                        CropScaleMode.Stretch => ResizeMode.Stretch,
                        _ => ResizeMode.Max,
                    };
                    x.Resize(new ResizeOptions { Size = new Size(s.Width, s.Height), Mode = mode, PadColor = matte });
                }

                foreach (var t in _transforms.OfType<OrientationTransform>())
                {
                    switch (t.Orientation)
                    {
                        case Orientation.Rotate90: x.Rotate(RotateMode.Rotate90); break;
                        case Orientation.Rotate180: x.Rotate(RotateMode.Rotate180); break;
                        case Orientation.Rotate270: x.Rotate(RotateMode.Rotate270); break;
                        case Orientation.FlipHorizontal: x.Flip(FlipMode.Horizontal); break;
                        case Orientation.FlipVertical: x.Flip(FlipMode.Vertical); break;
                        case Orientation.Transpose: x.RotateFlip(RotateMode.Rotate90, FlipMode.Horizontal); break;
                        case Orientation.Transverse: x.RotateFlip(RotateMode.Rotate90, FlipMode.Vertical); break;
                    }
                }

                x.BackgroundColor(matte);
            });
            // Only Quality is taken from JpegEncoderOptions. Subsample and SuppressApp0 are
            // ignored in this stub, whereas MagicScaler applies them when encoding.
            var quality = s.EncoderOptions is JpegEncoderOptions j ? j.Quality : 90;
            _image.SaveAsJpeg(outStream, new JpegEncoder { Quality = quality });
        }

        public void Dispose() => _image.Dispose();
    }

    public sealed class ImageFileInfo
    {
        public sealed record FrameInfo(int Width, int Height, Orientation ExifOrientation);

        public IReadOnlyList<FrameInfo> Frames { get; private init; } = Array.Empty<FrameInfo>();

        public string? MimeType { get; private init; }

        /// <summary>Throws when the data is no image format ImageSharp knows.</summary>
        public static ImageFileInfo Load(byte[] data)
        {
            using var stream = new MemoryStream(data);
            var info = Image.Identify(stream, out IImageFormat format)
                       ?? throw new InvalidDataException("Image format not recognized.");
            var orientation = info.Metadata.ExifProfile?.GetValue(ExifTag.Orientation)?.Value is ushort o and >= 1 and <= 8
                ? (Orientation)o
                : Orientation.Normal;
            // Only one frame is reported here, even for animated or multi-page images.
            // MagicScaler's ImageFileInfo lists each frame.
            return new ImageFileInfo
            {
                MimeType = format?.DefaultMimeType,
                Frames = [new FrameInfo(info.Width, info.Height, orientation)],
            };
        }
    }
}

namespace PhotoSauce.MagicScaler.Transforms
{
    public sealed class OrientationTransform(Orientation orientation) : IPixelTransform
    {
        public Orientation Orientation { get; } = orientation;
    }
}
