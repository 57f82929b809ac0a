/*
 * Drives a view that shows a client dossier, as an HTML page or as a PDF, in an embedded browser.
 * What it shows depends on the selected clients, a content mode, an optional label and a date
 * range. Every change of these inputs goes through TriggerRefresh, which restarts a one-shot
 * DispatcherTimer; when it fires, SetCurrentSubjectAsync builds a protobuf ClientDossierQuery and
 * points the report at a URL built from the principal's endpoint. The date range stays aligned to
 * the selected interval kind: GetAdjustedFrom snaps a start to the beginning of its week, month,
 * quarter or year, GetAdjustedTo derives the matching end, and Move and ChangeRange shift or
 * resize it. A second timer counts ProgressValue down in 250 ms steps until the pending reload.
 */
using Caliburn.Micro;
using Google.Protobuf;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Threading;
using Telbezo.Utils;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Care
{
    [Authz(Permissions.E)]
    public class DocumentationDossierViewModel : XReportHtmlBaseViewModel
    {
        /// <summary>
        /// Client selection from the mediator; its SelectedItems become the subject ids of the
        /// dossier query, and a change of them schedules a reload.
        /// </summary>
        protected ICurrentWithIsMultiselect<Uid> _currentSubject;

        /// <summary>
        /// Start of the range. Move and InitInterval write it directly without a property
        /// notification, so those paths raise the From notification themselves.
        /// </summary>
        private LocalDate _from;
        private readonly IAuthenticationContext _authenticationContext;
        /// <summary>
        /// Interval choices offered by Intervals; the strings must match IntervalValues, because
        /// every switch compares against those constants.
        /// </summary>
        private static readonly string[] _intervals = ["letzte 60 Tage", "Woche", "Monat", "Quartal", "Jahr", "Alles"];
        private readonly ICurrentEntityMediator _currentMediator;
        private readonly IIsBusyController _isBusyController;
        private bool _isLoading;
        private IIsBusyDialog _isLoadingToken;
        private string _selectedMode; //Durchführung, Berichte, Alles
        private string _selectedInterval;
        private string _intervalText;
        /// <summary>
        /// One-shot debounce timer: each TriggerRefresh restarts it and the report is reloaded only
        /// when it ticks, so a burst of changes causes a single query.
        /// </summary>
        private readonly DispatcherTimer _timer;
        /// <summary>
        /// Decrements ProgressValue while it is above zero; the ProgressValue setter starts and
        /// stops it.
        /// </summary>
        private readonly DispatcherTimer _progressTimer;
        private int _progressValue;
        private bool _isLabelCloudVisible;
        private bool _isDateModifierEnabled;
        private string _periodText;
        private string[] _labels;
        private bool _showLabels;
        private bool _asPdf;
        private readonly ICmdQryEngine _cmdQryEngine;
        /// <summary>
        /// Serializes SetCurrentSubjectAsync, so a tick that fires while an earlier reload is still
        /// awaiting waits instead of building a second report in parallel.
        /// </summary>
        private readonly AsyncLock _asyncLock = new AsyncLock();
        private readonly ISystemClock _systemClock;

        private readonly RNoteXReportCommandStrategy _rNoteXReportCommandStrategy;
        /// <summary>
        /// Mode names shown to the user; they equal the ModeValues constants that the query
        /// building compares against.
        /// </summary>
        public string[] Modes { get; } = ["Durchführung & Berichte", "Durchführung", "Berichte", "gekennzeichnete Berichte"];

        public static class ModeValues
        {
            public const string DF = "Durchführung";
            public const string DFB = "Durchführung & Berichte";
            public const string B = "Berichte";
            public const string L = "gekennzeichnete Berichte";
        }

        /// <summary>
        /// Wires the timers and the client subscription, then sets mode, end date and interval. To
        /// must be set before SelectedInterval because InitInterval anchors the new range on To.
        /// </summary>
        public DocumentationDossierViewModel(IAuthenticationContext authenticationContext,
            IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy,
            ICurrentEntityMediator currentEntityMediator, IIsBusyController isBusyController, ISystemClock systemClock, ICmdQryEngine cmdQryEngine,
            RNoteXReportCommandStrategy rNoteXReportCommandStrategy) : base(webBrowserProxy, xReportCommandProvider)
        {
            _systemClock = systemClock;
            _from = systemClock.LdToday();
            _authenticationContext = authenticationContext;
            _rNoteXReportCommandStrategy = rNoteXReportCommandStrategy;

            _ = Dispatcher.CurrentDispatcher;

            // Field initializers run before this body, so _delayLong already holds 1000 here;
            // TriggerRefresh replaces the interval on each start anyway.
            _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(_delayLong),
            };
            // On tick the report is rebuilt and the timer stopped, so each start yields one
            // delayed reload.
            _timer.Tick += (sender, e) =>
            {
                SetCurrentSubject(null);
                _timer.Stop();
            };

            _progressTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(250)
            };
            _progressTimer.Tick += (sender, e) =>
            {
                ProgressValue -= 250;
            };

            _currentMediator = currentEntityMediator;
            _isBusyController = isBusyController;
            _cmdQryEngine = cmdQryEngine;

            // Cast to the multiselect variant so that SelectedItems and SelectedItemsChanged are
            // available.
            _currentSubject = _currentMediator.Subscribe<Uid>(this, "current_client_s") as ICurrentWithIsMultiselect<Uid>;
            _currentSubject.SelectedItemsChanged += _currentSubject_SelectedItemsChanged;

            // Writes the field directly, so no Format or refresh runs here; the SelectedInterval
            // setter below calls Format and schedules the refresh.
            _selectedMode = ModeValues.DFB;
            To = systemClock.LdToday();
            SelectedInterval = IntervalValues.Last60;

            TriggerRefresh(_delayShort);
        }

        /// <summary>
        /// Switches between the HTML view and a server-prepared PDF; the change takes effect at the
        /// next reload.
        /// </summary>
        public bool AsPdf
        {
            get => _asPdf;
            set
            {
                if (SetProperty(ref _asPdf, value))
                {
                    TriggerRefresh(_delayShort);
                }
            }
        }

        public LocalDate From
        {
            get => _from;
            set => SetFrom(value);
        }

        public LocalDate To { get; private set; }

        /// <summary>
        /// Holds at most one busy-dialog token: true opens one only if none is open, and false
        /// disposes it and clears the field so a later true can open a new one.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (SetProperty(ref _isLoading, value, () => IsLoading))
                {
                    if (_isLoading && _isLoadingToken == null)
                    {
                        _isLoadingToken = _isBusyController.Start("...");
                    }
                    else if (!_isLoading && _isLoadingToken != null)
                    {
                        _isLoadingToken.Dispose();
                        _isLoadingToken = null;
                    }
                }
            }
        }

        /// <summary>
        /// Changing the mode updates which label controls are visible and schedules a reload; the
        /// mode decides between a date-range query and a label query.
        /// </summary>
        public string SelectedMode
        {
            get => _selectedMode;
            set
            {
                if (SetProperty(ref _selectedMode, value, () => SelectedMode))
                {
                    Format();
                    TriggerRefresh(_delayShort);
                }
            }
        }

        public static class IntervalValues
        {
            public const string Week = "Woche";
            public const string Month = "Monat";
            public const string Quarteryear = "Quartal";
            public const string Year = "Jahr";
            public const string All = "Alles";
            public const string Last60 = "letzte 60 Tage";
        }

        public string[] Intervals => _intervals;

        public string SelectedInterval
        {
            get => _selectedInterval;
            set
            {
                if (SetProperty(ref _selectedInterval, value, () => SelectedInterval))
                {
                    // Last60 and All have fixed ranges that GetAdjustedFrom computes without using
                    // the given date, so moving the dates is disabled for them.
                    IsDateModifierEnabled = !new[] { IntervalValues.Last60, IntervalValues.All }.Contains(_selectedInterval);
                    InitInterval();
                    Format();
                    TriggerRefresh(_delayShort);
                    // InitInterval writes _from directly, so the From notification is raised here.
                    NotifyOfPropertyChange(() => From);
                    NotifyOfPropertyChange(() => To);
                }
            }
        }

        public string IntervalText
        {
            get => _intervalText;
            set => SetProperty(ref _intervalText, value, () => IntervalText);
        }

        public bool IsLabelCloudVisible { get => _isLabelCloudVisible; set => SetProperty(ref _isLabelCloudVisible, value); }
        public bool IsDateModifierEnabled { get => _isDateModifierEnabled; set => SetProperty(ref _isDateModifierEnabled, value); }
        public string PeriodText { get => _periodText; set => SetProperty(ref _periodText, value); }

        /// <summary>
        /// Milliseconds left before the pending reload. Negative values are clamped to zero; a
        /// non-zero value starts the countdown timer and zero stops it. For TriggerRefresh(500) the
        /// value goes 500, 250, 0, and the timer stops at 0.
        /// </summary>
        public int ProgressValue
        {
            get => _progressValue;
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                if (SetProperty(ref _progressValue, value, () => ProgressValue))
                {
                    if (value == 0)
                    {
                        if (_progressTimer.IsEnabled)
                        {
                            _progressTimer.Stop();
                            _progressTimer.IsEnabled = false;
                        }
                    }
                    else if (!_progressTimer.IsEnabled)
                    {
                        _progressTimer.Start();
                        _progressTimer.IsEnabled = true;
                    }
                }
            }
        }

        public bool ShowLabels
        {
            get => _showLabels;
            private set => SetProperty(ref _showLabels, value, () => ShowLabels);
        }

        /// <summary>
        /// Raises the notification on every set, even for the same array. Null means the label
        /// names are not loaded yet, which InitLabels checks.
        /// </summary>
        public string[] Labels
        {
            get => _labels;
            private set
            {
                _labels = value;
                NotifyOfPropertyChange(() => Labels);
            }
        }

        /// <summary>
        /// Default label; "*" is also one of the two entries that InitLabels puts in front of the
        /// loaded names.
        /// </summary>
        [SuppressMessage("textual analysis", "S1075:URIs should not be hardcoded", Justification = "<Pending>")]
        private string _selectedLabel = "*";
        /// <summary>
        /// Debounce delays in milliseconds: the short one after user edits, the long one as the
        /// timer's initial interval.
        /// </summary>
        private readonly int _delayShort = 500;
        private readonly int _delayLong = 1000;

        /// <summary>
        /// Only read in the labeled mode: "markiert" selects pinned reports, and any other value is
        /// sent as the label filter.
        /// </summary>
        public string SelectedLabel
        {
            get => _selectedLabel;
            set
            {
                if (SetProperty(ref _selectedLabel, value, () => SelectedLabel))
                {
                    Format();
                    TriggerRefresh(_delayShort);
                }
            }
        }

        /// <summary>
        /// Widens or narrows the range by one interval unit while one end stays fixed. If To
        /// already reaches today, only From moves and the direction is flipped, so a positive
        /// direction pushes From back; otherwise only To moves. Example with Week, To today and
        /// direction 1: From moves 7 days earlier. With considerRange false the step is one unit,
        /// not the range length.
        /// </summary>
        public void ChangeRange(int direction)
        {
            var reachesToday = To >= _systemClock.LdToday();
            if (reachesToday)
            {
                direction *= -1;
            }
            Move(direction, reachesToday, !reachesToday, false);
        }

        /// <summary>
        /// Shifts both ends together by the current range length, so the window slides without
        /// changing size.
        /// </summary>
        public void Move(int direction)
        {
            Move(direction, true, true, true);
            return;
        }

        /// <summary>
        /// Restarts the debounce with the given delay. Calling it again before the tick postpones
        /// the reload, and ProgressValue is reset to the delay for the countdown.
        /// </summary>
        public void TriggerRefresh(int delay)
        {
            ProgressValue = delay;
            _timer.Stop();
            _timer.Interval = TimeSpan.FromMilliseconds(delay);
            _timer.Start();
        }

        private void _currentSubject_SelectedItemsChanged(object sender, EventArgs e)
        {
            TriggerRefresh(_delayShort);
        }

        /// <summary>
        /// from and to choose which ends move. considerRange scales the step by how many interval
        /// units the range spans, rounded and at least 1. Last60 and any unlisted interval have no
        /// case, so nothing moves, but the texts are still refreshed and a reload is scheduled.
        /// </summary>
        private void Move(int direction, bool from, bool to, bool considerRange)
        {
            var oldFrom = _from;
            var oldTo = To;
            var moveBy = 1;
            switch (_selectedInterval)
            {
                case IntervalValues.Week:
                    {
                        // Weeks move in days. Example: a Monday–Sunday range spans 6 days, 6 / 7
                        // rounds to 1, so the step is 7 days times direction.
                        direction *= 7;
                        var factor = 1;
                        if (considerRange)
                        {
                            factor = Math.Max(1, (int)Math.Round(To.Subtract(_from).TotalDays / 7));
                        }
                        moveBy = direction * factor;
                        if (from)
                        {
                            _from = _from.AddDays(moveBy);
                        }
                        if (to)
                        {
                            To = To.AddDays(moveBy);
                        }
                        break;
                    }
                case IntervalValues.Month:
                    {
                        var factor = direction;
                        if (considerRange)
                        {
                            // Example: 1 Jan to 31 Mar spans 89 days, 89 / 30 rounds to 3, so the
                            // range slides by three months.
                            factor *= Math.Max(1, (int)Math.Round(To.Subtract(_from).TotalDays / 30));
                        }
                        moveBy = factor;
                        if (from)
                        {
                            // From is kept on the first day of a month and To on the last day, so
                            // month ranges stay whole months.
                            _from = _from.AddMonths(moveBy).FirstDateInMonth();
                        }
                        if (to)
                        {
                            To = To.FirstDateInMonth().AddMonths(moveBy).LastDateInMonth();
                        }
                        break;
                    }
                case IntervalValues.Year:
                    {
                        var factor = direction;
                        if (considerRange)
                        {
                            // Years count the span in 364-day units.
                            factor *= Math.Max(1, (int)Math.Round(To.Subtract(_from).TotalDays / 364));
                        }
                        moveBy = factor;
                        if (from)
                        {
                            _from = _from.AddYears(moveBy);
                        }
                        if (to)
                        {
                            To = To.AddYears(moveBy);
                        }
                        break;
                    }
                case IntervalValues.Quarteryear:
                    {
                        // A quarter step is three months; a one-quarter range of about 89 days
                        // gives 89 / 90 rounded to 1, so the step stays 3 months times direction.
                        var factor = direction * 3;
                        if (considerRange)
                        {
                            factor *= Math.Max(1, (int)Math.Round(To.Subtract(_from).TotalDays / 90));
                        }
                        moveBy = factor;
                        if (from)
                        {
                            _from = _from.AddMonths(moveBy).FirstDateInMonth();
                        }
                        if (to)
                        {
                            To = To.FirstDateInMonth().AddMonths(moveBy).LastDateInMonth();
                        }
                        break;
                    }
                case IntervalValues.All:
                    if (from)
                    {
                        // All ignores direction and sets the widest possible range.
                        _from = LocalDate.MinDate;
                    }
                    if (to)
                    {
                        To = LocalDate.MaxDate;
                    }
                    break;
            }

            // Rejects a move that would invert the range and restores both ends. Example: for a
            // Monday–Sunday week with To before today, ChangeRange(-1) moves To 7 days back to the
            // previous Sunday, which lies before From, so the range stays as it was.
            if (_from > To)
            {
                _from = oldFrom;
                To = oldTo;
            }

            SetIntervalText();
            SetPeriodText();
            if (from)
            {
                NotifyOfPropertyChange(() => From);
            }
            if (to)
            {
                NotifyOfPropertyChange(() => To);
            }
            TriggerRefresh(_delayShort);
        }

        /// <summary>
        /// A start entered by the user is snapped to the interval start and To is recomputed from
        /// it, so From alone fixes the range. The notifications and the period text run even when
        /// the snapped value equals the old one, so a view that shows an unaligned date is reset to
        /// the snapped value.
        /// </summary>
        private void SetFrom(LocalDate newFrom)
        {
            newFrom = GetAdjustedFrom(newFrom);
            if (newFrom != _from)
            {
                _from = newFrom;
                To = GetAdjustedTo(_from);

                Format();
                TriggerRefresh(_delayShort);
            }
            NotifyOfPropertyChange(() => From);
            NotifyOfPropertyChange(() => To);
            SetPeriodText();
        }

        /// <summary>
        /// Returns the end of the interval that starts at from. The Quarter case expects from to be
        /// a quarter start, as GetAdjustedFrom produces. An unlisted interval returns the input
        /// unchanged.
        /// </summary>
        private LocalDate GetAdjustedTo(LocalDate from)
        {
            var to = from;
            switch (_selectedInterval)
            {
                case IntervalValues.Week:
                    to = from.LastDateOfWeek();
                    break;
                case IntervalValues.Month:
                    to = from.LastDateInMonth();
                    break;
                case IntervalValues.Year:
                    to = new LocalDate(from.Year, 12, 31).DayEndDate();
                    break;
                case IntervalValues.Quarteryear:
                    // From 1 Apr this gives 30 Jun.
                    to = from.AddMonths(2).LastDateInMonth();
                    break;
                case IntervalValues.All:
                    to = LocalDate.MaxDate;
                    break;
                case IntervalValues.Last60:
                    // Last60 always ends today, whatever from is.
                    to = _systemClock.LdToday().DayEndDate();
                    break;
            }
            return to;
        }

        /// <summary>
        /// Snaps a date back to the start of its interval; Last60 and All ignore the input.
        /// </summary>
        private LocalDate GetAdjustedFrom(LocalDate from)
        {
            var adjustedFrom = from;
            switch (_selectedInterval)
            {
                case IntervalValues.Week:
                    adjustedFrom = from.FirstDateOfWeek();
                    break;
                case IntervalValues.Month:
                    adjustedFrom = from.FirstDateInMonth();
                    break;
                case IntervalValues.Year:
                    adjustedFrom = new LocalDate(from.Year, 1, 1);
                    break;
                case IntervalValues.Quarteryear:
                    // Steps back to the first month of the quarter (Jan, Apr, Jul or Oct).
                    // Starting at the first of the month and then stepping back puts, for
                    // example, 15 Aug at 1 Aug, then 1 Jul.
                    adjustedFrom = from.FirstDateInMonth();
                    var month = new[] { 1, 4, 7, 10 };
                    while (!month.Contains(adjustedFrom.Month))
                    {
                        adjustedFrom = adjustedFrom.AddMonths(-1);
                    }
                    break;
                case IntervalValues.All:
                    adjustedFrom = LocalDate.MinDate;
                    break;
                case IntervalValues.Last60:
                    // Last60 starts 60 days before today regardless of the given date.
                    adjustedFrom = _systemClock.LdToday().AddDays(-60);
                    break;
            }
            return adjustedFrom;
        }

        /// <summary>
        /// Rebuilds the range around To after an interval change: From becomes the start of the
        /// interval that contains To, and To becomes its end. Example with Month and To on 15 May:
        /// From is 1 May and To is 31 May, which can lie after today.
        /// </summary>
        private void InitInterval()
        {
            if (To > _systemClock.LdToday() || To < _systemClock.LdToday().AddMonths(-6))
            {
                // Don't start in future, only go 6 months into past
                To = _systemClock.LdToday();
            }

            _from = GetAdjustedFrom(To);
            To = GetAdjustedTo(_from);
            SetIntervalText();
            SetPeriodText();

            // Only To is notified here; the SelectedInterval setter notifies From.
            NotifyOfPropertyChange(() => To);
        }

        /// <summary>
        /// Describes the range length in interval units by rounding the day span. A Monday–Sunday
        /// span of 6 days gives "1 Woche", and a 13-day span gives "2 Wochen". An interval without
        /// a case leaves IntervalText null.
        /// </summary>
        private void SetIntervalText()
        {
            string newIntervalText = null;
            switch (_selectedInterval)
            {
                case IntervalValues.Week:
                    {
                        var weeks = (int)Math.Round(To.Subtract(_from).TotalDays / 7);
                        if (weeks == 1)
                        {
                            newIntervalText = "1 Woche";
                        }
                        else
                        {
                            newIntervalText = $"{weeks} Wochen";
                        }
                        break;
                    }
                case IntervalValues.Month:
                    {
                        var months = (int)Math.Round(To.Subtract(_from).TotalDays / 30, 0);
                        if (months == 1)
                        {
                            newIntervalText = "1 Monat";
                        }
                        else
                        {
                            newIntervalText = $"{months} Monate";
                        }
                        break;
                    }
                case IntervalValues.Year:
                    {
                        var years = (int)Math.Round(To.Subtract(_from).TotalDays / 364, 0);
                        if (years == 1)
                        {
                            newIntervalText = "1 Jahr";
                        }
                        else
                        {
                            newIntervalText = $"{years} Jahre";
                        }
                        break;
                    }
                case IntervalValues.Quarteryear:
                    {
                        // Quarters count the span in 91-day units here.
                        var qy = (int)Math.Round(To.Subtract(_from).TotalDays / 91, 0);
                        if (qy == 1)
                        {
                            newIntervalText = "1 Quartal";
                        }
                        else
                        {
                            newIntervalText = $"{qy} Quartale";
                        }
                        break;
                    }
                case IntervalValues.All:
                    newIntervalText = "Alles";
                    break;
                case IntervalValues.Last60:
                    newIntervalText = "Die letzten 60 Tage";
                    break;
            }
            IntervalText = newIntervalText;
        }

        /// <summary>
        /// The id argument is not used; the reload is started without being awaited, so the timer
        /// tick returns at once.
        /// </summary>
        private void SetCurrentSubject(object id)
        {
            _ = SetCurrentSubjectAsync();
        }

        /// <summary>
        /// Loads the label names once. Labels is set to an empty array before the query, so later
        /// calls skip loading even when the query returns nothing. When names come back, "markiert"
        /// and "*" go first, and Union drops any duplicate of them among the names.
        /// </summary>
        private async Task InitLabels()
        {
            if (Labels == null)
            {
                Labels = [];
                var query = new GetLabelNames
                {
                    LabelType = 4,
                    Category = "Label"
                };
                var labels = await _cmdQryEngine.QueryEx(query);
                if (labels.Any())
                {
                    Labels = new[] { "markiert", "*" }
                        .Union(labels)
                        .ToArray();
                }
            }
        }

        /// <summary>
        /// Rebuilds the report under the lock. With clients selected it builds a
        /// ClientDossierQuery: the labeled mode asks for pinned reports ("markiert") or for reports
        /// with SelectedLabel, and every other mode asks for the From–To range, with journals and
        /// reports included according to the mode. With no selection the view shows the server's
        /// choose page.
        /// </summary>
        private async Task SetCurrentSubjectAsync()
        {
            using (await _asyncLock.LockAsync())
            {
                await InitLabels();

                if (_currentSubject == null)
                {
                    SetXReport(null);
                }
                else
                {
                    var principal = await _authenticationContext.GetPrincipal();
                    using (_isBusyController.Start("Die Abfrage wurde gestartet"))
                    {
                        using (StatusWatch.SetBusy("SetCurrentSubjectAsync"))
                        {
                            if (_currentSubject.SelectedItems?.Any() == true)
                            {
                                // The previous report is cleared first, so it does not stay
                                // visible while the new query runs.
                                SetXReport(null);
                                var clientDossierQuery = new ClientDossierQuery();
                                clientDossierQuery.SubjectIds.AddRange(_currentSubject.SelectedItems);
                                _ = _currentSubject.Current;

                                if (SelectedMode == "gekennzeichnete Berichte")
                                {
                                    if (SelectedLabel == "markiert")
                                    {
                                        clientDossierQuery.PinnedReportsQuery = new ClientDossierPinnedQuery();
                                    }
                                    else
                                    {
                                        clientDossierQuery.LabeledReportsQuery = new ClientDossierLabeledQuery
                                        {
                                            Labels = SelectedLabel
                                        };
                                    }
                                }
                                else
                                {
                                    clientDossierQuery.DateRangeReportsQuery = new ClientDossierDateRangeQuery
                                    {
                                        CareJournalEntries = IncludeJournals(),
                                        CareReports = IncludeRNotes(),
                                        From = From,
                                        To = To,
                                    };
                                }

                                if (AsPdf)
                                {
                                    var q = new ReportPrepareQuery
                                    {
                                        ClientDossierQuery = clientDossierQuery,
                                    };
                                    // The PDF is prepared by a query first, then loaded through
                                    // the id that query returns.
                                    var result = await _cmdQryEngine.QueryOneEx(q);
                                    var url = $"{principal.Endpoint}/api2/pdfreports/{result.PdfId}";
                                    SetXReport(new XReportUri(new Uri(url)));
                                }
                                else
                                {
                                    // The query travels in the URL as protobuf bytes,
                                    // Base64-encoded, then URL-encoded because Base64 can contain
                                    // '+', '/' and '='.
                                    var payload = HttpUtility.UrlEncode(Convert.ToBase64String(clientDossierQuery.ToByteArray()));
                                    var url = $"{principal.Endpoint}/views/dossier?query={payload}";
                                    SetXReport(new XReportUri(new Uri(url)));
                                }
                            }
                            else
                            {
                                var url = $"{principal.Endpoint}/views/choose?mode=criteria";
                                SetXReport(new XReportUri(new Uri(url)));
                            }
                        }
                    }
                }
            }
        }

        private void SetPeriodText()
        {
            string periodText;

            if (_selectedInterval is IntervalValues.Month or IntervalValues.Quarteryear)
            {
                if (_from.Month == To.Month)
                {
                    periodText = $"{_from.ToDateTime():MMMM yyyy}";
                }
                else
                {
                    periodText = $"{_from.ToDateTime():MMM. yyyy} - {To.ToDateTime():MMM. yyyy}";
                }
            }
            else if (_selectedInterval == IntervalValues.Year)
            {
                if (_from.Year == To.Year)
                {
                    periodText = $"{_from.ToDateTime():yyyy}";
                }
                else
                {
                    periodText = $"{_from.ToDateTime():yyyy} - {To.ToDateTime():yyyy}";
                }
            }
            else if (_selectedInterval == IntervalValues.All)
            {
                periodText = "Alles";
            }
            else
            {
                periodText = $"{_from.ToDateTime():dd.MM.yyyy} - {To.ToDateTime():dd.MM.yyyy}";
            }
            PeriodText = periodText;
        }

        /// <summary>
        /// Only on close does it release the mediator subscription, the SelectedItemsChanged
        /// handler and any open busy token. A plain deactivation keeps them, so selection changes
        /// still schedule reloads.
        /// </summary>
        protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            if (close)
            {
                _currentMediator.UnSubscribeAll(this);
                _currentSubject.SelectedItemsChanged -= _currentSubject_SelectedItemsChanged;
                if (_isLoadingToken != null)
                {
                    _isLoadingToken.Dispose();
                    _isLoadingToken = null;
                }
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Shows the label cloud only in the reports mode and the label picker only in the labeled
        /// mode.
        /// </summary>
        private void Format()
        {
            IsLabelCloudVisible = _selectedMode == ModeValues.B;
            ShowLabels = _selectedMode == ModeValues.L;
        }

        /// <summary>
        /// Journal entries belong to the two execution modes; reports belong to the combined,
        /// report and labeled modes.
        /// </summary>
        private bool IncludeJournals() => SelectedMode == ModeValues.DF || SelectedMode == ModeValues.DFB;

        private bool IncludeRNotes() => SelectedMode == ModeValues.B || SelectedMode == ModeValues.DFB || SelectedMode == ModeValues.L;

        private void SelectableEntity_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            TriggerRefresh(_delayLong);
        }

        /// <summary>
        /// The report-note strategy handles the command first; if the first item of its result is
        /// false, the base handling runs.
        /// </summary>
        protected override async Task InvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
            var result = await _rNoteXReportCommandStrategy.InvokeXReportSentCommand(commandId, data);
            if (!result.Item1)
            {
                await base.InvokeXReportSentCommand(commandId, data);
            }
        }

        /// <summary>
        /// Commands in this list, compared case-insensitively, do not cause a reload; every other
        /// command schedules one after the short delay.
        /// </summary>
        protected override void AfterInvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
            if (!new[] { "ViewDocs", "ViewReports", "ViewVersions", "PrintRNote", "DokuSelectDate" }.Where(x => string.Equals(x, commandId, StringComparison.OrdinalIgnoreCase)).Any())
            {
                TriggerRefresh(_delayShort);
            }
        }
    }
}
