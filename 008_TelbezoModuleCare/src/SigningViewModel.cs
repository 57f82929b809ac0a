/*
 * Shows the care documentation web view for the current client on a chosen day and reacts to
 * commands the page sends back. The constructor subscribes to the current_client mediator channel.
 * Every client change, date pick and most handled page commands end in SetCurrentSubjectAsync,
 * which clears the page and loads either the client's day view or a client chooser. Page commands
 * go first to local handlers, then to the RNote strategy, then to the base class. Closing the view
 * ends the subscription.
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
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Documents;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;


namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interior of a day-scope
    /// </summary>
    [Authz(Permissions.ViewCare)]
    public class SigningViewModel
        : XReportHtmlBaseViewModel
        , IWebBrowserDisplay
    {
        /// <summary>
        /// Set by the mediator subscription in the constructor; SetCurrentSubjectAsync returns
        /// early while it is null.
        /// </summary>
        protected ICurrent<Uid>? _currentSubject;
        private readonly ISystemClock _systemClock;
        /// <summary>
        /// Day shown in the doku view. It starts at the clock's local date and changes only through
        /// the DokuSelectDate command.
        /// </summary>
        private DateTime _date;
        private readonly ICurrentEntityMediator _currentMediator;
        private readonly DbSettingsValueProvider _settingsValueProvider;
        private readonly RNoteXReportCommandStrategy _rNoteXReportCommandStrategy;
        private readonly IIsBusyController _isBusyController;
        private readonly IAuthenticationContext _authenticationContext;

        public SigningViewModel(
            IXReportCommandProvider xReportCommandProvider,
            IWebBrowserProxy webBrowserProxy,
            ICurrentEntityMediator currentMediator,
            DbSettingsValueProvider settingsValueProvider,
            RNoteXReportCommandStrategy rNoteXReportCommandStrategy,
            IIsBusyController isBusyController,
            ISystemClock systemClock,
            IAuthenticationContext authenticationContext
        )
            : base(webBrowserProxy, xReportCommandProvider)
        {
            _systemClock = systemClock;
            _date = _systemClock.LocalNow.Date;

            _currentMediator = currentMediator;
            _settingsValueProvider = settingsValueProvider;
            _rNoteXReportCommandStrategy = rNoteXReportCommandStrategy;
            _isBusyController = isBusyController;
            _authenticationContext = authenticationContext;

            _currentSubject = _currentMediator
                .Subscribe<Uid>(SetCurrentSubject, this, "current_client");

            // Loads the first page right away instead of waiting for the first client change.
            SetCurrentSubject(null);
        }

        private void SetCurrentSubject(object? id)
        {
            // The mediator callback returns void, so the reload is started here without being
            // awaited.
            SetCurrentSubjectAsync();
        }

        private async Task SetCurrentSubjectAsync()
        {
            if (_currentSubject == null) { return; }

            // Clearing first keeps the previous client's page from staying visible while the
            // principal is fetched.
            SetXReport(null);

            ITelbezoPrincipal principal =
                await _authenticationContext.GetPrincipal();

            if (!_currentSubject.Current.IsNullOrEmpty())
            {
                Uid subjectId = _currentSubject.Current;

                // Builds the endpoint's doku view address with the client's Guid and _date written
                // as yyyyMMdd.
                string url =
                    $"{principal.Endpoint}/views/doku?"
                    + $"subjectid={subjectId.ToGuidString()}"
                    + $"&date={_date:yyyyMMdd}"
                    ;

                SetXReport(new XReportUri(new Uri(url)));
            }
            else
            {
                // With no client selected, the saved tab index from the client settings picks the
                // chooser. A value of 1 opens the reports chooser; any other value opens the plain
                // client chooser.
                var lastTab =
                    await _settingsValueProvider.GetValue<int>("CurrentClientViewModelSettings", "SelectedTabIndex");

                if (lastTab != 1)
                {
                    string url = principal.Endpoint + "/views/choose?mode=client";
                    SetXReport(new XReportUri(new Uri(url)));
                }
                else
                {
                    string url = principal.Endpoint + "/views/choose?mode=reportsclient";
                    SetXReport(new XReportUri(new Uri(url)));
                }
            }
        }

        /// <summary>
        /// Processes the sent commands from the javascript web client.
        /// </summary>
        protected override async Task InvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
            // Keeps the busy indicator on until this method returns, whichever branch is taken.
            using var _ = _isBusyController.Start();

            if (string.Equals("DokuSelectDate", commandId, StringComparison.InvariantCultureIgnoreCase))
            {
                // Expects dd-MM-yyyy, and an absent or differently formatted date falls back to
                // today. The page is reloaded right here, which is why
                // AfterInvokeXReportSentCommand skips this command.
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

            if (string.Equals("ViewReports", commandId, StringComparison.InvariantCultureIgnoreCase))
            {
                ITelbezoPrincipal principal =
                    await _authenticationContext.GetPrincipal();

                string url = $"{principal.Endpoint}/views/ReportsOfMyClients";
                SetXReport(new XReportUri(new Uri(url)));
                return;
            }

            // Commands not handled above go to the RNote strategy, and only those it reports as
            // unhandled reach the base class.
            var (success, _) = await _rNoteXReportCommandStrategy
                .InvokeXReportSentCommand(commandId, data);

            if (!success)
            {
                await base.InvokeXReportSentCommand(commandId, data);
            }
        }

        protected override void AfterInvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
            // Commands in this list, compared ignoring case, skip the reload. DokuSelectDate has
            // already reloaded, and ViewReports has just loaded another page that a reload would
            // replace.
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
                // Unsubscribes only on close, so a view that is merely deactivated keeps following
                // the current client.
                _currentMediator.UnSubscribeAll(this);
            }

            await base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Exposes the base class's report address through the interface.
        /// </summary>
        XReportUri? IWebBrowserDisplay.XReportUri => base.XReportUri;
    }
}
