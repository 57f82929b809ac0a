/*
 * Extends a documentation message with a writable key-value map for collected data.
 */
using System.Collections.Generic;

namespace Telbezo.Data.Care.Signing
{
    public interface IDocumentationMessageWithDataCollection : IDocumentationMessage
    {
        IDictionary<string, string> DataCollection { get; set; }
    }
}
