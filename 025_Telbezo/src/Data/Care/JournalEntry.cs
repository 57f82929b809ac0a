/*
 * Keeps a journal's entries and turns them into data entries and external references. Every new
 * entry goes through the full CreateEntry overload, which numbers it from TokenCount and appends
 * it to Tokens; the other overloads only unpack a task, plan task, definition or existing entry
 * into that call. Entries are soft-deleted through Deleted, so GetData and GetExternalReferences
 * filter on it before reading them. GetData reads fixed keys from each entry's DataCollection and
 * emits one DataInPeriodOfOwner per value, owned by OwnerId and stamped from Date.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Standards;
using Telbezo.Utils;

namespace Telbezo.Data.Care;

public sealed partial class JournalEntry : DataObject.IDataObject, IWithExternalReferences, IWithDate, IWithDataEntries, IWithOwnerId {
    public const int NoteLengthTreshold = 50;

    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.JournalEntry, null);

    /// <summary>
    /// Copies an existing entry into a new one with a fresh Id. The stored scheduled span is turned
    /// back into a TimeSpan so the main overload can convert it again. The data pairs are added
    /// after creation, into a collection that starts empty because no dictionary is passed.
    /// </summary>
    public JournalEntryEntry CreateEntry(JournalEntryEntry e)
    {
        var newEntry = this.CreateEntry(e.StandardTaskId,e.Keyword,e.SignCode, e.Cause, e.EntryAt, e.ScheduledStart, e.ScheduledSpan.ToTimeSpanEx(), e.DoneAt, e.PTaskId, e.Note, e.Deleted);
        foreach (var item in e.DataCollection)
        {
            newEntry.DataCollection.Add(item.Key,item.Value);
        }

        return newEntry;
    }

    public JournalEntryEntry CreateEntry(IPlanTaskDefinition definition, SignCode signcode, Cause cause, LocalDate entryAt, LocalDate scheduledStart = null, TimeSpan? scheduledSpan = null, LocalDate doneAt = null, Uid pTaskId = null, string note = null, bool deleted = false, IDictionary<string, string> dataCollection = null)
    {
        return this.CreateEntry(definition.StandardTaskId, definition.Keyword, signcode, cause, entryAt, scheduledStart, scheduledSpan, doneAt, pTaskId, note, deleted, dataCollection);
    }

    public JournalEntryEntry CreateEntry(StdTask stdTask, SignCode signcode, Cause cause, LocalDate entryAt, LocalDate scheduledStart = null, TimeSpan? scheduledSpan = null, LocalDate doneAt = null, Uid pTaskId = null, string note = null, bool deleted = false, IDictionary<string, string> dataCollection = null)
    {
        return this.CreateEntry(stdTask.Id, stdTask.Keyword,signcode, cause, entryAt, scheduledStart, scheduledSpan, doneAt, pTaskId, note, deleted, dataCollection);
    }

    public JournalEntryEntry CreateEntry(PTask pTask, SignCode signcode, Cause cause, LocalDate entryAt, LocalDate scheduledStart = null, TimeSpan? scheduledSpan = null, LocalDate doneAt = null, string note = null, bool deleted = false, IDictionary<string, string> dataCollection = null)
    {
        return this.CreateEntry(pTask.Definition.StandardTaskId, pTask.Definition.Keyword, signcode, cause, entryAt, scheduledStart, scheduledSpan, doneAt, pTask.Id, note, deleted, dataCollection);
    }

    /// <summary>
    /// Pre-incrementing TokenCount gives each entry the next number, and nothing here lowers
    /// TokenCount, so numbers freed by RemoveEntry are not reused. A null keyword or note is stored
    /// as an empty string, and the entry is in Tokens before it is returned.
    /// </summary>
    public JournalEntryEntry CreateEntry(Uid standarTaskId, string keyword, SignCode signcode, Cause cause, LocalDate entryAt, LocalDate scheduledStart = null, TimeSpan? scheduledSpan = null, LocalDate doneAt = null, Uid pTaskId = null, string note = null, bool deleted = false, IDictionary<string, string> dataCollection = null)
    {
        
        var newEntry = new JournalEntryEntry
        {
            Id = ++this.TokenCount,
            StandardTaskId = standarTaskId,
            Keyword = keyword ?? string.Empty,
            SignCode = signcode,
            Cause = cause,
            ScheduledStart = scheduledStart,
            ScheduledSpan = scheduledSpan.ToPeriodEx(),
            DoneAt = doneAt,
            PTaskId = pTaskId,
            Note = note ?? string.Empty,
            EntryAt = entryAt,
            Deleted = deleted
        };
        
        if (dataCollection is not null)
            newEntry.DataCollection.Add(dataCollection);

        Tokens.Add(newEntry);

        return newEntry;
    }

    /// <summary>
    /// Removes the entry outright instead of marking it deleted, so GetData no longer sees it at
    /// all, not even for the empty LP placeholder that deleted entries can trigger. An unknown
    /// number does nothing.
    /// </summary>
    public void RemoveEntry(short nr)
    {
        var item = Tokens.FirstOrDefault(x => x.Id == nr);
        if (item != null)
        {
            Tokens.Remove(item);
        }
    }

    /// <summary>
    /// Replaces an entry by a copy with a new number and keeps the old one in Tokens, marked
    /// deleted. Returns null if no entry has that number or it is already deleted, so repeating the
    /// call on the same number has no effect.
    /// </summary>
    public JournalEntryEntry DeleteAndCreateNew(int nr)
    {
        JournalEntryEntry returnValue = null;
        var item = Tokens.FirstOrDefault(x => x.Id == nr);
        if (item != null && !item.Deleted)
        {
            returnValue = CreateEntry(item);
            item.Deleted = true;
        }

        return returnValue;
    }

    public IEnumerable<IDataEntry> GetData()
    {
        var res = new List<IDataEntry>();

        // LP, BP and BT values share one clock that starts at Date and moves one minute per
        // emitted item, so two LP values and one BP get Date, Date+1min and Date+2min.
        var curTime = new LocalDate(Date);
        foreach (var item in Tokens.Where(x => !x.Deleted && (x.DataCollection?.ContainsKey("LP") ?? false)))
        {
            var lp = item.DataCollection["LP"] ?? string.Empty;
            res.Add(new DataInPeriodOfOwner(DataEntryCodes.Lp,lp,curTime,curTime,OwnerId));
            curTime = curTime.AddMinutes(1);
        }
        
        foreach (var item in Tokens.Where(x => !x.Deleted && (x.DataCollection?.ContainsKey("BP") ?? false)))
        {
            var bpString = item.DataCollection["BP"] ?? string.Empty;
            // BP becomes repeats of code 31 (and 32 for its count part). When no list can be
            // built, the item is still added with an empty value.
            var lp3133 = Create3133Entry(31, bpString)  ?? string.Empty;
            res.Add(new DataInPeriodOfOwner(DataEntryCodes.Lp,lp3133,curTime,curTime,OwnerId));
            curTime = curTime.AddMinutes(1);
        }
        
        foreach (var item in Tokens.Where(x => !x.Deleted && (x.DataCollection?.ContainsKey("BT") ?? false)))
        {
            var btString = item.DataCollection["BT"] ?? string.Empty;
            var lp3133 = Create3133Entry(33, btString)  ?? string.Empty;
            res.Add(new DataInPeriodOfOwner(DataEntryCodes.Lp,lp3133,curTime,curTime,OwnerId));
            curTime = curTime.AddMinutes(1);
        }

        // Span and Spans restart at Date with their own one-minute sequence.
        curTime = new LocalDate(Date);

        foreach (var item in Tokens.Where(x => !x.Deleted && (x.DataCollection?.ContainsKey("Span") ?? false)))
        {
            var value = item.DataCollection["Span"] ?? string.Empty;
            res.Add(new DataInPeriodOfOwner(DataEntryCodes.Span,value,curTime,curTime,OwnerId));
            curTime = curTime.AddMinutes(1);
        }
        
        foreach (var item in Tokens.Where(x => !x.Deleted && (x.DataCollection?.ContainsKey("Spans") ?? false)))
        {
            var value = item.DataCollection["Spans"] ?? string.Empty;
            foreach (var spansItem in DCSpansHelper.ParseJson(value))
            {
                // Null and zero spans are skipped and do not advance the clock. The span's key is
                // passed as the extra argument.
                if (spansItem.Value != null && spansItem.Value != 0)
                {
                    res.Add(new DataInPeriodOfOwner(DataEntryCodes.Span,$"{spansItem.Value!}",curTime,curTime,OwnerId,spansItem.Key));
                    curTime = curTime.AddMinutes(1);
                }
            }
        }

        curTime = new LocalDate(Date);
        // If any deleted entry carried LP, BP, BT or Span and nothing above produced an Lp item, a
        // single empty Lp item is added; the check against res keeps it to one. Spans is not in
        // this list.
        foreach (var key in Tokens.Where(x => x.Deleted).SelectMany(x => x.DataCollection).Select(x => x.Key).Distinct())
        {
            if (key is "LP" or "BP" or "BT" or "Span")
            {
                if(res.All(x => x.Code != DataEntryCodes.Lp))
                    res.Add(new DataInPeriodOfOwner(DataEntryCodes.Lp,string.Empty,curTime,curTime,OwnerId));
            }
        }
        
        // MK, AG and PD values go out under their mapped codes, all stamped at Date without
        // advancing the clock.
        curTime = new LocalDate(Date);
        foreach (var item in Tokens.Where(x => !x.Deleted && (x.DataCollection?.ContainsKey("MK") ?? false)))
        {
            var value = item.DataCollection["MK"] ?? string.Empty;
            res.Add(new DataInPeriodOfOwner(DataEntryCodes.MKKP,value,curTime,curTime,OwnerId));
        }
        
        curTime = new LocalDate(Date);
        foreach (var item in Tokens.Where(x => !x.Deleted && (x.DataCollection?.ContainsKey("AG") ?? false)))
        {
            var value = item.DataCollection["AG"] ?? string.Empty;
            res.Add(new DataInPeriodOfOwner(DataEntryCodes.VALMETRA,value,curTime,curTime,OwnerId));
        }
        
        curTime = new LocalDate(Date);
        foreach (var item in Tokens.Where(x => !x.Deleted && (x.DataCollection?.ContainsKey("PD") ?? false)))
        {
            var value = item.DataCollection["PD"] ?? string.Empty;
            res.Add(new DataInPeriodOfOwner(DataEntryCodes.PDS,value,curTime,curTime,OwnerId));
        }
        
        curTime = new LocalDate(Date);
        
        // Each key of a live entry that DataEntryCodeMappingVxxx maps is emitted under the mapped
        // code. Its time is the entry's DoneAt when that entry's own T key is exactly "1",
        // otherwise Date. Unmapped keys fall out through the empty-code filter.
        foreach (var item in Tokens.Where(x => !x.Deleted).SelectMany(x => x.DataCollection
                     .Select(c => new
                     {
                         VCode = DataCollectionKey.DataEntryCodeMappingVxxx.TryGetValue(c.Key, out var resultCode) ? resultCode : string.Empty,
                         Value = c.Value,
                         Time = x.DataCollection.TryGetValue("T", out var newdate) && newdate == "1" ? x.DoneAt : this.Date
                     })).Where(x=>!string.IsNullOrEmpty(x.VCode)))
        {
            res.Add(new DataInPeriodOfOwner(item.VCode,item.Value,item.Time,item.Time,OwnerId));
        }

        // An empty result still yields one empty Lp item at Date, so the list returned here is
        // never empty.
        if (res.Count == 0)
        {
            res.Add(new DataInPeriodOfOwner(DataEntryCodes.Lp, "", curTime, curTime, OwnerId));
        }
        return res;
    }

    /// <summary>
    /// Turns "minutes;count" into a comma list. The minutes are rounded to 5-minute steps of
    /// code3133, and the count adds that many repeats of code3133+1. For code 31 and "12;2": 12/5 =
    /// 2.4 rounds to 2, giving "31,31,32,32", and "10" alone gives "31,31". A missing or
    /// unparseable count is taken as 0. Zero, negative or unparseable minutes return null.
    /// </summary>
    private static string? Create3133Entry(int code3133, string value)
    {
        var values = value.Split(';');
        // gültiger Wertebereich 0-99. Wertebereich für J3133-0023: 0-20 (Angaben in Minuten; 5-Minuten-Takt zur Unterscheidung unterschiedlicher Tätigkeiten)
        var span = values.Length > 1 && int.TryParse(values[1], out var spanValue) ? spanValue : 0;
        if (int.TryParse(values[0], out var value3133))
        {
            var dvg1Takts = (int)Math.Round(value3133 / 5d);
            if (value3133 > 0)
            {
                if (span > 0)
                {
                    return $"{string.Join(",",Enumerable.Repeat(code3133.ToString(), dvg1Takts))},{string.Join(",",Enumerable.Repeat((code3133 + 1).ToString(), span))}";
                }
                else
                {
                    return string.Join(",",Enumerable.Repeat(code3133.ToString(), dvg1Takts));
                }
               
            }
        }

        return null;
    }

    /// <summary>
    /// One reference per distinct standard task id among live entries, with Count set to the number
    /// of live entries that carry it. Entries without a task id are left out.
    /// </summary>
    public IEnumerable<DataObjectExternalReference> GetExternalReferences()
    {
        return Tokens.Where(x => !x.Deleted).Where(x => !x.StandardTaskId.IsNullOrEmpty()).GroupBy(x=>x.StandardTaskId).Select(x=>new DataObjectExternalReference()
        {
            ExternalId = x.Key,
            Type = ExternalReferenceType.JournalEntry_Task,
            Count = x.Count()
        });
    }
}
