/*
 * Caliburn screen that turns the user's range choice into an RNotes PDF query for the current
 * client or for all client options. The range is picked through five flags: two, three, seven or
 * thirty days back, or a custom from/to pair. A further flag controls whether long notes are
 * included. Like the label report, it subscribes to "current_client" on activation, updates the
 * shown client name through SetSubject, and unsubscribes on deactivation or dispose. Resolve reads
 * the flags in a fixed order and needs the screen to be active in single-subject mode.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Cqrs.RNotes;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XPdfReport;

namespace Telbezo.Module.Care
{
    public class RNotesReportSectionProvider : Screen, IPdfReportProvider<IPdfQuery>, IDisposable
    {
        private readonly ISystemClock _systemClock;
        private readonly IInformationProviderFactory _informationProviderFactory;
        private readonly IInformationProvider<string, Uid> _subjectNameProvider;
        private readonly ICurrentEntityMediator _mediator;

        private ICurrent<Uid> _currentSubject;

        /// <summary>
        /// The range flags are independent booleans. Resolve takes the first true one in the order
        /// Tage2, Tage3, Tage7, Tage30, TageDefinieren. Tage2 is the default.
        /// </summary>
        private bool _tage2 = true;
        private bool _tage3;
        private bool _tage7;
        private bool _tage30;
        private bool _tageDefinieren;
        private bool _includeJournalEntryLongNotes = true;
        /// <summary>
        /// Used only when TageDefinieren wins in Resolve. They default to the range from 30 days
        /// before today up to today.
        /// </summary>
        private LocalDate _tageVon;
        private LocalDate _tageBis;
        private string _currentSubjectName;
        /// <summary>
        /// Defaults to single-subject mode. Both selection booleans below read and write only this
        /// field.
        /// </summary>
        private RNotesBySubjectIdQuery.SelectionOneofCase _selectionMode = RNotesBySubjectIdQuery.SelectionOneofCase.SubjectId;


        public RNotesReportSectionProvider(ICurrentEntityMediator mediator,
            IInformationProviderFactory informationProviderFactory, ISystemClock systemClock)
        {
            _systemClock = systemClock;
            _informationProviderFactory = informationProviderFactory;
            _subjectNameProvider = _informationProviderFactory?.OfName();
            _mediator = mediator;
            Tage2 = true;
            IncludeJournalEntryLongNotes = true;
            _tageVon = systemClock.LdToday().AddDays(-30);
            _tageBis = systemClock.LdToday();
        }

        public bool Tage2
        {
            get => _tage2;
            set => this.SetProperty(ref _tage2, value);
        }

        public bool Tage3
        {
            get => _tage3;
            set => this.SetProperty(ref _tage3, value);
        }

        public bool Tage7
        {
            get => _tage7;
            set => this.SetProperty(ref _tage7, value);
        }

        public bool Tage30
        {
            get => _tage30;
            set => this.SetProperty(ref _tage30, value);
        }

        public bool TageDefinieren
        {
            get => _tageDefinieren;
            set => this.SetProperty(ref _tageDefinieren, value);
        }

        public bool IncludeJournalEntryLongNotes
        {
            get => _includeJournalEntryLongNotes;
            set => this.SetProperty(ref _includeJournalEntryLongNotes, value);
        }

        public LocalDate TageVon
        {
            get => _tageVon;
            set => this.SetProperty(ref _tageVon, value);
        }

        public LocalDate TageBis
        {
            get => _tageBis;
            set => this.SetProperty(ref _tageBis, value);
        }

        public string CurrentSubjectName
        {
            get => _currentSubjectName;
            set => this.SetProperty(ref _currentSubjectName, value);
        }

        public bool IsSelectionModeJustSubject
        {
            get => _selectionMode == RNotesBySubjectIdQuery.SelectionOneofCase.SubjectId;
            // A write that matches the current mode is ignored. A real change notifies both
            // booleans so bound radio buttons stay in step.
            set
            {
                var changed = false;
                if (value && _selectionMode != RNotesBySubjectIdQuery.SelectionOneofCase.SubjectId)
                {
                    _selectionMode = RNotesBySubjectIdQuery.SelectionOneofCase.SubjectId;
                    changed = true;
                }
                else if (!value && _selectionMode == RNotesBySubjectIdQuery.SelectionOneofCase.SubjectId)
                {
                    _selectionMode = RNotesBySubjectIdQuery.SelectionOneofCase.SubjectIds;
                    changed = true;
                }

                if (changed)
                {
                    NotifyOfPropertyChange(nameof(IsSelectionModeJustSubject));
                    NotifyOfPropertyChange(nameof(IsSelectionModeSubjects));
                }
            }
        }

        public bool IsSelectionModeSubjects
        {
            get => !IsSelectionModeJustSubject;
            set => IsSelectionModeJustSubject = !value;
        }


        #region Methods

        public Task<IPdfQuery> Resolve()
        {
            // Every preset ends today. Only the custom range changes the end date.
            var queryFrom = _systemClock.LdToday();
            var queryTo = _systemClock.LdToday();
            if (Tage2)
            {
                // Tage2 goes back one day, so it spans yesterday to today. The other presets
                // subtract their full number: Tage3 starts at today minus 3, Tage7 at today minus
                // 7, and Tage30 at today minus 30.
                queryFrom = _systemClock.LdToday().AddDays(-1);
            }
            else if (Tage3)
            {
                queryFrom = _systemClock.LdToday().AddDays(-3);
            }
            else if (Tage7)
            {
                queryFrom = _systemClock.LdToday().AddDays(-7);
            }
            else if (Tage30)
            {
                queryFrom = _systemClock.LdToday().AddDays(-30);
            }
            else if (TageDefinieren)
            {
                // The custom dates are used as entered, without checking that TageVon is not after
                // TageBis.
                queryFrom = TageVon;
                queryTo = TageBis;
            }
            else
            {
                // When all five flags are false, Resolve throws, so the view has to keep one of
                // them set.
                throw new InvalidOperationException("not allowed");
            }

            var query = new RNotesBySubjectIdQuery
            {
                From = queryFrom,
                To = queryTo,
                IncludeLongNotes = IncludeJournalEntryLongNotes,
            };
            if (IsSelectionModeJustSubject)
            {
                // Reads the subscribed subject. This is null between deactivation and the next
                // activation.
                query.SubjectId = _currentSubject.Current;
            }
            else
            {
                var clientIds = _mediator.GetOptions<Uid>("current_client")?.Options.ToArray();
                // All option ids are joined with commas. When there are no options, the result is
                // an empty string.
                query.SubjectIds = string.Join(",", clientIds?.Select(x => x.ToGuidString()) ?? Array.Empty<string>());
            }

            // Unlike the label provider, this always returns a query.
            return Task.FromResult<IPdfQuery>(new RNotesPdfQuery
            {
                QueryBySubjectId = query
            });
        }


        private void SetSubject(object arg)
        {
            if (arg is Uid subjectId && subjectId != null && subjectId != Uid.Empty)
            {
                _ = _subjectNameProvider.GetAsync(subjectId).ContinueWith(x => CurrentSubjectName = x.Result,
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // Placeholder shown when no client or an empty id is published.
                CurrentSubjectName = "- (Sie haben noch keinen Klienten gewählt)";
            }
        }

        #endregion


        #region Caliburn Micro Overrides

        /// <summary>
        /// Only subscribes. Nothing is loaded on activation.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            if (_currentSubject == null)
            {
                _currentSubject =
                    _mediator.Subscribe<Uid>(
                        SetSubject, this, "current_client");
            }

            return Task.CompletedTask;
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Drops all mediator subscriptions of this screen and clears the current-subject
            // handle. Resolve in single-subject mode then has no subject until the next
            // activation.
            _mediator.UnSubscribeAll(this);
            _currentSubject = null;
            return Task.CompletedTask;
        }


        public void Dispose()
        {
            // Dispose releases the same subscriptions, in case the screen is disposed without
            // having been deactivated.
            _mediator.UnSubscribeAll(this);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
