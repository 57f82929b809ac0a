/*
 * Shows client master data as an XReport page whose address is built from the signed-in
 * principal's endpoint. The page follows the "current_client" selection. Each change of that
 * selection, and each XReport command, rebuilds the address: the client's master-data view when a
 * client is selected, otherwise the client chooser. The subscription is removed when the screen
 * closes.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Administration
{
    using Caliburn.Micro;
    using Telbezo.Infrastructure.Controls;
    using Telbezo.Infrastructure.XReport;

    public class MasterdataClientViewModel : XReportHtmlBaseViewModel, IWebBrowserDisplay
    {

        protected ICurrent<Uid> _currentSubject;
        private readonly ICurrentEntityMediator _currentMediator;
        private readonly IAuthenticationContext _authenticationContext;

        public MasterdataClientViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy,
            ICurrentEntityMediator currentMediator, IAuthenticationContext authenticationContext)
        : base(webBrowserProxy, xReportCommandProvider)
        {
            _currentMediator = currentMediator;
            _authenticationContext = authenticationContext;
            // The current-client holder is resolved before subscribing. If it is null,
            // `SetCurrentSubject` only clears the report.
            _currentSubject = _currentMediator.ResolveCurrent<Uid>("current_client");

            _currentMediator.Subscribe<Uid>(SetCurrentSubject, this, "current_client");
            // This first load is not awaited, so the report can still be empty when the
            // constructor returns.
            SetCurrentSubject();
        }


        private void SetCurrentSubject(object id)
        {
            SetCurrentSubject();
        }

        private async Task SetCurrentSubject()
        {
            // Clearing first keeps the previous client's page from staying visible while the
            // principal is fetched.
            SetXReport(null);

            if (_currentSubject == null)
                return;

            var principal = await _authenticationContext.GetPrincipal();
            if (!_currentSubject.Current.IsNullOrEmpty())
            {
                var subject = _currentSubject.Current;
                // The subject is passed as its GUID string in the query of the master-data view.
                string sender = principal.Endpoint + "/views/clientmasterdata?subjectid=" + subject.ToGuidString();
                SetXReport(new XReportUri(new Uri(sender)));
            }
            else
            {
                string sender = principal.Endpoint + "/views/choose?mode=client";
                SetXReport(new XReportUri(new Uri(sender)));
            }
        }

        protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            if (close)
            {
                // Only closing unsubscribes. A plain deactivation keeps following the client
                // selection.
                _currentMediator.UnSubscribeAll(this);
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        protected override void AfterInvokeXReportSentCommand(string commandId, System.Collections.Generic.Dictionary<string, string> data)
        {
            base.AfterInvokeXReportSentCommand(commandId, data);
            // After each command from the page, the address is rebuilt from the current selection.
            SetCurrentSubject();
        }

        /// <summary>
        /// The explicit implementation exposes the base `XReportUri` through `IWebBrowserDisplay`.
        /// </summary>
        XReportUri IWebBrowserDisplay.XReportUri
        {
            get { return XReportUri; }
        }
    }
}
