/*
 * Collects the options of a journal token PDF report and turns them into a SubjectTokensPdfQuery
 * in Resolve. Five entry-type flags choose the token patterns, and four period flags choose the
 * date range. A selection mode chooses between the current client and every client offered on the
 * current_client channel. SetPatternProperty keeps OhneHausbesuch exclusive of the other type
 * flags. The current client is subscribed on activation and dropped on deactivation, and its
 * display name is looked up on each change, so single-client Resolve needs an activated screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Cqrs.SubjectsQuery;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XPdfReport;


namespace Telbezo.Module.Care
{
    public class SubjectTokensPdfReportProvider
        : Screen
        , IPdfReportProvider<Telbezo.Data.Cqrs.IPdfQuery>
        , IDisposable
    {
        private readonly ISystemClock _systemClock;
        private readonly ICurrentEntityMediator _mediator;

        private readonly IInformationProvider<string, Uid> _subjectNameProvider;

        private ICurrent<Uid>? _currentSubject;

        /// <summary>
        /// Type flags are set through SetPatternProperty, which keeps OhneHausbesuch and the other
        /// four from being on together.
        /// </summary>
        private bool _hausbesuch;
        public bool Hausbesuch { get => _hausbesuch; set => SetPatternProperty(ref _hausbesuch, value, nameof(Hausbesuch)); }

        private bool _ohneHausbesuch;
        public bool OhneHausbesuch { get => _ohneHausbesuch; set => SetPatternProperty(ref _ohneHausbesuch, value, nameof(OhneHausbesuch)); }

        private bool _evaluierung;
        public bool Evaluierung { get => _evaluierung; set => SetPatternProperty(ref _evaluierung, value, nameof(Evaluierung)); }

        private bool _vitalwerte;
        public bool Vitalwerte { get => _vitalwerte; set => SetPatternProperty(ref _vitalwerte, value, nameof(Vitalwerte)); }

        private bool _medikation;
        public bool Medikation { get => _medikation; set => SetPatternProperty(ref _medikation, value, nameof(Medikation)); }

        /// <summary>
        /// Period flags. Resolve uses the first one that is set, in the order 30, 60 and 120 days,
        /// then TageDefinieren, and throws when none is set.
        /// </summary>
        private bool _tage30;
        public bool Tage30 { get => _tage30; set => this.SetProperty(ref _tage30, value, nameof(Tage30)); }

        private bool _tage60;
        public bool Tage60 { get => _tage60; set => this.SetProperty(ref _tage60, value, nameof(Tage60)); }

        private bool _tage120;
        public bool Tage120 { get => _tage120; set => this.SetProperty(ref _tage120, value, nameof(Tage120)); }

        private bool _tageDefinieren;
        public bool TageDefinieren { get => _tageDefinieren; set => this.SetProperty(ref _tageDefinieren, value, nameof(TageDefinieren)); }

        /// <summary>
        /// Custom range, used by Resolve only when TageDefinieren is chosen and none of the fixed
        /// periods is set.
        /// </summary>
        private LocalDate _tageVon;
        public LocalDate TageVon { get => _tageVon; set => this.SetProperty(ref _tageVon, value, nameof(TageVon)); }

        private LocalDate _tageBis;
        public LocalDate TageBis { get => _tageBis; set => this.SetProperty(ref _tageBis, value, nameof(TageBis)); }

        private string? _currentSubjectName;
        public string? CurrentSubjectName { get => _currentSubjectName; set => this.SetProperty(ref _currentSubjectName, value, nameof(CurrentSubjectName)); }

        /// <summary>
        /// Defaults to the single-client mode.
        /// </summary>
        private JournalEntryTokenQuery.SelectionOneofCase _selectionMode = JournalEntryTokenQuery.SelectionOneofCase.SubjectId;
        /// <summary>
        /// Only SubjectId and None are ever set. None stands for the multi-client mode.
        /// </summary>
        public bool IsSelectionModeJustSubject
        {
            get => _selectionMode == JournalEntryTokenQuery.SelectionOneofCase.SubjectId;
            set
            {
                // Only a real switch between SubjectId and None changes the mode and sends
                // notifications; setting the current value again does nothing.
                var notify = false;

                if (value && _selectionMode != JournalEntryTokenQuery.SelectionOneofCase.SubjectId)
                {
                    _selectionMode = JournalEntryTokenQuery.SelectionOneofCase.SubjectId;
                    notify = true;
                }
                else if (!value && _selectionMode == JournalEntryTokenQuery.SelectionOneofCase.SubjectId)
                {
                    _selectionMode = JournalEntryTokenQuery.SelectionOneofCase.None;
                    notify = true;
                }

                if (notify)
                {
                    // The other two properties are derived from this one, so their bindings are
                    // told to refresh as well.
                    NotifyOfPropertyChange(nameof(IsSelectionModeJustSubject));
                    NotifyOfPropertyChange(nameof(IsSelectionModeSubjects));
                    NotifyOfPropertyChange(nameof(IsOhneHausbesuchVisible));
                }
            }
        }

        public bool IsSelectionModeSubjects
        {
            get => !IsSelectionModeJustSubject;
            set => IsSelectionModeJustSubject = !value;
        }

        /// <summary>
        /// OhneHausbesuch is offered only in the multi-client mode.
        /// </summary>
        public bool IsOhneHausbesuchVisible => IsSelectionModeSubjects;

        public SubjectTokensPdfReportProvider(
            ICurrentEntityMediator mediator,
            IInformationProviderFactory informationProviderFactory,
            ISystemClock systemClock)
        {
            _systemClock = systemClock;
            _subjectNameProvider = informationProviderFactory?.OfName()!;
            _mediator = mediator;
            // Starts with the 30-day period and a custom range covering the last 30 days up to
            // today.
            Tage30 = true;
            _tageVon = _systemClock.LdToday().AddDays(-30);
            _tageBis = _systemClock.LdToday();
        }

        public Task<Telbezo.Data.Cqrs.IPdfQuery?> Resolve()
        {
            var pattern = new List<string>();
            // Every query that is returned gets its mode set below. All remains only when the
            // pattern list stays empty, and then Resolve returns null.
            JournalEntryTokenQueryResultMode resultMode = JournalEntryTokenQueryResultMode.All;

            // OhneHausbesuch asks for clients without any Hausbesuch token and ignores the other
            // flags. Each other flag adds its words and switches to clients with tokens; for
            // example, Vitalwerte together with Medikation gives ten patterns and
            // OnlySubjectsWithTokens.
            if (OhneHausbesuch)
            {
                pattern.Add("Hausbesuch");
                resultMode = JournalEntryTokenQueryResultMode.OnlySubjectsWithoutTokens;
            }
            else
            {
                if (Hausbesuch)
                {
                    pattern.Add("Hausbesuch");
                    resultMode = JournalEntryTokenQueryResultMode.OnlySubjectsWithTokens;
                }

                if (Evaluierung)
                {
                    pattern.Add("Evaluierung");
                    resultMode = JournalEntryTokenQueryResultMode.OnlySubjectsWithTokens;
                }

                if (Vitalwerte)
                {
                    pattern.AddRange(["Blutdruck", "Puls", "Blutzucker", "Gewicht", "Temperatur", "Sauerstoffsättigung", "Atemfrequenz"]);
                    resultMode = JournalEntryTokenQueryResultMode.OnlySubjectsWithTokens;
                }

                if (Medikation)
                {
                    pattern.AddRange(["Medikament", "Injektion", "Insulininjektion"]);
                    resultMode = JournalEntryTokenQueryResultMode.OnlySubjectsWithTokens;
                }
            }

            // With no type selected there is nothing to query. Callers receive a task whose
            // result is null, so they must handle null.
            if (pattern.Count == 0) { return Task.FromResult<Telbezo.Data.Cqrs.IPdfQuery?>(null); }

            LocalDate tageVon;
            // The fixed periods end today and reach back 30, 60 or 120 days from it.
            LocalDate tageBis = _systemClock.LdToday();

            if (Tage30)
            {
                tageVon = _systemClock.LdToday().AddDays(-30);
            }
            else if (Tage60)
            {
                tageVon = _systemClock.LdToday().AddDays(-60);
            }
            else if (Tage120)
            {
                tageVon = _systemClock.LdToday().AddDays(-120);
            }
            else if (TageDefinieren)
            {
                tageVon = TageVon;
                tageBis = TageBis;
            }
            else
            {
                throw new NotImplementedException("not allowed");
            }

            var query = new JournalEntryTokenQuery
            {
                From = tageVon,
                To = tageBis,
                ResultMode = resultMode
            };

            query.Pattern.AddRange(pattern);

            if (IsSelectionModeJustSubject)
            {
                // Needs the subscription made in OnActivateAsync, which OnDeactivateAsync sets
                // back to null.
                query.SubjectId = _currentSubject!.Current;
            }
            else
            {
                // Multi-client mode sends the ids of all clients offered on the current_client
                // channel as one comma-separated string of Guids; for example, two clients give
                // "guid1,guid2".
                Uid[]? subjectIds = _mediator.GetOptions<Uid>("current_client")?.Options.ToArray();

                query.SubjectIds = string.Join(",", subjectIds!.Select(x => x.ToGuidString()));
            }

            var pdfQuery = new SubjectTokensPdfQuery() { Query = query, };

            return Task.FromResult<Telbezo.Data.Cqrs.IPdfQuery?>(pdfQuery);
        }

        private void SetSubject(object? arg)
        {
            // A non-Uid argument, including null, or an empty id shows the placeholder text
            // instead of a name.
            if (arg is not Uid subjectId || subjectId == Uid.Empty)
            {
                CurrentSubjectName = "- (Sie haben noch keinen Klienten gewählt)";
                return;
            }

            // The continuation runs on the synchronization context captured at this call, so the
            // name is set on the calling thread.
            _subjectNameProvider.GetAsync(subjectId)
                .ContinueWith(x => CurrentSubjectName = x.Result,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        private bool SetPatternProperty(ref bool value, bool newValue, [CallerMemberName] string?
            propertyName = null)
        {
            // SetProperty reports whether the value changed. An unchanged value stops here, so no
            // other flag is touched.
            var notify = this.SetProperty(ref value, newValue, propertyName);

            if (!notify) { return notify; }

            // Turning OhneHausbesuch on clears the four other flags, and turning any other flag on
            // clears OhneHausbesuch. Turning a flag off changes nothing else, so the nested setter
            // calls stop after one step.
            if (propertyName == nameof(OhneHausbesuch))
            {
                if (OhneHausbesuch)
                {
                    Hausbesuch = false;
                    Evaluierung = false;
                    Vitalwerte = false;
                    Medikation = false;
                }
            }
            else
            {
                if (newValue == true)
                {
                    OhneHausbesuch = false;
                }
            }

            return notify;
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Subscribes only when not yet subscribed, so repeated activations add no further
            // subscriptions.
            _currentSubject ??= _mediator
                .Subscribe<Uid>(SetSubject, this, "current_client");

            return Task.CompletedTask;
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Drops both the subscription and the reference, so the next activation subscribes
            // again.
            _mediator.UnSubscribeAll(this);
            _currentSubject = null;
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            // Ends any mediator subscriptions this screen still holds.
            _mediator.UnSubscribeAll(this);
            GC.SuppressFinalize(this);
        }
    }
}
