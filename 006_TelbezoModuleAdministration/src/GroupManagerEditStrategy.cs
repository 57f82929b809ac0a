/*
 * Keeps a subject's group memberships, each an entry with an optional from and to date, through
 * one unit of work taken at construction. SetGroup creates or widens the entry active today,
 * commits it and returns its range. RemoveGroup ends or deletes that entry. Both hold a lock
 * because they share the unit of work.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Org;
using Telbezo.Data.UnitOfWork;
using Telbezo.Utils;

namespace Telbezo.Module.Administration;

public class GroupManagerEditStrategy
{
    private readonly ISystemClock _systemClock;
    private readonly IUnitOfWork _uow;
    private readonly AsyncLock _lock = new AsyncLock();

    public GroupManagerEditStrategy(IUnitOfWorkManager uowManager, ISystemClock systemClock)
    {
        _systemClock = systemClock;
        _uow = uowManager.GetUoW();
    }

    public async Task<Tuple<LocalDate, LocalDate>?> SetGroup(Uid subjectId, Uid groupId, LocalDate from, LocalDate to)
    {
        Tuple<LocalDate, LocalDate>? result = null;
        using var locked = await _lock.LockAsync();
        var curGroups = await _uow.GetDataObjectOrNew<Telbezo.Data.Org.Groups>(subjectId);
        var date = _systemClock.LdToday();
        // Active today means From is unset or not later than today, and To is unset or not
        // earlier; only the first such entry is used.
        var firstOrDefault = curGroups.Entries.Where(x => x.GroupId.Equals(groupId)).Where(x => (x.From == null || x.From <= date) && (x.To == null || x.To >= date)).FirstOrDefault();
        GroupsEntry entry;
        if (firstOrDefault == null)
        {
            entry = new GroupsEntry
            {
                GroupId = groupId,
                From = from,
                To = to
            };
            curGroups.Entries.Add(entry);
        }
        else
        {
            entry = firstOrDefault;
            // Existing entries are only widened: an earlier from or a later to is taken, and a
            // narrower one is ignored.
            if (from != null && entry.From > from)
            {
                entry.From = from;
            }

            if (to != null && entry.To < to)
            {
                entry.To = to;
            }
        }
        // Writes only when tracked changes exist, for example not when the range already covered
        // the request.
        if (_uow.DoE.HasChanges())
        {
            await _uow.DoE.CommitAsync();
        }

       result = new Tuple<LocalDate, LocalDate>(entry.From, entry.To);
        return result;
    }

    public async Task RemoveGroup(Uid subjectId, Uid groupId, LocalDate to)
    {
        using var locked = await _lock.LockAsync();
        var curGroups = await _uow.GetDataObjectOrNew<Telbezo.Data.Org.Groups>(subjectId);
        var date = _systemClock.LdToday();
        var firstOrDefault = curGroups.Entries.Where(x => x.GroupId.Equals(groupId)).Where(x => (x.From == null || x.From <= date) && (x.To == null || x.To >= date)).FirstOrDefault();
        if (firstOrDefault != null)
        {
            // With a to after the entry's start, the entry is closed at to; otherwise, or with no
            // to, it is removed.
            if (to != null && firstOrDefault.From < to)
            {
                firstOrDefault.To = to;
            }
            else
            {
                curGroups.Entries.Remove(firstOrDefault);
            }
            await _uow.DoE.CommitAsync();
        }
    }
}
