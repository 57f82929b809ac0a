/*
 * Builds a PDF engagements report from QuerySettings and shows it through the base report view by
 * URL. Changes to SelectClient or SelectEmployee run ApplyQuerySettings, which adds or removes
 * subscriptions to the current client and employee. Changes to the dates or IDs call
 * _process.Trigger. Subscribed selections write their Uid into QuerySettings, which then triggers
 * a rebuild, and the subscriptions are dropped when the view is closed.
 */
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Scopes.Care;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XReport;
using Telbezo.Common.Session;
using System.Collections.Generic;
using System;

namespace Telbezo.Module.Care.Engagements
{
    public class EngagementsQueryViewModel : XReportHtmlBaseViewModel
    {
        private readonly ICurrentEntityMediator _currentMediator;
        private readonly ICmdQryEngine _cmdQryEngine;
        private readonly DispatcherDelay _process;
        private readonly IAuthenticationContext _authenticationContext;
        /// <summary>
        /// Records the keys subscribed so far, so each key is subscribed once and is unsubscribed
        /// only when present.
        /// </summary>
        private readonly List<string> _subscriptionKeys;

        public EngagementsQueryViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy, ICurrentEntityMediator currentMediator, ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext)
            : base(webBrowserProxy, xReportCommandProvider)
        {
            _subscriptionKeys = new List<string>();
            QuerySettings = new EngagementsQuerySettings();
            _currentMediator = currentMediator;
            _cmdQryEngine = cmdQryEngine;
            // Every rebuild goes through _process.Trigger, whose action wraps BuildXReport in a
            // busy status named process.
            _process = new DispatcherDelay(() => StatusWatch.SetBusy(BuildXReport(), "process"), 500.0);
            _authenticationContext = authenticationContext;
            AddDependent(new NotifyPropertyChangedObserver(ApplyQuerySettings, QuerySettings, "SelectClient", "SelectEmployee"));
            AddDependent(new NotifyPropertyChangedObserver(_process.Trigger, QuerySettings, "From", "To", "ClientID", "EmployeeID"));
        }

        public EngagementsQuerySettings QuerySettings { get; }
        private void ApplyQuerySettings()
        {
            // create subject subscription on demand
            if (QuerySettings.SelectEmployee && !_subscriptionKeys.Contains("current_employee"))
            {
                _subscriptionKeys.Add("current_employee");
                _currentMediator.Subscribe<Uid>(SetCurrentEmployee, this, "current_employee");

            }
            else if (!QuerySettings.SelectEmployee && _subscriptionKeys.Contains("current_employee"))
            {
                _subscriptionKeys.Remove("current_employee");
                _currentMediator.UnSubscribe<Uid>(SetCurrentEmployee, "current_employee");
            }

            if (QuerySettings.SelectClient && !_subscriptionKeys.Contains("current_client"))
            {
                _subscriptionKeys.Add("current_client");
                _currentMediator.Subscribe<Uid>(SetCurrentClient, this, "current_client");
            }
            else if (!QuerySettings.SelectClient && _subscriptionKeys.Contains("current_client"))
            {
                _subscriptionKeys.Remove("current_client");
                _currentMediator.UnSubscribe<Uid>(SetCurrentClient, "current_client");
            }


            // Runs even when no subscription changed, so toggling either flag always requests a
            // new report.
            _process.Trigger();
        }
        private void SetCurrentClient(object id)
        {
            // The mediator passes the value as an object; it must be a Uid, or the cast throws.
            var uid = (Uid)id;
            QuerySettings.ClientID = uid;
        }

        private void SetCurrentEmployee(object id)
        {
            var uid = (Uid)id;
            QuerySettings.EmployeeID = uid;
        }

        private async Task BuildXReport()
        {
            using (StatusWatch.SetBusy("build"))
            {
                // Clears the shown report first, so a missing required ID or a failing query
                // leaves the view empty instead of showing the previous report.
                SetXReport(null);
                if (QuerySettings.SelectEmployee && (QuerySettings.EmployeeID == null)) return;
                if (QuerySettings.SelectClient && (QuerySettings.ClientID == null)) return;
                var query = new ReportPrepareQuery()
                {
                    EngagementsPdfQuery = QuerySettings.Query
                };

                var queryResult = await _cmdQryEngine.QueryOneEx(query);

                // The report is loaded by URL: the principal's Endpoint, then /api2/pdfreports/,
                // then the PdfId returned by the prepare query.
                var url = $"{(await _authenticationContext.GetPrincipal()).Endpoint}/api2/pdfreports/{queryResult.PdfId}";

                SetXReport(new XReportUri(new Uri(url)));
            }
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);
            // Subscriptions are removed only on close, so a deactivated but open view keeps
            // following the current client and employee.
            if (close)
            {
                _currentMediator?.UnSubscribeAll(this);
            }
        }


        private void ps()
        {
            StatusWatch.SetBusy(BuildXReport(), "process");
        }
    }
}
