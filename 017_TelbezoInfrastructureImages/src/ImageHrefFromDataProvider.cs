/*
 * Turns raw image bytes into a base64 data URI, after working out the content type from the bytes
 * themselves.
 */
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Images
{
    public class ImageHrefFromDataProvider : IImageHrefProvider
    {
        private readonly byte[] _data;

        public ImageHrefFromDataProvider(byte[] data)
        {
            _data = data;
        }

        /// <summary>
        /// The documentId argument is ignored by both methods, because the bytes come from the
        /// constructor.
        /// </summary>
        public Task<byte[]> GetData(Uid documentId) => Task.FromResult(_data);

        public Task<string> GetHref(Uid documentId)
        {
            var analyser = new DocumentContentAnalyser();
            var type = analyser.GetDocumentTypeFromContent(_data);
            // Content that cannot be recognised gives an empty string rather than a URI.
            if (type == DocumentType.Unknown) return Task.FromResult(string.Empty);
            var contentType = DocumentTypeHelper.GetContentType(type);
            return Task.FromResult($"data:{contentType};base64," + Convert.ToBase64String(_data));
        }
    }
}
