/*
 * Builds the documentation list for a subject as day-by-day packages. Each package pairs the
 * journal tokens, grouped by day and owner, with the RNote scopes whose dates overlap it. The
 * public entry points fetch data through the command/query engine, or take it from the caller, and
 * all of them end in GetEntries. GetEntries cuts the date range into slices and splits the result
 * per date. The initials providers must be filled through Catch before GetInitial reads them
 * synchronously, so every entry point calls Catch before building entries. Token notes of 50 or
 * more characters are first turned into standalone RNotes by HandleLongNotes, which changes the
 * lists it is given.
 */
using Microsoft.Extensions.Logging;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes.Care
{
    public class DocumentationListPackageProvider
    {
        /// <summary>
        /// Both providers are null when no factory is passed to the constructor, and then every
        /// initial comes out as an empty string.
        /// </summary>
        private readonly IInformationProvider<string, Uid>? _subjectInitialProvider;
        private readonly IInformationProvider<string, Uid>? _subjectTextInitialsProvider;
        private ICmdQryEngine _cmdQryEngine;
        private ILogger<DocumentationListPackageProvider> _logger;
        public DocumentationListPackageProvider(
            ICmdQryEngine cmdQryEngine,
            IInformationProviderFactory? informationProviderFactory,
            ILogger<DocumentationListPackageProvider> logger
            )
        {
            _cmdQryEngine = cmdQryEngine;
            _logger = logger;
            _subjectInitialProvider = informationProviderFactory?.OfInitial();
            _subjectTextInitialsProvider = informationProviderFactory?.OfSubjectTextInitials();
        }
        /// <summary>
        /// Passes false for useOwnerIdForInitial, so notes that already have an Id take their
        /// initials from the subject-text provider.
        /// </summary>
        public Task<List<DocumentationListScopeEntriesPackage>> GetPackages(SigningSubject ss)
        {
            return GetPackages(new DateRange(ss.Options.From, ss.Options.To), ss.Tokens, ss.RNotes, ss.Pinned, false);
        }
        /// <summary>
        /// Modifies the tokens and rNotes lists passed in: long-note RNotes are inserted into
        /// rNotes, and the notes of those tokens are shortened.
        /// </summary>
        public async Task<List<DocumentationListScopeEntriesPackage>> GetPackages(DateRange range, IList<TToken> tokens, IList<RNote> rNotes, IList<Uid> pinned, bool useOwnerIdForInitial)
        {
            List<DocumentationListScopeEntriesPackage> result = new();
            HandleLongNotes(ref tokens, ref rNotes);

            // Notes with an empty Id are the synthetic ones from HandleLongNotes, and they only
            // have an owner to take an initial from.
            var ownerIdsForInitial = tokens
                .Select(x => x.OwnerId)
                .Union(rNotes.Where(x => x.Id.IsNullOrEmpty()).Select(x => x.OwnerId))
                .Distinct();
            
            if (_subjectInitialProvider != null)
            {
                // Prefetches owner initials for every note and token owner, and text initials by
                // note Id, so the later GetSync calls find them cached.
                await _subjectInitialProvider.Catch(ownerIdsForInitial.Union(rNotes.Select(x=>x.OwnerId)).Distinct());
                await _subjectTextInitialsProvider.Catch(rNotes.Select(x => x.Id));
            }

            // Deleted notes are dropped here, while tokens are passed through unfiltered; a null
            // pinned list marks no note as pinned.
            DocumentationListScopeEntriesPackage[] rnotEntriesPackages = GetEntries(range, tokens, rNotes.Where(x => x.IsDeleted == false).Select(x => RNoteScope.Create(x, pinned?.Contains(x.Id) ?? false, GetInitial(x, useOwnerIdForInitial))));
            result.AddRange(rnotEntriesPackages);
            return result;
        }
        /// <summary>
        /// Queries the subject texts that carry the PinnedRNote flag and returns only their Ids.
        /// </summary>
        public async Task<Uid[]> GetPinnedRNoteIds(Uid subjectId)
        {
            FindSubjectTextsWithFlag2 fswf = FindSubjectTextsWithFlag2.Create(SubjectTextFlagNames.PinnedRNote, subjectId);
            return (await _cmdQryEngine.QueryEx(fswf)).Select(x => x.Id).ToArray();
        }
        public async Task<List<DocumentationListScopeEntriesPackage>> GetPackagesPinned(Uid subjectId)
        {
            List<DocumentationListScopeEntriesPackage> result = new();
            var pinnedIds = await GetPinnedRNoteIds(subjectId);
            if (pinnedIds.Length != 0)
            {
                // Pinned notes are loaded by Id alone, so they can lie anywhere in time.
                DataObjectQueryPredicateParameter dop = new DataObjectQueryPredicateParameterBuilder().SetIds(pinnedIds).Build();
                DataObjectQuery doq = new DataObjectQuery(dop, null);
                RNote[] rNotes = await _cmdQryEngine.QueryEx<RNote>(doq);
                if (rNotes.Length != 0)
                {
                    if (_subjectInitialProvider != null)
                    {
                        await _subjectTextInitialsProvider.Catch(rNotes.Select(x => x.Id));
                        await _subjectInitialProvider.Catch(rNotes.Select(x => x.OwnerId));
                    }
                    // The range runs from the earliest to the latest From date; notes that end
                    // later still overlap it because GetEntries matches in PartWithin mode.
                    DateRange range = new DateRange(rNotes.Select(x => x.From).Min(), rNotes.Select(x => x.From).Max());
                    DocumentationListScopeEntriesPackage[] epArr = GetEntries(range, null, rNotes.Where(x => x.IsDeleted == false).Select(x => RNoteScope.Create(x, true, GetInitial(x, false))));
                    result.AddRange(epArr.SelectMany(x => x.SplitDates()));
                }
            }
            return result;
        }
        public async Task<List<DocumentationListScopeEntriesPackage>> GetPackagesLabeled(Uid subjectId, string labels)
        {
            List<DocumentationListScopeEntriesPackage> result = new();
            // Empty labels or a null subject give an empty list without any query.
            if ((string.IsNullOrEmpty(labels) == false) && (subjectId != null))
            {
                DataObjectQueryPredicateParameter dop = new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<RNote>().SetSubjectId(subjectId).SetLabels(labels).Build();
                DataObjectQuery doq = new DataObjectQuery(dop, null);
                var rNotes = (await _cmdQryEngine.QueryEx<RNote>(doq)).Where(x => x.IsDeleted == false).ToArray(); ;
                // The pinned flags are queried separately so that each labelled note can be marked
                // as pinned or not.
                FindSubjectTextsWithFlag2 fswf = FindSubjectTextsWithFlag2.Create(SubjectTextFlagNames.PinnedRNote, subjectId);
                var pinned = await _cmdQryEngine.QueryEx(fswf);
                Uid[] pinnedResult = pinned.Select(x => x.Id).ToArray();
                if (_subjectTextInitialsProvider != null)
                {
                    await _subjectTextInitialsProvider.Catch(rNotes.Select(x=>x.Id));
                }

                // The early return also keeps Min and Max below from running on an empty sequence,
                // where they would throw.
                if (rNotes.Length == 0)
                {
                    return result;
                }
                DateRange range = new DateRange(rNotes.Select(x => x.From).Min(), rNotes.Select(x => x.From).Max());
                DocumentationListScopeEntriesPackage[] epArr = GetEntries(range, null, rNotes.Where(x => x.IsDeleted == false).Select(x => RNoteScope.Create(x, pinnedResult.Contains(x.Id),GetInitial(x, false))));
                result.AddRange(epArr.SelectMany(x => x.SplitDates()));
            }
            return result;
        }
        /// <summary>
        /// Finds the latest earlier date that has either a journal entry or an RNote for the
        /// subject, with both queries running concurrently.
        /// </summary>
        public async Task<LocalDate> FindDateOfPreviousPackage(Uid subjectId, LocalDate date)
        {
            DataObjectPreviousDateQuery doqRN = new DataObjectPreviousDateQuery()
            {
                Date = date,
                SubjectId = subjectId,
                DoInfo = RNote.DoInfo
            };
            DataObjectPreviousDateQuery doqJE = new DataObjectPreviousDateQuery()
            {
                Date = date,
                SubjectId = subjectId,
                DoInfo = JournalEntry.DoInfo
            };
            Task<LocalDate>[] queries = new Task<LocalDate>[] { _cmdQryEngine.QueryOneEx(doqJE), _cmdQryEngine.QueryOneEx(doqRN) };
            await Task.WhenAll(queries);
            LocalDate result = queries.Select(x => x.Result).DefaultIfEmpty(LocalDate.MinDate).Max();
            // MinDate means neither query found anything, and that case is returned as null.
            return result > LocalDate.MinDate ? result : null;
        }

        /// <summary>
        /// Turns each token whose note has 50 or more characters into an RNote with an empty Id
        /// that covers only the token's date. Its text is the formatted data collection, a blank
        /// line and the note, or the note alone when the collection is empty. The token keeps only
        /// "..." as its note, so the text appears just once.
        /// </summary>
        private void HandleLongNotes(ref IList<TToken> tokens, ref IList<RNote> rNotes)
        {
            DataCollectionOfToken2StringFormater dcsf = new DataCollectionOfToken2StringFormater();
            foreach (TToken token in tokens.Where(x => (x.Note?.Length ?? 0) >= 50))
            {
                RNote rNoteLongNote = new RNote()
                {
                    Id = Uid.Empty,
                    OwnerId = token.OwnerId,
                    SubjectId = token.SubjectId,
                    Keyword = token.Keyword,
                    Text = token.DataCollection.Count != 0 ? dcsf.Resolve(token) + System.Environment.NewLine + System.Environment.NewLine + token.Note : token.Note,
                    From = token.Date,
                    To = token.Date
                };
                // Inserts before the first note that starts later, which keeps a From-ordered list
                // in order. Example: notes from days 3, 5 and 8 and a token on day 5 give a note
                // placed before day 8, after the existing day-5 note.
                RNote? rNote = rNotes.Where(x => x.From > rNoteLongNote.From).FirstOrDefault();
                if (rNote != null)
                {
                    rNotes.Insert(rNotes.IndexOf(rNote), rNoteLongNote);
                }
                else
                {
                    rNotes.Add(rNoteLongNote);
                }
                token.Note = "...";
            }
        }

        /// <summary>
        /// Loads journal entries and RNotes for the subject over the range, optionally as they
        /// stood at versionFrom, then hands them to the list-based GetPackages.
        /// </summary>
        public async Task<List<DocumentationListScopeEntriesPackage>> GetPackages(Uid subjectId, DateRange range, bool includeJournals, bool includeRNotes, IList<Uid> pinned = null, LocalDate versionFrom = null)
        {
            _logger.LogDebug("DocumentationListPackageProvider.GetPackages");
            DataObjectAccess doa = new(_cmdQryEngine);
            ISubjectText[] jeTask = Array.Empty<ISubjectText>();
            ISubjectText[] rnTask = Array.Empty<ISubjectText>();
            if (includeJournals)
            {
                // The history repository resolves each object to its version at versionFrom; a
                // null versionFrom reads current data.
                jeTask = (await doa.GetDataObjectHistoryRepository<JournalEntry>(versionFrom).GetDataObjects(subjectId, range.From, range.To));
            }
            if (includeRNotes)
            {
                rnTask = (await doa.GetDataObjectHistoryRepository<RNote>(versionFrom).GetDataObjects(subjectId, range.From, range.To));
            }
            List<TToken> tokens = new();
            // Each journal entry can yield several tokens, and deleted tokens are left out.
            tokens.AddRange(jeTask.SelectMany(x => GetTokens(x, subjectId, versionFrom)).Where(x => x.Deleted == false));
#pragma warning disable IDE0028
            // toks and tokens are the same list, so clearing tokens below also empties what is
            // passed on.
            IList<TToken> toks = tokens;
#pragma warning restore IDE0028

            List<RNote> rNotes = new();
            // Notes with no keyword, no text and no forms are skipped, as are notes with no version
            // at versionFrom (not written yet then; journal entries: GetTokens).
            rNotes.AddRange(rnTask.Select(x => x.GetReadOnlyDataObject<RNote>(versionFrom)).Where(x => x != null).Where(x => !string.IsNullOrEmpty(x.Keyword) || !string.IsNullOrEmpty(x.Text) || x.FormsCount > 0));
#pragma warning disable IDE0028
            IList<RNote> rnts = rNotes;
#pragma warning restore IDE0028
            // Long token notes become RNotes only when notes are part of the view.
            if (includeRNotes)
            {
                HandleLongNotes(ref toks, ref rnts);
            }
            if (includeJournals == false)
            {
                jeTask = Array.Empty<ISubjectText>();
                tokens.Clear();
            }
            // The current view, with no versionFrom, shows owner initials; a historical view shows
            // the stored text initials.
            return await GetPackages(range, toks, rnts, pinned, versionFrom == null);
        }
        /// <summary>
        /// Returns no tokens when the subject text or its version at versionFrom is missing. It
        /// fills a missing Date or OwnerId on the entry from the subject text before the builder
        /// reads them.
        /// </summary>
        private IEnumerable<TToken> GetTokens(ISubjectText? x, Uid subjectId, LocalDate versionFrom)
        {
            if (x == null)
            {
                _logger?.LogWarning("Null reference for GetTokens (ISubjectText): {id}", subjectId.ToGuidString());
                return Array.Empty<TToken>();
            }
            JournalEntry? je = x.GetReadOnlyDataObject<JournalEntry>(versionFrom);
            if (je == null)
            {
                _logger?.LogWarning("Null reference for GetTokens (JournalEntry): {id}", subjectId.ToGuidString());
                return Array.Empty<TToken>();
            }
            if (je.Date == null)
            {
                je.Date = x.DateFrom;
                Log.Information("je.Date = x.DateFrom");
            }
            if (je.OwnerId == null)
            {
                je.OwnerId = x.OwnerId;
                Log.Information("je.OwnerId = x.OwnerId;");
            }
            TTokenBuilder ttb = new(je);
            return ttb.GetTaskToken();
        }
        /// <summary>
        /// Synthetic notes with no Id, or any note when useOwnerIdForInitial is set, are looked up
        /// by owner; otherwise the initials are looked up by note Id.
        /// </summary>
        private string GetInitial(RNote rNote, bool useOwnerIdForInitial)
        {
            if((rNote == null) || _subjectInitialProvider == null)
            {
                return string.Empty;
            }
            if (useOwnerIdForInitial || rNote.Id.IsNullOrEmpty())
            {
                return _subjectInitialProvider.GetSync(rNote.OwnerId);
            }
            return _subjectTextInitialsProvider.GetSync(rNote.Id);
        }
        /// <summary>
        /// Builds packages slice by slice from newest to oldest. A note that overlaps several
        /// slices is kept only in the first, newest one, because its Id is recorded after use;
        /// empty Ids are not recorded. Null inputs count as empty.
        /// </summary>
        private DocumentationListScopeEntriesPackage[] GetEntries(DateRange range, IEnumerable<TToken> tokens, IEnumerable<RNoteScope> rnotes)
        {
            if (tokens == null) tokens = Array.Empty<TToken>();
            if (rnotes == null) rnotes = Array.Empty<RNoteScope>();
            List<DocumentationListScopeEntriesPackage> result = new();
            List<Uid> rnotesAlreadyConsidered = new();
            DateRange[] ranges;
            // A range over 40 days is split by month, for example a 90-day range into about three
            // slices, while 40 days or less stays one slice.
            if (range.Span.TotalDays > 40)
            {
                ranges = range.SplitMonths().ToArray();
            }
            else
            {
                ranges = new DateRange[] { range };
            }
            foreach (DateRange r in ranges.OrderByDescending(x => x.Date))
            {
                IEnumerable<KeyValuePair<TokenPackageKey, TokenEntry[]>> tep = GetEntriesForToken(tokens.Where(x => r.IsWithin(x.Date)));
                IEnumerable<RNoteScope> rn = rnotes.Where(x => r.IsWithin(x.RNote.From, x.RNote.To, DateRange.IsWithinMode.PartWithin)).Where(x => !rnotesAlreadyConsidered.Contains(x.RNote.Id));
                DocumentationListScopeEntriesPackage ep = new DocumentationListScopeEntriesPackage(r, tep, rn);
                result.AddRange(ep.SplitDates());
                rnotesAlreadyConsidered.AddRange(ep.RNotes.Where(x => !x.RNote.Id.IsNullOrEmpty()).Select(x => x.RNote.Id));
            }
            // Notes that end before the range's Date and were not placed in any slice are gathered
            // into one extra package spanning their earliest to latest From.
            RNoteScope[] orphanedRnotesScopes = rnotes.Where(x => x.RNote.To < range.Date).Where(x => !rnotesAlreadyConsidered.Contains(x.RNote.Id)).ToArray();
            if (orphanedRnotesScopes.Length != 0)
            {
                LocalDate orphanedMinDate = orphanedRnotesScopes.Select(x => x.RNote.From).Min();
                LocalDate orphanedMaxDate = orphanedRnotesScopes.Select(x => x.RNote.From).Max();
                DocumentationListScopeEntriesPackage ep = new DocumentationListScopeEntriesPackage(new DateRange(orphanedMinDate, orphanedMaxDate), null, orphanedRnotesScopes);
                result.AddRange(ep.SplitDates());
            }
            // Slices in which nothing fell are dropped, so the result holds only packages with
            // content.
            result.RemoveAll(x => x.TokenEntries.Count == 0 && x.RNotes.Count == 0);
            return result.ToArray();
        }
        /// <summary>
        /// Yields one entry group per day and owner, newest day first, with entries sorted by
        /// SignCode and then Keyword.
        /// </summary>
        private IEnumerable<KeyValuePair<TokenPackageKey, TokenEntry[]>> GetEntriesForToken(IEnumerable<TToken> tokens)
        {
            DataCollectionOfToken2StringFormater dcsf = new DataCollectionOfToken2StringFormater();
            // GroupBy keeps the order in which groups first appear, so the date-descending sort
            // also orders the groups.
            foreach (var grp in tokens.OrderByDescending(x => x.Date).ThenBy(x => x.OwnerId).ThenBy(x => x.Keyword).GroupBy(x => new { x.Date.Date, x.OwnerId }))
            {
                var data = new List<TokenEntry>();
                foreach (TToken token in grp)
                {
                    // A token with Cause.Additional shows as "Wash [+]" for keyword "Wash"; any
                    // other token shows as "Wash " with a trailing space.
                    string causeString = token.Cause == Cause.Additional ? "[+]" : "";
                    string keyWordPlusCauseString = token.Keyword + " " + causeString;
                    StringBuilder additionalInfo = new();
                    if (token.DataCollection != null)
                    {
                        additionalInfo.AppendLine(dcsf.Resolve(token));
                    }
                    if (string.IsNullOrEmpty(token.Note) == false)
                    {
                        additionalInfo.AppendLine(token.Note);
                    }
                    // The extra text is the data collection line followed by the note, trimmed so
                    // that an empty part leaves no blank lines.
                    data.Add(new(token.SignCode, keyWordPlusCauseString, additionalInfo.ToString().Trim()));
                }
                yield return new KeyValuePair<TokenPackageKey, TokenEntry[]>(
                    new(grp.Key.Date, grp.Key.OwnerId, GetInitial(grp.Key.OwnerId)),
                    data.OrderBy(x => x.SignCode).ThenBy(x => x.Keyword).ToArray());
            }
        }
        /// <summary>
        /// Returns an empty string when there is no provider or when the provider returns null for
        /// this owner.
        /// </summary>
        private string GetInitial(Uid subjectId)
        {
            return _subjectInitialProvider?.GetSync(subjectId) ?? string.Empty;
        }
    }
}
