/*
 * Form factory that can also create a form tied to a reason id and an optional object id.
 */
using Telbezo.Common;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.Forms
{
    public interface IFormWithReferenceFactory : IFormFactory
    {
        IForm Create(Uid reasonId, string objectId = null);

    }
}
