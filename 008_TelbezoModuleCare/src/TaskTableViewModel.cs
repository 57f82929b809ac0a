/*
 * Shows one month of the current client's care documentation in a web view and reloads it when the
 * client or the month changes. The constructor subscribes to the current_client channel and loads
 * the first page. Client changes, DokuSelectDate and most other page commands all end in
 * SetCurrentSubjectAsync. It clears the page and builds a doku address spanning the month of
 * _date, or opens the client chooser when no client is set. Closing the view ends the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;


namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interior of a day-scope
    /// </summary>
    [Authz(Permissions.ViewCare)]
    public class TaskTableViewModel
        : XReportHtmlBaseViewModel
        , IWebBrowserDisplay
    {
        private readonly ICurrentEntityMediator _currentMediator;
        protected ICurrent<Uid>? _currentSubject;
        /// <summary>
        /// Any day within the month to show; only its month is used when the address is built. It
        /// starts at the first day of the current month.
        /// </summary>
        private DateTime _date;
        private readonly IAuthenticationContext _authenticationContext;

        public TaskTableViewModel(
            IXReportCommandProvider xReportCommandProvider,
            IWebBrowserProxy webBrowserProxy,
            ICurrentEntityMediator currentMediator,
            IAuthenticationContext authenticationContext
        )
        : base(webBrowserProxy, xReportCommandProvider)
        {
            _currentMediator = currentMediator;
            _authenticationContext = authenticationContext;
            _date = DateTimeHelper.FirstDateInMonth(DateTime.Today);

            _currentSubject = _currentMediator
                .Subscribe<Uid>(SetCurrentSubject, this, "current_client");

            SetCurrentSubjectAsync();
        }

        private void SetCurrentSubject(object? id)
        {
            // Passes the reload to StatusWatch.SetBusy with a label, while the constructor and the
            // command handlers start it directly.
            StatusWatch.SetBusy(
                SetCurrentSubjectAsync(), "SetCurrentSubject");
        }

        private async Task SetCurrentSubjectAsync()
        {
            if (_currentSubject == null) { return; }

            SetXReport(null);

            ITelbezoPrincipal principal =
                    await _authenticationContext.GetPrincipal();

            if (!_currentSubject.Current.IsNullOrEmpty())
            {
                Uid subjectId = _currentSubject.Current;

                var lookbehind = DateTimeHelper.FirstDateInMonth(_date);
                var lookahead = DateTimeHelper.LastDateInMonth(_date);
                // Counts the whole days between the helper's month start and month end, truncated
                // by the cast. This is sent as lookahead from the month start, with lookbehind 0
                // so nothing before the month start is requested.
                var days = (int)lookahead.Subtract(lookbehind).TotalDays;

                // The date sent is the month start of the picked date, so a mid-month
                // pick still covers the whole month.
                string url =
                    $"{principal.Endpoint}/views/doku?"
                    + $"subjectid={subjectId.ToGuidString()}"
                    + $"&date={lookbehind:yyyyMMdd}"
                    + $"&lookahead={days}"
                    + $"&lookbehind=0"
                    ;

                SetXReport(new XReportUri(new Uri(url)));
            }
            else
            {
                // Without a client, the plain client chooser is always opened.
                string url = principal.Endpoint + "/views/choose?mode=client";
                SetXReport(new XReportUri(new Uri(url)));
            }
        }

        /// <summary>
        /// Processes the sent commands from the javascript web client.
        /// </summary>
        protected override async Task InvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
            if (string.Equals("DokuSelectDate", commandId, StringComparison.InvariantCultureIgnoreCase))
            {
                // Expects dd-MM-yyyy and falls back to today. Only the month of the result
                // matters, because the address is built from the month start.
                _date = DateTime.TryParseExact(
                    data.TryGetValue("date", out string argument) ? argument : string.Empty,
                    "dd-MM-yyyy",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out DateTime parsedDate
                )
                ? parsedDate : DateTime.Today;

                SetXReport(null);
                SetCurrentSubjectAsync();

                return;
            }

            // All other commands go straight to the base class.
            await base.InvokeXReportSentCommand(commandId, data);
        }

        protected override void AfterInvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
            // Commands in this list, compared ignoring case, skip the reload; DokuSelectDate has
            // already reloaded itself.
            var commandsToIgnore = new[] { "ViewDocs", "ViewReports", "ViewVersions", "PrintRNote", "DokuSelectDate" };

            if (!commandsToIgnore.Where(x => string.Equals(x, commandId, StringComparison.OrdinalIgnoreCase)).Any())
            {
                SetCurrentSubjectAsync();
            }
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (close)
            {
                // Unsubscribes only on close, so a deactivated but open view still follows the
                // current client.
                _currentMediator.UnSubscribeAll(this);
            }

            await base.OnDeactivateAsync(close, cancellationToken);
        }

        XReportUri? IWebBrowserDisplay.XReportUri => base.XReportUri;
    }
}
