/*
 * Repository<T> returns the current state of T objects through DataObjectQuery and always narrows
 * to T's DoInfo. HistoryRepository<T> returns stored SubjectText records through
 * SubjectTextsQuery. The read-only getters choose between them by date: with no date they use the
 * current state, and with a date they use the stored subject text's version valid then. Each
 * repository is created on every call and holds only the engine and the lower limit.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.SubjectTexts;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.Read
{
    /// <summary>
    /// Reads data objects through the query engine: their current state by DataObjectQuery, their
    /// versions and changes by SubjectTextsQuery (the stored subject texts).
    /// </summary>
    public class DataObjectAccess(ICmdQryEngine engine) : IDataObjectAccess
    {
        public IDataObjectRepository<T> GetDataObjectRepository<T>() where T : IDataObject => new Repository<T>(engine);

        /// <summary>
        /// lowerLimit filters only GetHistoryPoints; the other lookups ignore it.
        /// </summary>
        public IDataObjectHistoryRepository<T> GetDataObjectHistoryRepository<T>(LocalDate lowerLimit = null) where T : IDataObject =>
            new HistoryRepository<T>(engine, lowerLimit);

        /// <summary>
        /// The version valid on <paramref name="date"/>; the current state when no date is given.
        /// </summary>
        public async Task<T> GetReadOnlyDataObjectById<T>(Uid id, LocalDate date = null) where T : IDataObject =>
            date == null
                ? await GetDataObjectRepository<T>().GetDataObjectById(id)
                : VersionOn<T>(await GetDataObjectHistoryRepository<T>().GetDataObjectById(id), date);

        /// <summary>
        /// Takes the first object the query returns for the subject, in the engine's order; default
        /// when there is none.
        /// </summary>
        public async Task<T> GetReadOnlyDataObjectBySubjectId<T>(Uid subjectId, LocalDate date = null) where T : IDataObject =>
            date == null
                ? await GetDataObjectRepository<T>().GetDataObject(subjectId)
                : VersionOn<T>(await GetDataObjectHistoryRepository<T>().GetDataObject(subjectId), date);

        /// <summary>
        /// A subject text that was not found gives default(T) without calling
        /// GetReadOnlyDataObject.
        /// </summary>
        private static T VersionOn<T>(ISubjectText subjectText, LocalDate date) where T : IDataObject =>
            subjectText == null ? default : subjectText.GetReadOnlyDataObject<T>(date);

        private sealed class Repository<T>(ICmdQryEngine engine) : IDataObjectRepository<T> where T : IDataObject
        {
            /// <summary>
            /// Wraps the single id in a one-element list; an empty answer gives default(T).
            /// </summary>
            public async Task<T> GetDataObjectById(Uid id) => (await GetDataObjectsById([id])).FirstOrDefault();

            public Task<T[]> GetDataObjectsById(IEnumerable<Uid> ids) => Query(new DataObjectQueryPredicateParameterBuilder().SetIds(ids));

            public async Task<T> GetDataObject(Uid subjectId) => (await GetDataObjects(subjectId)).FirstOrDefault();

            public Task<T[]> GetDataObjects(Uid[] subjectIds, LocalDate from = null, LocalDate to = null) =>
                Query(new DataObjectQueryPredicateParameterBuilder().SetSubjectIds(subjectIds).SetPeriod(from, to));

            public Task<T[]> GetDataObjects(Uid subjectId = null, LocalDate from = null, LocalDate to = null) =>
                subjectId == null
                    ? Query(new DataObjectQueryPredicateParameterBuilder().SetPeriod(from, to))
                    : GetDataObjects([subjectId], from, to);

            /// <summary>
            /// Every query of this repository passes through here, so T's DoInfo is always added to
            /// the predicate before it is built.
            /// </summary>
            private Task<T[]> Query(DataObjectQueryPredicateParameterBuilder where) =>
                engine.QueryEx<T>(new DataObjectQuery(where.SetDataObjectInfo<T>().Build()));
        }

        /// <summary>
        /// The stored subject texts of type T; history points are the entries of their versions
        /// (on or after the lower limit, when one is given).
        /// </summary>
        private sealed class HistoryRepository<T>(ICmdQryEngine engine, LocalDate lowerLimit) : IDataObjectHistoryRepository<T> where T : IDataObject
        {
            public async Task<ISubjectText> GetDataObjectById(Uid id) => (await GetDataObjectsById([id])).FirstOrDefault();

            public Task<ISubjectText[]> GetDataObjectsById(IEnumerable<Uid> ids) => Query(new DataObjectQueryPredicateParameterBuilder().SetIds(ids));

            public async Task<ISubjectText> GetDataObject(Uid subjectId) => (await GetDataObjects(subjectId)).FirstOrDefault();

            public Task<ISubjectText[]> GetDataObjects(Uid[] subjectIds, LocalDate from = null, LocalDate to = null) =>
                Query(new DataObjectQueryPredicateParameterBuilder().SetSubjectIds(subjectIds).SetPeriod(from, to));

            public Task<ISubjectText[]> GetDataObjects(Uid subjectId = null, LocalDate from = null, LocalDate to = null) =>
                subjectId == null
                    ? Query(new DataObjectQueryPredicateParameterBuilder().SetPeriod(from, to))
                    : GetDataObjects([subjectId], from, to);

            /// <summary>
            /// Each stored version gives one point, dated by its entry time or, when that is
            /// missing, by its DateFrom. Both lowerLimit and changedWithin filter on that date, so
            /// a version without EntryAt whose DateFrom is before lowerLimit is dropped. The
            /// predicate is used as given: unlike Query, it is not narrowed to T's DoInfo.
            /// </summary>
            public async Task<HistoryPoint[]> GetHistoryPoints(DataObjectQueryPredicateParameter where, DateRange changedWithin = null)
            {
                var subjectTexts = await QuerySubjectTexts(where);
                return subjectTexts
                    .SelectMany(st => st.SubjectTextValues.Select(v => new HistoryPoint
                    {
                        Date = v.EntryAt ?? v.DateFrom,
                        EntryById = v.EntryById,
                        SubjectId = st.SubjectId,
                        SubjectTextId = st.Id,
                    }))
                    .Where(x => (lowerLimit == null || x.Date >= lowerLimit) && (changedWithin == null || changedWithin.IsWithin(x.Date)))
                    .ToArray();
            }

            private async Task<ISubjectText[]> Query(DataObjectQueryPredicateParameterBuilder where)
            {
                // Narrows by kind only when T declares a DoInfo; otherwise the query matches
                // subject texts of every kind that fit the other conditions.
                if (DataObjectInfo.FromType(typeof(T)) != null) where.SetDataObjectInfo<T>();
                return await QuerySubjectTexts(where.Build());
            }

            /// <summary>
            /// Returns the concrete SubjectText so that GetHistoryPoints can read
            /// SubjectTextValues, which ISubjectText does not expose.
            /// </summary>
            private Task<SubjectText[]> QuerySubjectTexts(DataObjectQueryPredicateParameter where) =>
                engine.QueryEx(new SubjectTextsQuery { Where = where });
        }
    }
}
