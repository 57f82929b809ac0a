// Stand-in for ExifLib's ExifReader: reads the EXIF tags of a JPEG stream through
// MetadataExtractor. Like ExifLib, the constructor throws when the stream holds no EXIF data.
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace ExifLib
{
    public enum ExifTags
    {
        DateTimeOriginal = ExifDirectoryBase.TagDateTimeOriginal,
    }

    public sealed class ExifReader : IDisposable
    {
        private readonly List<ExifDirectoryBase> _directories;

        public ExifReader(Stream stream)
        {
            _directories = ImageMetadataReader.ReadMetadata(stream).OfType<ExifDirectoryBase>().ToList();
            if (_directories.Count == 0)
                throw new ExifLibException("Could not find EXIF data");
        }

        public bool GetTagValue<T>(ExifTags tag, out T result)
        {
            result = default!;
            foreach (var dir in _directories)
            {
                if (!dir.ContainsTag((int)tag))
                    continue;
                if (typeof(T) == typeof(DateTime) && dir.TryGetDateTime((int)tag, out var dt))
                {
                    result = (T)(object)dt;
                    return true;
                }

                if (dir.GetObject((int)tag) is T t)
                {
                    result = t;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This stub releases nothing and leaves the stream open, whereas ExifLib's reader closes
        /// the stream it was given unless told to leave it open.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ExifLibException(string message) : Exception(message);
}
