/*
 * Declares a subject text cache keyed by uid. It can be read by id, by id list or by query
 * parameter, updated with Set or Remove, and it exposes a change event.
 */
using System.Collections.Concurrent;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.Read.Cache
{
    public interface ISubjectTextCache
    {
        ISubjectText Get(Uid id);

        ISubjectText Set(ISubjectText subjectText);

        IEnumerable<ISubjectText> Get(DataObjectQueryPredicateParameter p);

        IEnumerable<ISubjectText> Get(IEnumerable<Uid> ids);

        void Remove(Uid id);

        event EventHandler<SubjectTextCacheCangedArgs> OnCacheChanged;
    }
}
