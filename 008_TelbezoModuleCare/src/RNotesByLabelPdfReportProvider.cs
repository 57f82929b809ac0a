/*
 * Caliburn screen that builds an RNotes PDF query filtered by a start date, the current client or
 * all client options, and the labels the user ticks. On activation it subscribes to
 * "current_client" through the mediator. The ICurrent<Uid> it gets back supplies the subject in
 * Resolve, and the SetSubject callback keeps the displayed name current. It then loads the
 * available label names once. Deactivation and Dispose drop the subscription, so Resolve relies on
 * the screen being active and the labels being loaded. Resolve yields null when no label is
 * selected.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Cqrs.RNotes;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XPdfReport;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Label and Category !
    /// </summary>
    public class RNotesByLabelPdfReportProvider : Screen, IPdfReportProvider<IPdfQuery>, IDisposable
    {
        private readonly ISystemClock _systemClock;
        private readonly ICmdQryEngine _engine;
        private readonly IInformationProvider<string, Uid> _subjectNameProvider;
        private readonly ICurrentEntityMediator _mediator;

        /// <summary>
        /// Set only while the screen is active and reset to null on deactivation. Resolve in
        /// single-subject mode dereferences it.
        /// </summary>
        private ICurrent<Uid> _currentSubject;

        private LocalDate _from;
        private string _currentSubjectName;
        /// <summary>
        /// The two selection-mode booleans read and write this one field, so they can never both be
        /// true. The default is single-subject mode.
        /// </summary>
        private RNotesBySubjectIdQuery.SelectionOneofCase _selectionMode = RNotesBySubjectIdQuery.SelectionOneofCase.SubjectId;

        /// <summary>
        /// Stays null until Init runs. Resolve enumerates it.
        /// </summary>
        private SelectableEntity<string>[] _labels;

        public RNotesByLabelPdfReportProvider(ICurrentEntityMediator mediator, ICmdQryEngine engine,
            IInformationProviderFactory informationProviderFactory, ISystemClock systemClock)
        {
            _systemClock = systemClock;
            _engine = engine;
            _subjectNameProvider = informationProviderFactory?.OfName();
            _mediator = mediator;

            // The default start date is 30 days before the injected clock's today.
            _from = _systemClock.LdToday().AddDays(-30);
        }

        public LocalDate From
        {
            get => _from;
            set => this.SetProperty(ref _from, value);
        }

        public string CurrentSubjectName
        {
            get => _currentSubjectName;
            set => this.SetProperty(ref _currentSubjectName, value);
        }

        public bool IsSelectionModeJustSubject
        {
            get => _selectionMode == RNotesBySubjectIdQuery.SelectionOneofCase.SubjectId;
            // Writing a value that matches the current mode changes nothing and raises no
            // notification. A real change notifies both booleans so bound radio buttons stay in
            // step.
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

        public SelectableEntity<string>[] Labels
        {
            get => _labels;
            private set
            {
                _labels = value;
                NotifyOfPropertyChange(() => Labels);
            }
        }


        #region Methods

        /// <summary>
        /// Initial call to load the label names as selectable entries.
        /// </summary>
        private async Task Init()
        {
            // only if no call yet.
            if (Labels == null)
            {
                // Labels is set to empty before the await, so a second activation during the query
                // sees non-null and does not start another load. If no names come back, the list
                // stays empty.
                Labels = Array.Empty<SelectableEntity<string>>();
                var labelNames = await _engine.QueryEx(new GetLabelNames
                {
                    LabelType = 3,
                    Category = "Label"
                });
                if (labelNames.Length > 0)
                {
                    // Each name becomes an unselected-by-construction entry the view can tick.
                    Labels = labelNames.Select(x => new SelectableEntity<string>(x)).ToArray();
                }
            }
        }
        public Task<IPdfQuery> Resolve()
        {
            IPdfQuery result = null;
            var query = new RNotesBySubjectIdQuery
            {
                From = From,
            };
            if (IsSelectionModeJustSubject)
            {
                // Reads the subject currently published on "current_client".
                query.SubjectId = _currentSubject.Current;
            }
            else
            {
                // Multi-subject mode joins every option id with commas. Two options give "g1,g2",
                // and no options give an empty string.
                var clientIds = _mediator.GetOptions<Uid>("current_client")?.Options.ToArray();
                query.SubjectIds = string.Join(",", clientIds?.Select(x => x.ToGuidString()) ?? Array.Empty<string>());
            }

            // Only ticked labels are passed, each paired with the category "Label".
            query.Labels = LabelHelper.GetLabelList(_labels.Where(x => x.IsSelected).Select(x => ("Label", x.Entity)));
            // When the helper returns null or empty, for example when nothing is ticked, the
            // result stays null and no report query is produced.
            if (!string.IsNullOrEmpty(query.Labels))
            {
                result = new RNotesPdfQuery { QueryBySubjectId = query };
            }

            return Task.FromResult(result);
        }


        private void SetSubject(object arg)
        {
            if (arg is Uid subjectId && subjectId != null && subjectId != Uid.Empty)
            {
                // The name is fetched asynchronously. The continuation is posted to the
                // synchronization context current at call time, so the property is set on that
                // context's thread. FromCurrentSynchronizationContext throws when no context is
                // present.
                _ = _subjectNameProvider.GetAsync(subjectId).ContinueWith(x => CurrentSubjectName = x.Result,
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // A placeholder is shown when the argument is not a non-empty Uid.
                CurrentSubjectName = "- - -";
            }
        }

        #endregion


        #region Caliburn Micro Overrides

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Subscribes only when no subscription is held, so repeated activation without
            // deactivation does not subscribe twice.
            if (_currentSubject == null)
            {
                _currentSubject =
                    _mediator.Subscribe<Uid>(
                        SetSubject, this, "current_client");
            }

            // Label loading runs after the subscription exists, on every activation. Init itself
            // skips work once Labels is set.
            await Init();
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Releases every mediator subscription held for this screen. Clearing the field lets
            // the next activation subscribe again.
            _mediator.UnSubscribeAll(this);
            _currentSubject = null;
            return Task.CompletedTask;
        }


        public void Dispose()
        {
            _mediator.UnSubscribeAll(this);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
