/*
 * Builds a PDF data-entry report for a period from filter choices and shows it by URI.
 * DataEntryQuerySettings keeps the date range ordered and allows at most one of client or employee
 * filtering to be on. It also holds the single chosen data-entry code. The view model watches
 * these settings and the report settings, and routes every relevant change through
 * _process.Trigger, whose delayed action runs BuildXReport. Turning a filter on subscribes to the
 * matching current-entity channel, so the filter ID follows the selection made elsewhere.
 */
using System.ComponentModel;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.LvReports;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Org;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XReport;
using Telbezo.Common.Session;

namespace Telbezo.Module.Fensavio.DataEntryReports
{
    public class DataEntryQuerySettings : NotifyPropertyChangedBase
    {
        private bool _selectClient;
        private bool _selectEmployee;
        private LocalDate _from;
        private LocalDate _to;
        private Uid _employeeID;
        private Uid _clientID;
        /// <summary>
        /// One code is selected at a time; the three Is* flags are views of this single field,
        /// which starts on Span.
        /// </summary>
        private string _selectedCode = Telbezo.Data.DataObject.Withs.DataEntryCodes.Span;

        public DataEntryQuerySettings()
        {
            // The range starts as a single day: today, up to the end of today.
            From = LocalDate.Today;
            To = From.DayEndDate();
        }

        public string SelectedCode { get { return _selectedCode; } }

        /// <summary>
        /// This works like a radio button. Setting it true selects Span and raises change for all
        /// three flags, so bound controls refresh. Setting it false is ignored, so the selection
        /// only moves when another flag is set true.
        /// </summary>
        public bool IsSpan
        {
            get { return _selectedCode == Telbezo.Data.DataObject.Withs.DataEntryCodes.Span; }
            set
            {
                if (value)
                {
                    _selectedCode = Telbezo.Data.DataObject.Withs.DataEntryCodes.Span;
                    NotifyOfPropertyChange(() => IsSpan);
                    NotifyOfPropertyChange(() => IsKm);
                    NotifyOfPropertyChange(() => IsKm2);
                }
            }
        }
        /// <summary>
        /// Same pattern as IsSpan for Km; all three flags are notified because each getter compares
        /// against the same shared code.
        /// </summary>
        public bool IsKm
        {
            get { return _selectedCode == Telbezo.Data.DataObject.Withs.DataEntryCodes.Km; }
            set
            {
                if (value)
                {
                    _selectedCode = Telbezo.Data.DataObject.Withs.DataEntryCodes.Km;
                    NotifyOfPropertyChange(() => IsKm);
                    NotifyOfPropertyChange(() => IsKm2);
                    NotifyOfPropertyChange(() => IsSpan);
                }
            }
        }
        /// <summary>
        /// Same pattern for Km2.
        /// </summary>
        public bool IsKm2
        {
            get { return _selectedCode == Telbezo.Data.DataObject.Withs.DataEntryCodes.Km2; }
            set
            {
                if (value)
                {
                    _selectedCode = Telbezo.Data.DataObject.Withs.DataEntryCodes.Km2;
                    NotifyOfPropertyChange(() => IsKm);
                    NotifyOfPropertyChange(() => IsKm2);
                    NotifyOfPropertyChange(() => IsSpan);
                }
            }
        }

        public bool SelectClient
        {
            get { return _selectClient; }
            set 
            { 
                // SetProperty returns true only on a real change, so the follow-up steps do not
                // rerun when an equal value is assigned again.
                if (SetProperty(ref _selectClient, value, () => SelectClient))
                {
                    // Client and employee filtering exclude each other. Turning client on switches
                    // employee off, and that in turn clears EmployeeID.
                    if (SelectClient && SelectEmployee)
                        SelectEmployee = false;
                    // Clearing the ID raises its own change, which the view model observes as a
                    // rebuild request.
                    if (!SelectClient && ClientID != null)
                        ClientID = null;
                }
            }
        }

        public bool SelectEmployee
        {
            get { return _selectEmployee; }
            set
            {
                if (SetProperty(ref _selectEmployee, value, () => SelectEmployee))
                {
                    // Mirror of SelectClient: turning employee on switches client filtering off.
                    if (SelectClient && SelectEmployee)
                        SelectClient = false;
                    if (!SelectEmployee && EmployeeID != null)
                        EmployeeID = null;
                }
            }
        }

        public LocalDate From
        {
            get { return _from; }
            set 
            { 
                // Keeps From no later than To by dragging To along. For example, a 1st–5th range
                // with From set to the 9th becomes 9th–9th.
                if (SetProperty(ref _from, value, () => From))
                    if (From > To)
                        To = From;
            }
        }

        public LocalDate To
        {
            get { return _to; }
            set
            {
                // Moving To before From pulls From back to To's date. For example, From on the 9th
                // and To set to the 3rd gives 3rd–3rd; .Date drops any time part.
                if (SetProperty(ref _to, value, () => To))
                    if (To < From)
                        From = To.Date;
            }
        }

        public Uid EmployeeID
        {
            get { return _employeeID; }
            set { SetProperty(ref _employeeID, value, () => EmployeeID); }
        }

        public Uid ClientID
        {
            get { return _clientID; }
            set { SetProperty(ref _clientID, value, () => ClientID); }
        }
    }

    public class DataEntryReportForPeriodViewModel : XReportHtmlBaseViewModel
    {
        /// <summary>
        /// Empty means no current-entity subscription is active; otherwise it holds the channel key
        /// that SetCurrentSubject uses to choose which ID to set.
        /// </summary>
        private string _subscriptionKey = string.Empty;
        private readonly DispatcherDelay _process;
        private readonly ICurrentEntityMediator _currentMediator;
        private readonly ICmdQryEngine _cmdQryEngine;
        private readonly IAuthenticationContext _authenticationContext;
        
        public DataEntryReportForPeriodViewModel(
            IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy, 
            ICurrentEntityMediator currentMediator, ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext)
            : this(xReportCommandProvider, webBrowserProxy, currentMediator, cmdQryEngine, authenticationContext, null)
        {
        }

        protected DataEntryReportForPeriodViewModel(
            IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy,
            ICurrentEntityMediator currentMediator, ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext,
            Action<DataEntryReportForPeriodViewModel> initializeAction) : base(webBrowserProxy, xReportCommandProvider)
        {
            _currentMediator = currentMediator;
            _cmdQryEngine = cmdQryEngine;
            _authenticationContext = authenticationContext;
            // Every rebuild request goes through this delayed action instead of calling
            // BuildXReport directly. The build runs under a "process" busy marker.
            _process = new DispatcherDelay(() => StatusWatch.SetBusy(BuildXReport(), "process"), 500);

            // Replaces the one-day default with the whole current month. From is assigned first,
            // and the first of the month is never after today's day end, so To is not bumped
            // before it is set.
            QuerySettings = new DataEntryQuerySettings()
            {
                From = LocalDate.Today.FirstDateInMonth(), To = LocalDate.Today.LastDateInMonth()
            };

            Settings = new DataEntryReportSettings()
            {
                Details = false, EmployeeFirst = false, GroupDay = false, GroupWeek = false
            };

            // Toggling a filter flag changes the subscription. Changes to the dates, the code, the
            // IDs or any report setting only request a rebuild.
            AddDependent(new NotifyPropertyChangedObserver(ApplyQuerySettings, QuerySettings, "SelectClient",
                "SelectEmployee"));
            AddDependent(new NotifyPropertyChangedObserver(_process.Trigger, QuerySettings, "From", "To", "IsSpan", "IsKm", "IsKm2", "ClientID",
                    "EmployeeID"));
            AddDependent(new NotifyPropertyChangedObserver(_process.Trigger, Settings));

            // The hook runs before the first trigger, so a subclass can adjust settings before the
            // initial build is requested.
            initializeAction?.Invoke(this);
            _process.Trigger();
        }

        public void Process()
        {
            _process.Trigger();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);
            // Subscriptions are dropped only on close, so a screen that is merely deactivated
            // keeps following the current client or employee.
            if (close)
                _currentMediator?.UnSubscribeAll(this);
        }

        public DataEntryReportSettings Settings { get; }
        public DataEntryQuerySettings QuerySettings { get; }

        void ApplyQuerySettings()
        {
            var subscriptionKey = string.Empty;
            if (QuerySettings.SelectEmployee)
                subscriptionKey = "current_employee";
            else if (QuerySettings.SelectClient)
                subscriptionKey = "current_client";

            // Any change of key, including a change to none, removes all of this model's
            // subscriptions before a new one is added.
            if (subscriptionKey != _subscriptionKey)
            {
                _currentMediator.UnSubscribeAll(this);
                _subscriptionKey = string.Empty;
            }

            if (!string.IsNullOrEmpty(subscriptionKey))
            {
                _subscriptionKey = subscriptionKey;
                _currentMediator.Subscribe<Uid>(SetCurrentSubject, this, subscriptionKey);
            }

            // Rebuilds even when the key is unchanged, because the filter flag itself is part of
            // the query.
            _process.Trigger();
        }

        async Task BuildXReport()
        {
            using (StatusWatch.SetBusy("build"))
            {
                // Clears the shown report so the viewer is empty while the new PDF is prepared.
                SetXReport(null);
                // To is widened to the end of its day, so entries on the last day are included.
                var query = new DataEntryReportQuery
                {
                    From = QuerySettings.From.Date,
                    To = QuerySettings.To.DayEndDate(),
                    DataEntryCode = QuerySettings.SelectedCode,
                };

                // Owner and subject filters are added only when their flag is on; with neither
                // flag on, no owner or subject filter is set.
                if (QuerySettings.SelectEmployee)
                    query.OwnerId = QuerySettings.EmployeeID;
                if (QuerySettings.SelectClient)
                    query.SubjectId = QuerySettings.ClientID;

                query.WithComments = Settings.PdfSettings.Details;

                DataEntryPdfReportQuery q = new DataEntryPdfReportQuery() { Query = query, Settings = Settings.PdfSettings};

                ReportPrepareQuery repQuery = new ReportPrepareQuery() { DataEntryPdfReportQuery = q };
                // The server prepares the PDF and returns its ID. The viewer URI is the signed-in
                // principal's endpoint, plus the pdfreports API path, plus that ID.
                var queryResult = await _cmdQryEngine.QueryOneEx(repQuery);
                string uriString = (await _authenticationContext.GetPrincipal()).Endpoint + "/api2/pdfreports/" + queryResult.PdfId;

                SetXReport(new XReportUri(new Uri(uriString)));
            }
        }

        void SetCurrentSubject(object id)
        {
            // The mediator passes the current entity's ID. The active key decides which filter ID
            // receives it, and that property's change notification then triggers a rebuild.
            var subject = (Uid)id;
            if (_subscriptionKey == "current_client")
                QuerySettings.ClientID = subject;
            else
                QuerySettings.EmployeeID = subject;
        }

    }
}
