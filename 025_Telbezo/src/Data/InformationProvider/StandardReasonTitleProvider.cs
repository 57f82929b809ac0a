/*
 * Serves string titles by id. Lookups for given ids go through the base class with
 * FindStandardTitlesQuery. GetInitTask bulk-loads every entry into the base through Set, and
 * GetAll runs that load on first use before returning the base's current entries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Utils;

namespace Telbezo.Data.InformationProvider
{
    public class StandardReasonTitleProvider : InformationProviderAsyncBase<string>, IInformationProvider<string, Uid>, IInformationProviderAll<string, Uid>
    {
        private readonly AsyncLock _lockAskDb;
        /// <summary>
        /// This query is static and shared by all instances; it is both sent to the engine and used
        /// to unpack the result.
        /// </summary>
        private static readonly FindAllStandardTitlesQuery _query = new FindAllStandardTitlesQuery();
        private readonly Func<Task<IQueryResult>> _loadAllTaskFactory;

        public bool IsInitialized { get; private set; }

        public StandardReasonTitleProvider(ICmdQryEngine qryEngine) : base(qryEngine, ids => new FindStandardTitlesQuery(ids))
        {
            _lockAskDb = new AsyncLock();
            _loadAllTaskFactory = () => qryEngine.QueryAsync(_query);
        }

        /// <summary>
        /// Holds the async lock across the query and the Set loop, so concurrent loads run one
        /// after another. A null unpack result returns early and leaves IsInitialized false, so the
        /// next GetAll tries again.
        /// </summary>
        public async Task GetInitTask()
        {
            using (await _lockAskDb.LockAsync())
            {
                var dataItems = _query.UnpackMany(await _loadAllTaskFactory());
                if (dataItems == null) return;
                foreach (var dataItem in dataItems)
                {
                    Set(dataItem.Id, dataItem.Value);
                }

                IsInitialized = true;
            }
        }

        public async Task<IEnumerable<KeyValuePair<Uid, string>>> GetAll()
        {
            // The flag is read outside the lock, so each caller arriving before the first load
            // finishes runs its own load in turn.
            if (!IsInitialized) await GetInitTask();
            return GetAllCurrentEntries();
        }
    }
}
