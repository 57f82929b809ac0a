using Google.Protobuf;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.Read
{
    /// <summary>
    /// Reads data objects through the query engine (DataObjectQuery). The answers hold the current
    /// state of each object, so its history holds one version, valid from the object's start.
    /// </summary>
    public class DataObjectAccess(ICmdQryEngine engine) : IDataObjectAccess
    {
        public IDataObjectRepository<T> GetDataObjectRepository<T>() where T : IDataObject => new Repository<T>(engine);

        public IDataObjectHistoryRepository<T> GetDataObjectHistoryRepository<T>(LocalDate lowerLimit = null) where T : IDataObject =>
            new HistoryRepository<T>(new Repository<T>(engine));

        public Task<T> GetReadOnlyDataObjectById<T>(Uid id, LocalDate date = null) where T : IDataObject =>
            GetDataObjectRepository<T>().GetDataObjectById(id);

        public Task<T> GetReadOnlyDataObjectBySubjectId<T>(Uid subjectId, LocalDate date = null) where T : IDataObject =>
            GetDataObjectRepository<T>().GetDataObject(subjectId);

        private sealed class Repository<T>(ICmdQryEngine engine) : IDataObjectRepository<T> where T : IDataObject
        {
            public async Task<T> GetDataObjectById(Uid id) => (await GetDataObjectsById([id])).FirstOrDefault();

            public Task<T[]> GetDataObjectsById(IEnumerable<Uid> ids) => Query(new DataObjectQueryPredicateParameterBuilder().SetIds(ids));

            public async Task<T> GetDataObject(Uid subjectId) => (await GetDataObjects(subjectId)).FirstOrDefault();

            public Task<T[]> GetDataObjects(Uid[] subjectIds, LocalDate from = null, LocalDate to = null) =>
                Query(new DataObjectQueryPredicateParameterBuilder().SetSubjectIds(subjectIds).SetPeriod(from, to));

            public Task<T[]> GetDataObjects(Uid subjectId = null, LocalDate from = null, LocalDate to = null) =>
                subjectId == null
                    ? Query(new DataObjectQueryPredicateParameterBuilder().SetPeriod(from, to))
                    : GetDataObjects([subjectId], from, to);

            private Task<T[]> Query(DataObjectQueryPredicateParameterBuilder where) =>
                engine.QueryEx<T>(new DataObjectQuery(where.SetDataObjectInfo<T>().Build()));
        }

        private sealed class HistoryRepository<T>(Repository<T> repository) : IDataObjectHistoryRepository<T> where T : IDataObject
        {
            public async Task<ISubjectText> GetDataObjectById(Uid id) => Wrap(await repository.GetDataObjectById(id));

            public async Task<ISubjectText[]> GetDataObjectsById(IEnumerable<Uid> ids) => WrapAll(await repository.GetDataObjectsById(ids));

            public async Task<ISubjectText> GetDataObject(Uid subjectId) => Wrap(await repository.GetDataObject(subjectId));

            public async Task<ISubjectText[]> GetDataObjects(Uid[] subjectIds, LocalDate from = null, LocalDate to = null) =>
                WrapAll(await repository.GetDataObjects(subjectIds, from, to));

            public async Task<ISubjectText[]> GetDataObjects(Uid subjectId = null, LocalDate from = null, LocalDate to = null) =>
                WrapAll(await repository.GetDataObjects(subjectId, from, to));

            /// <summary>
            /// The answers carry no change history.
            /// </summary>
            public Task<HistoryPoint[]> GetHistoryPoints(DataObjectQueryPredicateParameter where, DateRange changedWithin = null) =>
                Task.FromResult<HistoryPoint[]>([]);

            private static ISubjectText Wrap(T data) => data == null ? null : new SubjectTextOfDataObject(data);

            private static ISubjectText[] WrapAll(T[] data) => data?.Select(Wrap).ToArray();
        }

        /// <summary>
        /// A data object read as a subject text with a single version.
        /// </summary>
        private sealed class SubjectTextOfDataObject(IDataObject data) : ISubjectText
        {
            private readonly DataObjectInfo _info = DataObjectInfo.FromType(data.GetType());

            public Uid Id => Field<Uid>("id");
            public Uid SubjectId => data.SubjectId;
            public Uid OwnerId => Field<Uid>("owner_id");
            public DataObjectType DataObjectType => _info?.Type ?? DataObjectType.Undefined;
            public string TypeId => _info?.Name ?? string.Empty;
            public int CurrentNr => 0;
            public LocalDate Created => DateFrom;
            public LocalDate LastChanged => DateFrom;
            public LocalDate DateFrom => Field<LocalDate>("from") ?? Field<LocalDate>("date") ?? LocalDate.MinDate;
            public LocalDate DateTo => Field<LocalDate>("to");

            public IEnumerable<DateRange> GetAvailableDates(LocalDate from) => [new DateRange(LocalDate.MinDate, null)];

            public ByteString GetValue(LocalDate date = null) => data.ToByteString();

            private TField Field<TField>(string name) where TField : class =>
                data.Descriptor.FindFieldByName(name)?.Accessor.GetValue(data) as TField;
        }
    }
}
