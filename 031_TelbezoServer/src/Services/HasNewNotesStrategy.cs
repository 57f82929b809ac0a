/*
 * Answers, per subject, whether the new-note flag is set, and caches each answer for one minute so
 * repeated checks within that window skip the query. A single async lock serializes every lookup
 * and the Set reset, so the query runs while other callers wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Server.Services;

public class HasNewNotesStrategy
{
    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly Dictionary<Uid, (DateTime Ts, bool Val)> _cache = new Dictionary<Uid, (DateTime Ts, bool Val)>();
    private AsyncLock _lock = new AsyncLock();
    
    public HasNewNotesStrategy(ICmdQryEngine cmdQryEngine)
    {
        _cmdQryEngine = cmdQryEngine;

    }
    
    public async Task<bool> HasNewNotes(Uid subjectId)
    {
        // A null subject short-circuits to false before the lock is taken.
        if (subjectId == null)
        {
            return false;
        }
        
        using (await _lock.LockAsync())
        {
            if (_cache.TryGetValue(subjectId, out var agedValue))
            {
                // Example: a value stored at 10:00:00 is returned for calls up to 10:00:59; a call
                // at 10:01:00 or later queries again.
                if (agedValue.Ts > DateTime.Now.AddMinutes(-1))
                {
                    return agedValue.Val;
                }
            }
            else
            {
                // A first sighting stores false before querying. If the query then throws, that
                // placeholder remains and answers false for the next minute.
                _cache.Add(subjectId, (DateTime.Now, false));
            }

            var query = new IsFlagSetForSubject() { Flag = SubjectFlagNames.NewNote };
            query.SubjectIds.Add(subjectId);
            var res = await _cmdQryEngine.QueryEx(query);
            // The result is true only when a returned entry matches this subject and has its flag
            // set; an empty result gives false.
            var newNote = res.Where(x => x.Value && x.Id == subjectId).Any();
            _cache[subjectId] = (DateTime.Now, newNote);

            return newNote;
        }
    }

    /// <summary>
    /// Clears the flag for subjects already cached and refreshes their timestamp; unknown subjects
    /// are not added. This takes the same lock as HasNewNotes.
    /// </summary>
    public async Task Set(Uid subjectId)
    {
        using (await _lock.LockAsync())
        {
            if (_cache.ContainsKey(subjectId))
            {
                _cache[subjectId] = (DateTime.Now, false);
            }
        }
    }
}
