/*
 * Builds a SigningSubject for one subject and date range from plan tasks, journal-entry tokens,
 * absences, notes, pinned notes and owner initials, all read through a read strategy and gated by
 * the flags in the fill options. Plan tasks and tokens are read first. Postponed plan tasks and
 * the journal entries they refer to are then followed in repeated passes until a pass records
 * nothing new. A private AlreadyConsidered record of seen journal-entry ids, plan-task ids and
 * journal-entry dates is shared by every loader, so no source is read twice and the passes can
 * end. Afterwards monitor dates are filled for on-demand tasks, pinned notes missing from the
 * range query are fetched by id, and initials are looked up for token and note owners.
 */
using Telbezo.Common.Interval;
using Telbezo.Data.Adm;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.DataObject.Versionable;
using Telbezo.Data.InformationProvider;


namespace Telbezo.Data.Care.SSR
{
    public class SigningSubjectFillStrategy
    {
        /// <summary>
        /// Supplies every journal entry, plan task, reason, absence and note read done by this
        /// class.
        /// </summary>
        private SigningSubjectReadStrategy myReadStrategy;
        /// <summary>
        /// May be null, in which case LoadInitals adds no initials.
        /// </summary>
        private IInformationProvider<string, Uid> myInitialsProvider;

        public SigningSubjectFillStrategy(SigningSubjectReadStrategy readStrategy, IInformationProvider<string, Uid> initialProvider)
        {
            myReadStrategy = readStrategy;
            myInitialsProvider = initialProvider;
        }
        /// <summary>
        /// Plan tasks and tokens load first because the postponation steps work on their results.
        /// Absences, notes and pinned notes are started without waiting and are awaited
        /// together. Initials are loaded last, once all tokens and notes are present.
        /// </summary>
        public async Task<SigningSubject> FillSigningSchedules(SigningSubjectFillOptions options)
        {
            var result = new SigningSubject() { Options = options };
            var alreadyConsidered = new AlreadyConsidered();
            // Marks the dates of the requested range as already read, so
            // LoadTokensForPostponations never re-reads a day that LoadTokens has covered.
            alreadyConsidered.SetJEDateAsConsidered(new DateRange(options.From, options.To).GetEnum());

            if (options.PTasks)
            {
                await LoadPlanTasks(result, alreadyConsidered, options);
            }
            if (options.Tokens)
            {
                await LoadTokens(result, alreadyConsidered, options);
            }
            // independed tasks
            var taks = new List<Task>();
            if (options.Absences)
            {
                // These started tasks write only to Absences, RNotes and Pinned, which the
                // postponation loop below does not touch.
                taks.Add(LoadAbsences(result));
            }
            if (options.RNotes)
            {
                taks.Add(LoadRNotes(result));
                taks.Add(LoadPinned(result));
            }
            if (options.Tokens)
            {
                if (options.PTasks)
                {
                    bool changed;
                    // A pass reads the source entries of postponed tasks and the entries on the
                    // new day of single-day postponations, and either read can bring in further
                    // plan tasks. The loop stops once neither call records a new journal-entry or
                    // plan-task id; since AlreadyConsidered only grows, each id triggers at most
                    // one read.
                    do
                    {
                        changed = false;
                        changed |= await LoadPostponations(result, alreadyConsidered, options);
                        changed |= await LoadTokensForPostponations(result, alreadyConsidered, options);
                    } while (changed);
                }
            }
            // Must complete before the pinned-note step, which compares Pinned with RNotes.
            await Task.WhenAll(taks);
            // Monitor dates are only computed when today lies inside the requested range.
            if (LocalDate.Today >= options.From && LocalDate.Today <= options.To)
            {
                var needMonitors = result.PTasks.Where(x => IntervalIncrementorFactory.OnDemandwithMonitorPattern.IsMatch(x.Definition.Interval)).Where(x => x.MonitorDate == null)
                        .ToArray();
                if (needMonitors.Length >= 1)
                {
                    foreach (var od in needMonitors)
                    {
                        // The monitor date is the latest date among this task's tokens;
                        // DefaultIfEmpty keeps Max from throwing when the task has no token.
                        od.MonitorDate = result.Tokens.Where(x => x.PTaskId == od.Id).Select(x => x.Date).DefaultIfEmpty().Max(x => x);
                    }
                    // The backward search starts the day before From, because dates inside the
                    // range were already covered by the tokens.
                    await FillMonitoredDates(result, options.From.AddDays(-1));
                }
            }
            if (options.RNotes)
            {
                // Pinned note ids not returned by the range query, e.g. notes outside From..To,
                // are read by id and their latest versions appended.
                var unresolved = result.Pinned.Except(result.RNotes.Select(x => x.Id)).ToArray();
                if (unresolved.Length >= 1)
                {
                    var temp = await myReadStrategy.ReadRNoteById(result.Options.SubjectId, unresolved, null);
                    result.RNotes.AddRange(temp.Select(x => x.Latest));
                }
            }
            if (options.Tokens)
            {
                // Runs last so owners of postponation tokens and of the pinned notes appended
                // above are included.
                await LoadInitals(result);
            }
            return result;
        }
        /// <summary>
        /// Walks back one calendar month per call looking for the latest journal-entry token
        /// matching each on-demand monitored task that still has no monitor date. A task matches a
        /// token when both StandardTaskId and Keyword are equal; within each matching key group the
        /// latest date wins. Recursion continues with the day before the month start while tasks
        /// remain unset and the month start is later than 60 days before today, so for a date in
        /// the current month it reads about three months in total.
        /// </summary>
        private async Task FillMonitoredDates(SigningSubject signingSubject, LocalDate date)
        {
            var ondemands = signingSubject.PTasks.Where(x => IntervalIncrementorFactory.OnDemandwithMonitorPattern.IsMatch(x.Definition.Interval)).Where(x => x.MonitorDate == null).ToArray();
            if (ondemands.Length >= 1)
            {
                var startDate = date.FirstDateInMonth();
                var jes = await myReadStrategy.ReadJournalEntries(signingSubject.Options.SubjectId, startDate, date);
                foreach (var block in
                    ondemands.Join(
                    jes.Select(x => x.Latest).SelectMany(x => x.Tokens.Select(t => new { t.Keyword, t.StandardTaskId, x.Date })),
                    a => new { a.Definition.StandardTaskId, a.Definition.Keyword },
                    b => new { b.StandardTaskId, b.Keyword },
                    (a, b) => new { b.StandardTaskId, b.Keyword, b.Date })
                    .ToArray()
                    .GroupBy(x => new { x.Keyword, x.StandardTaskId }))
                {
                    // The group key comes from a matching task, so First finds a task here; only
                    // the first task with that key gets the date.
                    ondemands.Where(x => x.Definition.Keyword == block.Key.Keyword && x.Definition.StandardTaskId == block.Key.StandardTaskId).First().MonitorDate = block.Max(x => x.Date);
                }
                if (startDate > LocalDate.Today.AddDays(-60))
                {
                    if (ondemands.Where(x => x.MonitorDate == null).Any())
                    {
                        await FillMonitoredDates(signingSubject, startDate.AddDays(-1));
                    }
                }
            }
        }
        /// <summary>
        /// Collects the distinct non-null owner ids of all tokens and notes, then resolves each to
        /// an initial. A provider that also implements IInformationProvider2 is queried once in a
        /// batch and missing ids get "~??"; otherwise the ids are passed to Catch first and then
        /// resolved one by one, with "#??" for missing values, so the marker shows which path
        /// produced it.
        /// </summary>
        private async Task LoadInitals(SigningSubject signingSubject)
        {
            if (myInitialsProvider == null)
                return;
            Uid[] sourceIds = signingSubject.Tokens.Select(x => x.OwnerId).Distinct().ToArray();
            Uid[] addersIds = signingSubject.RNotes.Select(x => x.OwnerId).ToArray();
            var ids = sourceIds.Union(addersIds).Where(x => x != null).Distinct().ToArray();
            if (myInitialsProvider is IInformationProvider2<string, Uid> p2)
            {
                var temp = await p2.GetAsync(ids);
                signingSubject.Initials.AddRange(ids.Select(x => new SigningSubjectInitialEntry() { Id = x, Initial = temp.Where(xx => xx.Key == x).Select(a => a.Value).FirstOrDefault() ?? "~??" }));
            }
            else
            {
                await myInitialsProvider.Catch(ids);
                signingSubject.Initials.AddRange(ids.Select(x => new SigningSubjectInitialEntry() { Id = x, Initial = myInitialsProvider?.GetSync(x) ?? "#??" }));
            }            
        }
        /// <summary>
        /// Returns the non-deleted task tokens of entries dated within the range. The span is
        /// counted in whole days: from the start of day 1 to late on day 3 gives 2.99 days, floored
        /// to 2, so the window runs from day 1 to the end of day 3.
        /// </summary>
        protected virtual IEnumerable<TToken> GetTaskTokens(IEnumerable<IVersionable<JournalEntry>> jes, LocalDate from, LocalDate to)
        {
            var andDays = (int)Math.Floor(to.Subtract(from).TotalDays);
            foreach (var tt in GetJournalEntriesForSubject(jes, from.Date, andDays).SelectMany(x => new TTokenBuilder(x.Latest).GetTaskToken().Where(y => y.Deleted == false)))
            {
                yield return tt;
            }
        }
        /// <summary>
        /// Keeps entries whose latest version is dated between the start of day and the end of the
        /// day andDays later; with andDays 0 that is one day.
        /// </summary>
        protected static IEnumerable<IVersionable<JournalEntry>> GetJournalEntriesForSubject(IEnumerable<IVersionable<JournalEntry>> jes, LocalDate day, int andDays = 0)
        {
            var start = day.Date;
            var end = day.DayEndDate().AddDays(andDays);
            var range = new DateRange(start, end);
            return jes.Where(x => range.IsWithin(x.Latest.Date));
        }
        /// <summary>
        /// Reads the range's journal entries, adds their tokens, and records the entry ids. Returns
        /// true when any entry id or, with PTasks, any plan-task id reached through
        /// LoadPostponationPts is new.
        /// </summary>
        private async Task<bool> LoadTokens(SigningSubject signingSubject, AlreadyConsidered alreadyConsidered, SigningSubjectFillOptions options)
        {
            var subjectId = signingSubject.Options.SubjectId;
            LocalDate from = signingSubject.Options.From;
            LocalDate to = signingSubject.Options.To;
            var jes = await myReadStrategy.ReadJournalEntries(subjectId, from, to);
            signingSubject.Tokens.AddRange(GetTaskTokens(jes, from, to));
            bool result = alreadyConsidered.SetConsidered(DataObjectType.Journalentry, jes.Select(x => x.Id));
            if (options.PTasks)
            {
                result |= await LoadPostponationPts(signingSubject, jes.Select(x => x.Latest).ToArray(), alreadyConsidered);
            }
            return result;
        }
        private async Task<bool> LoadTokensForPostponations(SigningSubject signingSubject, AlreadyConsidered alreadyConsidered, SigningSubjectFillOptions options)
        {
            // Selects postponed tasks that fall on one day, whose day has not been read, and that
            // have no token yet; only those still need their day's entries.
            var postponations = signingSubject.PTasks.Where(x => x.PostponedFromId != null && x.From == x.To.Date)
                .Where(x => alreadyConsidered.IsJeDateConsidered(x.From) == false)
                .Where(x => signingSubject.Tokens.Where(t => t.PTaskId == x.Id).Any() == false)
                .Select(x => new { From = x.From, Id = x.Id })
                .ToArray();
            var addedJes = new List<JournalEntry>();
            foreach (var date in postponations.GroupBy(x => x.From))
            {
                var from = date.Key;
                var to = date.Key.DayEndDate();
                var jes = await myReadStrategy.ReadJournalEntries(signingSubject.Options.SubjectId, from, to);
                var tokens = GetTaskTokens(jes, from, to).ToArray();
                var pTaskIds = date.Select(x => x.Id).ToArray();
                tokens = tokens.Where(x => pTaskIds.Contains(x.PTaskId)).ToArray();
                // TToken.ToBaseId maps each kept token to its journal-entry id; Single requires
                // exactly one read entry with that id. Only entries that supplied a token are
                // passed on.
                addedJes.AddRange(tokens.Select(x => TToken.ToBaseId(x.Id)).Distinct().Select(x => jes.Where(j => j.Id == x).Single()).Select(x => x.Latest));
                signingSubject.Tokens.AddRange(tokens);
                // Marks the day as read so later passes skip postponations on it; this does not
                // affect the returned flag.
                alreadyConsidered.SetJEDateAsConsidered(from);
            }
            bool result = false;
            if (addedJes.Count >= 1)
            {
                result |= alreadyConsidered.SetConsidered(DataObjectType.Journalentry, addedJes.Select(x => x.Id));
                if (options.PTasks)
                {
                    result |= await LoadPostponationPts(signingSubject, addedJes, alreadyConsidered);
                }
            }
            return result;
        }
        /// <summary>
        /// Reads, by id, the journal entries that postponed tasks came from and are not yet
        /// recorded, adds all their non-deleted tokens without a date filter, and then loads the
        /// plan tasks those entries refer to. Returns true if anything new was recorded.
        /// </summary>
        private async Task<bool> LoadPostponations(SigningSubject signingSubject, AlreadyConsidered alreadyConsidered, SigningSubjectFillOptions options)
        {
            bool result = false;
            var postPlanIds = signingSubject.PTasks.Where(x => x.PostponedFromId != null && alreadyConsidered.IsConsidered(DataObjectType.Journalentry, x.PostponedFromId) == false).Select(x => x.PostponedFromId).Distinct().ToArray();
            if (postPlanIds.Length >= 1)
            {
                var jes = await myReadStrategy.ReadJournalEntriesById(signingSubject.Options.SubjectId, postPlanIds, null);
                signingSubject.Tokens.AddRange(jes.SelectMany(x => new TTokenBuilder(x.Latest).GetTaskToken().Where(y => y.Deleted == false)));
                result |= alreadyConsidered.SetConsidered(DataObjectType.Journalentry, jes.Select(x => x.Id));
                if (options.PTasks)
                {
                    result |= await LoadPostponationPts(signingSubject, jes.Select(x => x.Latest).ToArray(), alreadyConsidered);
                }
            }
            return result;
        }
        /// <summary>
        /// For each entry, reads the plan tasks it refers to that are not yet recorded, resolving
        /// them as at the entry's date. Tasks from PostponedPlanTasks are resolved over their own
        /// start day, and tasks from the entry's tokens over the entry's day. The direct step runs
        /// first, so tasks it records are skipped by the token step.
        /// </summary>
        private async Task<bool> LoadPostponationPts(SigningSubject signingSubject, IEnumerable<JournalEntry> jes, AlreadyConsidered alreadyConsidered)
        {
            bool result = false;
            foreach (var je in jes)
            {
                var postPlanDirect = je.PostponedPlanTasks.Where(x => alreadyConsidered.IsConsidered(DataObjectType.Plantask, x) == false).ToArray();
                if (postPlanDirect.Length >= 1)
                {
                    var date = je.Date;
                    var temp = await myReadStrategy.ReadPlanTasksId(je.SubjectId, postPlanDirect, date);
                    foreach (var y in temp)
                    {
                        var t = y.Latest.From;
                        signingSubject.PTasks.AddRange(PTaskHelper.ResolvePTasks(new IVersionable<PlanTasks>[] { y }, null, t.Date, t.DayEndDate()));
                        result |= alreadyConsidered.SetConsidered(DataObjectType.Plantask, temp.Select(x => x.Id));
                    }
                }
                /*fra je tokens, da evt slettede opgaver ikke skal erstattes af planopgf*/
                var postPlanIndirect = je.Tokens.Where(x => x.PTaskId != null && x.PTaskId != Uid.Empty).Select(x => PlanTasks.ToBaseID(x.PTaskId)).Where(x => alreadyConsidered.IsConsidered(DataObjectType.Plantask, x) == false).ToArray();
                // Token task ids are reduced with PlanTasks.ToBaseID before the check, so ids are
                // compared in base form.
                if (postPlanIndirect.Length >= 1)
                {
                    var date = je.Date;
                    var temp = await myReadStrategy.ReadPlanTasksId(je.SubjectId, postPlanIndirect, date);
                    foreach (var y in temp)
                    {
                        signingSubject.PTasks.AddRange(PTaskHelper.ResolvePTasks(new IVersionable<PlanTasks>[] { y }, null, date, date.DayEndDate()));
                        result |= alreadyConsidered.SetConsidered(DataObjectType.Plantask, temp.Select(x => x.Id));
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Reads plan tasks and the group in a window widened by PTaskWindowInDays on both sides;
        /// with From on day 10 and a window of 3 the read starts on day 7.
        /// </summary>
        private async Task<bool> LoadPlanTasks(SigningSubject signingSubject, AlreadyConsidered alreadyConsidered, SigningSubjectFillOptions options)
        {
            var subjectId = signingSubject.Options.SubjectId;
            var from = signingSubject.Options.From.AddDays(-1 * options.PTaskWindowInDays);
            var to = signingSubject.Options.To.AddDays(options.PTaskWindowInDays);
            var plans = await myReadStrategy.ReadPlanTasksForSubjectId(subjectId, from, to);
            var group = await myReadStrategy.ReadPlanTasksGroup(subjectId, from);
            var ptasks = PTaskHelper.ResolvePTasks(plans, group, from, to).ToList();
            foreach (var reason in (await myReadStrategy.ReadPlanReasonsForSubjectId(subjectId, from, to)).Select(x => x.Latest))
            {
                // A reason is attached to every task with the same base id that has no reason yet,
                // so when several reasons share a base id the first one read is kept.
                foreach (var ptask in ptasks.Where(x => x.Definition.ReasonId == null && PlanTasks.ToBaseID(reason.Id) == PlanTasks.ToBaseID(x.Id)))
                {
                    ptask.Definition.ReasonId = reason.Id;
                    ptask.Definition.ReasonKeyword = reason.GetTitle();
                    ptask.Definition.ReasonSort = reason.Sort;
                }
            }
            signingSubject.PTasks.AddRange(ptasks);
            // Records the ids of the read plans, not of the resolved tasks, as plan tasks already
            // seen.
            return alreadyConsidered.SetConsidered(DataObjectType.Plantask, plans.Select(x => x.Id));
        }
        /// <summary>
        /// Reads the absence record as at From and adds entries from its latest version that pass
        /// the FromToFully check against From..To; a missing record or version adds nothing.
        /// </summary>
        private async Task LoadAbsences(SigningSubject ss)
        {
            var t1 = await myReadStrategy.ReadAbsencesForSubjectId(ss.Options.SubjectId, ss.Options.From);
            if (t1 == null)
                return;
            var t2 = t1.GetReadOnlyDataObject(t1.LatestDate);
            if (t2 != null)
            {
                var range = new DateRange(ss.Options.From, ss.Options.To);
                ss.Absences.AddRange(t2.Entries.Where(x => range.IsWithin(x.From, x.To, DateRange.IsWithinMode.FromToFully)));
            }
        }
        private async Task LoadRNotes(SigningSubject ss)
        {
            var temp = await myReadStrategy.ReadRNotesForSubjectId(ss.Options.SubjectId, ss.Options.From, ss.Options.To);
            ss.RNotes.AddRange(temp.Select(x => x.Latest));
        }
        private async Task LoadPinned(SigningSubject ss)
        {
            var temp = await myReadStrategy.ReadPinned(ss.Options.SubjectId);
            ss.Pinned.AddRange(temp);
        }
        /// <summary>
        /// Shared record of what has been read: ids per data object type and journal-entry dates.
        /// Every Set method returns true only if at least one value was new, and the postponation
        /// loop in FillSigningSchedules stops on that flag.
        /// </summary>
        private class AlreadyConsidered
        {
            private readonly Dictionary<DataObjectType, HashSet<Uid>> _uids = new();
            private readonly HashSet<LocalDate> _dates = new();
            private readonly Object _lock = new object();
            public bool IsConsidered(DataObjectType type, Uid id)
            {
                if (_uids.TryGetValue(type, out var hashset) == false)
                {
                    return false;
                }
                return hashset.Contains(id);
            }
            public bool SetConsidered(DataObjectType type, IEnumerable<Uid> ids)
            {
                var list = GetList(type);
                var result = false;
                foreach (var id in ids)
                {
                    result |= list.Add(id);
                }
                return result;
            }
            public bool SetConsidered(DataObjectType type, Uid id)
            {
                var list = GetList(type);
                return list.Add(id);
            }
            /// <summary>
            /// Creates the set for a type on first use; the lock with a second lookup keeps two
            /// creations for the same type from both calling Add, which would throw.
            /// </summary>
            private HashSet<Uid> GetList(DataObjectType type)
            {
                if (_uids.TryGetValue(type, out var hashset) == false)
                {
                    lock (_lock)
                    {
                        if (_uids.TryGetValue(type, out var hashset2))
                        {
                            return hashset2;
                        }
                        hashset = new HashSet<Uid>();
                        _uids.Add(type, hashset);
                    }
                }
                return hashset;
            }
            public bool IsJeDateConsidered(LocalDate date)
            {
                return _dates.Contains(date);
            }
            public bool SetJEDateAsConsidered(LocalDate date)
            {
                return _dates.Add(date);
            }
            public bool SetJEDateAsConsidered(IEnumerable<LocalDate> dates)
            {
                var result = false;
                foreach (var x in dates)
                    result |= _dates.Add(x);
                return result;
            }
        }
    }
}
