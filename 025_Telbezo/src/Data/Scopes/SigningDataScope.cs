/*
 * Loads a signing subject for a date range and builds the display state around it: schedules,
 * absences, name, labels, token notes and R-notes, including pinned ones. SetSubject normalises
 * the dates, fetches the subject through the repository and hands it to SetSigningSubject, which
 * fills the properties. NotesScope, RNotesScope, Schedules and Absences are set only by
 * SetSigningSubject, so they stay null until it runs with a non-null subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common.Interval;
using Telbezo.Common.Session;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Scopes
{
    public class SigningDataScope : ISigningDataScope
    {
        public SigningDataScope(ISigningSubjectRepository sSR, IInformationProviderFactory informationProviderFactory, IAuthenticationContext authenticationContext, ICmdQryEngine cmdQryEngine, ITimingContextProvider timingContextProvider)
        {
            signingSubjectRepository = sSR;
            this.informationProviderFactory = informationProviderFactory;
            this.authenticationContext = authenticationContext;
            this.cmdQryEngine = cmdQryEngine;
            this.timingContextProvider = timingContextProvider;
        }

        private ISigningSubjectRepository signingSubjectRepository;
        private IInformationProviderFactory informationProviderFactory;
        private IAuthenticationContext authenticationContext;
        private ICmdQryEngine cmdQryEngine;
        private ITimingContextProvider timingContextProvider;

        public SigningSchedulesTokenNoteScope NotesScope { get; private set; }
        public SigningSubjectRNotesScope RNotesScope { get; private set; }
        public List<SigningSchedule> Schedules { get; private set; }
        public List<Tuple<DateRange, string>> Absences { get; private set; }

        // Properties.

        public string Name { get; set; }
        public string Labels { get; set; }
        public Uid SubjectId { get; set; }
        public LocalDate From { get; set; }
        public LocalDate To { get; set; }

        public Uid[] PinnedRNotes { get; set; }

        /// <summary>
        /// A null or empty subject id skips loading and returns the scope unchanged. Otherwise,
        /// with from and to both null, the range runs from today through the end of today.
        /// </summary>
        public async Task<Object> SetSubject(Uid subjectId, LocalDate from, LocalDate to, Action<SigningSubjectFillOptions> configureOptions = null)
        {
            if (!subjectId.IsNullOrEmpty())
            {
                from = from?.Date ?? LocalDate.Today;
                // A missing end date falls back to the start date, so the range covers that single
                // day up to its day end.
                to = (to ?? from).DayEndDate();

                var p = new DateRange(from, to);

                var ss = await signingSubjectRepository.GetAsync(subjectId, p, configureOptions);
                await SetSigningSubject(ss, from, to);
            }

            return this;
        }

        public async Task SetSigningSubject(SigningSubject ss, LocalDate from, LocalDate to)
        {
            // A null subject leaves every property as it was.
            if (ss == null)
            {
                return;
            }

            this.SubjectId = ss.Options.SubjectId;
            this.From = from;
            this.To = to;

            // Caching of initials for the distinct note owners starts here but is not awaited yet.
            // It runs alongside schedule building and the name and label lookups, and it is
            // awaited before NotesScope is created with the same initials provider.
            var taskCatchOwner = informationProviderFactory?.OfInitial()
                .Catch(ss.RNotes.Select(x => x.OwnerId).Distinct());

            SigningScheduleBuilder bld = new SigningScheduleBuilder(await timingContextProvider.Get());
            Schedules = bld.GetSchedules(ss);

            Absences = ss.Absences.Select(x => new Tuple<DateRange, String>(new DateRange(x.From, x.To), x.Keyword)).ToList();

            this.Name = await informationProviderFactory?.OfName().GetAsync(ss.Options.SubjectId);
            this.Labels = await informationProviderFactory?.OfLabels().GetAsync(ss.Options.SubjectId);

            await taskCatchOwner;
            this.NotesScope = new SigningSchedulesTokenNoteScope(informationProviderFactory?.OfInitial());
            await NotesScope.SetData(Schedules, Absences);
            DataCollectionOfToken2StringFormater dcsf = new DataCollectionOfToken2StringFormater();

            // Non-deleted task tokens whose note has at least 50 characters become unsaved R-notes
            // with an empty id, dated on the token's day. If the token has data-collection
            // entries, their resolved text comes first, followed by a blank line and the note.
            var rnotes1 = Schedules.Select(x => x.TaskToken).Where(x => x != null && !x.Deleted && x.Note != null && x.Note.Length >= 50).Select(x => new RNote
            {
                Id = Uid.Empty,
                OwnerId = x.OwnerId,
                SubjectId = x.SubjectId,
                Keyword = x.Keyword,
                Text = x.DataCollection.Count == 0 ? x.Note : dcsf.Resolve(x) + Environment.NewLine + Environment.NewLine + x.Note,
                From = x.Date,
                To = x.Date
            });

            // Stored notes with an empty id are dropped before the token notes are added. Union
            // removes entries that compare equal, and the result is sorted by start date.
            var rnotes = ss.RNotes.Where(x => x.Id != Uid.Empty).Union(rnotes1).OrderBy(x => x.From).ToList();


            // Pinned aus DB.
            var p1 = FindSubjectTextsWithFlag2.Create(SubjectTextFlagNames.PinnedRNote, ss.Options.SubjectId);
            // The ids of notes flagged as pinned for this subject become PinnedRNotes.
            var result = await cmdQryEngine.QueryEx<IdWithNumber>(p1);

            PinnedRNotes = result.Select(x => x.Id).ToArray();

            var rnoteIds = rnotes.Select(x => x.Id).ToArray();
            // Nachlade-RNotes, falls nötig.
            var missingPinnedIds = PinnedRNotes.Where(x => rnoteIds.Contains(x) == false).ToArray();
            if (missingPinnedIds.Length > 0)
            {
                var dop = new DataObjectQueryPredicateParameterBuilder()
                    .SetDataObjectInfo<RNote>()
                    .SetIds(missingPinnedIds).Build();

#pragma warning disable CS0618 // Typ oder Element ist veraltet.
                var q = new DataObjectQuery(dop);
#pragma warning restore CS0618 // Typ oder Element ist veraltet.

                var nl = await cmdQryEngine.QueryEx<Data.Care.RNote>(q);
                
                // Owners of the fetched notes are cached for initials before the notes scope is
                // built.
                await informationProviderFactory?.OfInitial().Catch(nl.Select(x => x.OwnerId));
                

                // Fetched notes are appended after the sort, so they follow the date-ordered
                // notes.
                rnotes.AddRange(nl);
            }

            // The current principal is passed to RNotesScope together with the notes and pinned
            // ids.
            var p = await authenticationContext.GetPrincipal();

            this.RNotesScope = new SigningSubjectRNotesScope();
            await RNotesScope.SetData(ss.Options.SubjectId, rnotes, informationProviderFactory?.OfSubjectTextInitials(), informationProviderFactory?.OfInitial(), PinnedRNotes, p);
        }

    }
}
