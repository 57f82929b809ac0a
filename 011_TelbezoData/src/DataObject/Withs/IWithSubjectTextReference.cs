/*
 * Contract for objects that point to another record through ReferenceTo.
 */
using Telbezo.Common;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.DataObject.Withs;

public interface IWithSubjectTextReference
{
    Uid ReferenceTo { get; }
}
