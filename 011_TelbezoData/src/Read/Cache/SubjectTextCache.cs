using System.Collections.Concurrent;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.Read.Cache
{
    /// <summary>
    /// The subject texts read in a lifetime scope, by id. Setting one that differs from the cached
    /// one (another CurrentNr or change date) and removing one report EntityChanged.
    /// </summary>
    public class SubjectTextCache : ISubjectTextCache
    {
        private readonly ConcurrentDictionary<Uid, ISubjectText> _items = new();

        public event EventHandler<SubjectTextCacheCangedArgs> OnCacheChanged;

        public ISubjectText Get(Uid id) => id != null && _items.TryGetValue(id, out var subjectText) ? subjectText : null;

        public IEnumerable<ISubjectText> Get(IEnumerable<Uid> ids) => (ids ?? []).Select(Get).Where(x => x != null).ToList();

        /// <summary>
        /// The cached subject texts the predicate selects (ids, subjects, owners, kind and period);
        /// a free where clause or labels are not evaluated here, so such a predicate finds nothing.
        /// </summary>
        public IEnumerable<ISubjectText> Get(DataObjectQueryPredicateParameter p)
        {
            if (p == null || !string.IsNullOrEmpty(p.Where) || p.Labels.Count > 0) return [];
            var ids = p.GetIdUids();
            var subjectIds = p.GetSubjectIdUids();
            var ownerIds = p.GetOwnerIdUids();
            var period = new DateRange(p.From, p.To);
            return _items.Values.Where(x =>
                    (ids.Length == 0 || ids.Contains(x.Id)) &&
                    (subjectIds.Length == 0 || subjectIds.Contains(x.SubjectId)) &&
                    (ownerIds.Length == 0 || ownerIds.Contains(x.OwnerId)) &&
                    (p.DoInfo == null || (p.DoInfo.Type == x.DataObjectType && p.DoInfo.Name == (x.TypeId ?? string.Empty))) &&
                    ((p.From == null && p.To == null) || period.IsWithin(x.DateFrom, x.DateTo, DateRange.IsWithinMode.Intersect)))
                .ToList();
        }

        public ISubjectText Set(ISubjectText subjectText)
        {
            if (subjectText?.Id == null) return subjectText;
            ISubjectText previous = null;
            _items.AddOrUpdate(subjectText.Id, subjectText, (_, old) =>
            {
                previous = old;
                return subjectText;
            });
            var changed = previous != null && (previous.CurrentNr != subjectText.CurrentNr || previous.LastChanged != subjectText.LastChanged);
            OnCacheChanged?.Invoke(this, new SubjectTextCacheCangedArgs(subjectText.Id, changed));
            return subjectText;
        }

        public void Remove(Uid id)
        {
            if (id != null && _items.TryRemove(id, out _))
                OnCacheChanged?.Invoke(this, new SubjectTextCacheCangedArgs(id, true));
        }
    }
}
