/*
 * Loads an image through the command/query engine and reuses ImageHrefFromDataProvider to build
 * its data URI. No bytes are cached, so each call runs a new query.
 */
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;

namespace Telbezo.Infrastructure.Images
{
    public class ImageHrefFromEngineProvider : IImageHrefProvider
    {
        private readonly ICmdQryEngine _engine;

        public ImageHrefFromEngineProvider(ICmdQryEngine engine)
        {
            _engine = engine;
        }

        public async Task<byte[]> GetData(Uid documentId)
        {
            // Asks for the normal size with the view box ignored, and converts the returned image
            // to bytes.
            var qry = new GetImageQuery()
            {
                Id = documentId,
                Size = DocumentSize.Normal,
                IgnoreViewBox = true
            };
            var image = await _engine.QueryOneEx(qry);
            return image.Image.ToByteArray();
        }

        public async Task<string> GetHref(Uid documentId)
        {
            // Builds the href from bytes that GetData has fetched.
            var data2 = await GetData(documentId);
            return await new ImageHrefFromDataProvider(data2).GetHref(documentId);
        }
    }
}
