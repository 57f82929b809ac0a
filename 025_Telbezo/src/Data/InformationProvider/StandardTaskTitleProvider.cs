/*
 * Serves string titles by id. Lookups for given ids go through the base class with
 * FindStandardTaskTitlesQuery. GetInitTask bulk-loads the result of FindAllStandardTitlesQuery
 * into the base through Set, and GetAll runs that load on first use.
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
    public class StandardTaskTitleProvider : InformationProviderAsyncBase<string>, IInformationProvider<string, Uid>, IInformationProviderAll<string, Uid>
    {
        private readonly AsyncLock _lockAskDb;
        /// <summary>
        /// This query is static and shared by all instances; it is both sent to the engine and used
        /// to unpack the result.
        /// </summary>
        private static readonly FindAllStandardTitlesQuery _query = new FindAllStandardTitlesQuery();
        private readonly Func<Task<IQueryResult>> _loadAllTaskFactory;

        public bool IsInitialized { get; private set; }

        public StandardTaskTitleProvider(ICmdQryEngine qryEngine) : base(qryEngine, ids => new FindStandardTaskTitlesQuery(ids))
        {
            _lockAskDb = new AsyncLock();
            _loadAllTaskFactory = () => qryEngine.QueryAsync(_query);
        }

        /// <summary>
        /// The lock serialises concurrent loads. When the unpack result is null, the method returns
        /// before IsInitialized is set, so a later GetAll retries the load.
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
            // The flag is checked outside the lock, so early concurrent callers may each trigger a
            // load, one after another.
            if (!IsInitialized) await GetInitTask();
            return GetAllCurrentEntries();
        }
    }
}
