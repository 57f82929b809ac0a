/*
 * Supplies the bytes of one file, and a data URI built from them, reading the file once and then
 * reusing the cached copy. The documentId argument is ignored.
 */
using System.IO;
using Telbezo.Common;
using Telbezo.Utils;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Images
{
    public class ImageHrefFromFileProvider : IImageHrefProvider
    {
        private readonly string _fileName;
        /// <summary>
        /// Guards the first read so that concurrent callers do not each open the file.
        /// </summary>
        private readonly AsyncLock _lock = new();
        private byte[] _data;

        public ImageHrefFromFileProvider(string fileName)
        {
            _fileName = fileName;
        }

        public async Task<byte[]> GetData(Uid documentId)
        {
            await Init();
            return _data;
        }

        public async Task<string> GetHref(Uid documentId)
        {
            await Init();
            return await new ImageHrefFromDataProvider(_data).GetHref(null);
        }

        /// <summary>
        /// Uses double-checked locking. The outer null test skips the lock once the data is loaded.
        /// The inner test stops a caller that waited on the lock from reading the file again. _data
        /// is assigned only after the copy has finished, so other callers never see a partly filled
        /// buffer.
        /// </summary>
        private async Task Init()
        {
            if (_data == null)
            {
                using (await _lock.LockAsync())
                {
                    if (_data == null)
                    {
                        using (var sourceStream = File.OpenRead(_fileName))
                        {
                            // The buffer is sized from the stream length and filled through a
                            // MemoryStream wrapped around it.
                            var data = new byte[sourceStream.Length];
                            using (var destStream = new MemoryStream(data))
                            {
                                sourceStream.CopyTo(destStream);
                            }
                            _data = data;
                        }
                    }
                }
            }
        }
    }
}
