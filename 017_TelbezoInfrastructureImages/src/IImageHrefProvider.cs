/*
 * Supplies, per document id, an image reference string and the raw image bytes.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Images
{
    public interface IImageHrefProvider
    {
        Task<string> GetHref(Uid documentId);

        Task<Byte[]> GetData(Uid documentId);
    }
}
