/*
 * Each tracked object sits in an Entry holding the live instance, a byte snapshot and an explicit
 * state. Modified is never stored: StateOf derives it from a fresh serialization. One lock guards
 * all access to the dictionary. A unit of work attaches read objects and adds or removes others.
 * GetChanges turns the result into commands to store; AcceptChanges then takes new snapshots,
 * while RejectChanges rolls the live instances back instead.
 */
using Google.Protobuf;
using Telbezo.Common;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Read.Cache;

namespace Telbezo.Data.DataObject.Cache
{
    /// <summary>
    /// Tracks data objects by id with the bytes they were read (or last stored) with; an object
    /// whose bytes differ from those counts as modified. Stored changes are dated by the system
    /// clock and drop their subject texts from the subject text cache, so the next read gets the
    /// new versions.
    /// </summary>
    public class DataObjectCache(ISubjectTextCache subjectTextCache, ISystemClock systemClock) : IDataObjectCache
    {
        private sealed class Entry(IDataObject dataObject, ByteString stored, EntityState state)
        {
            public IDataObject DataObject { get; } = dataObject;
            public ByteString Stored { get; set; } = stored;
            public EntityState State { get; set; } = state;
        }

        /// <summary>
        /// Keyed by Uid, a protobuf message whose generated Equals compares values, so equal ids
        /// from different instances share one entry.
        /// </summary>
        private readonly Dictionary<Uid, Entry> _entries = new();
        private readonly object _lock = new();

        public T Attach<T>(T dataObject) where T : IDataObject
        {
            var id = dataObject?.GetId();
            // An object without id, or a null one, is handed back untracked.
            if (id == null) return dataObject;
            lock (_lock)
            {
                // The instance already tracked wins and keeps the edits made to it; a tracked
                // object of another type is replaced by the new one.
                if (_entries.TryGetValue(id, out var entry) && entry.DataObject is T tracked) return tracked;
                _entries[id] = new Entry(dataObject, dataObject.ToByteString(), EntityState.Unchanged);
                return dataObject;
            }
        }

        public void Add(IDataObject dataObject)
        {
            var id = dataObject.GetId();
            if (id.IsNullOrEmpty())
            {
                id = Uid.NewGuid();
                dataObject.SetId(id);
            }

            // No snapshot exists yet; this replaces any entry with the same id.
            lock (_lock) _entries[id] = new Entry(dataObject, null, EntityState.Added);
        }

        public void Remove(IDataObject dataObject)
        {
            var id = dataObject.GetId();
            if (id == null) return;
            lock (_lock)
            {
                // An object never attached is tracked as Deleted with its current bytes as
                // snapshot, so GetChanges still emits its delete and RejectChanges can restore it.
                if (!_entries.TryGetValue(id, out var entry))
                    _entries[id] = new Entry(dataObject, dataObject.ToByteString(), EntityState.Deleted);
                else if (entry.State == EntityState.Added)
                    _entries.Remove(id);
                else
                    entry.State = EntityState.Deleted;
            }
        }

        public EntityState GetEntityState(Uid id)
        {
            lock (_lock) return id != null && _entries.TryGetValue(id, out var entry) ? StateOf(entry) : EntityState.Unchanged;
        }

        public bool HasChanges()
        {
            lock (_lock) return _entries.Values.Any(x => StateOf(x) != EntityState.Unchanged);
        }

        public DataObjectManipulationCommand[] GetChanges(Uid[] ids = null)
        {
            lock (_lock)
            {
                // Unchanged entries map to null and are filtered out; ids not tracked are skipped
                // by Selected.
                return Selected(ids).Select(x => StateOf(x) switch
                    {
                        EntityState.Added or EntityState.Modified => Change(x.DataObject),
                        EntityState.Deleted => new DataObjectManipulationCommand { Delete = new DataObjectDeleteCommand { Id = x.DataObject.GetId() } },
                        _ => null,
                    })
                    .Where(x => x != null).ToArray();
            }
        }

        public void AcceptChanges(Uid[] ids = null)
        {
            lock (_lock)
            {
                // ToList is needed because deleted entries are removed while looping.
                foreach (var entry in Selected(ids).ToList())
                {
                    var id = entry.DataObject.GetId();
                    if (entry.State == EntityState.Deleted)
                        _entries.Remove(id);
                    else
                    {
                        entry.Stored = entry.DataObject.ToByteString();
                        entry.State = EntityState.Unchanged;
                    }

                    // Every selected id is evicted from the subject text cache, including ones
                    // that had no change.
                    subjectTextCache?.Remove(id);
                }
            }
        }

        public void RejectChanges()
        {
            lock (_lock)
            {
                foreach (var (id, entry) in _entries.ToList())
                {
                    if (entry.State == EntityState.Added)
                    {
                        _entries.Remove(id);
                        continue;
                    }

                    // Restoring into the same instance keeps the references callers hold valid; a
                    // deleted entry becomes Unchanged again.
                    if (!entry.DataObject.ToByteString().Equals(entry.Stored))
                    {
                        entry.DataObject.Clear();
                        entry.DataObject.MergeFrom(entry.Stored);
                    }

                    entry.State = EntityState.Unchanged;
                }
            }
        }

        public void Clear()
        {
            lock (_lock) _entries.Clear();
        }

        private IEnumerable<Entry> Selected(Uid[] ids) =>
            ids == null ? _entries.Values : ids.Where(x => x != null && _entries.ContainsKey(x)).Select(x => _entries[x]);

        /// <summary>
        /// E.g. attach an object and change a field: its bytes now differ from Stored, so it is
        /// Modified; set the field back and it is Unchanged again. Added entries have a null Stored
        /// but keep their explicit state.
        /// </summary>
        private static EntityState StateOf(Entry entry) =>
            entry.State == EntityState.Unchanged && !entry.DataObject.ToByteString().Equals(entry.Stored)
                ? EntityState.Modified
                : entry.State;

        private DataObjectManipulationCommand Change(IDataObject dataObject)
        {
            var command = DataObjectChangeCommand.Create(dataObject);
            // Create dates the change by DateTime.Now; the system clock, when given, replaces that
            // date.
            if (systemClock != null) command.Change.EntryAt = systemClock.LdNow();
            return command;
        }
    }
}
