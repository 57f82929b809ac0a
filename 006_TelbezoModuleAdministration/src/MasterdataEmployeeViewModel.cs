/*
 * Shows an HTML report in a web browser view for the employee chosen in the "current_employee"
 * slot of the current-entity mediator. Each change of that slot, and each report command, rebuilds
 * the report address from the signed-in principal's endpoint. A page for the chosen subject is
 * shown, or a chooser page when none is set. The subscription is dropped when the view closes.
 */
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Administration
{
    public class MasterdataEmployeeViewModel : XReportHtmlBaseViewModel, IWebBrowserDisplay
    {
        protected ICurrent<Uid> _currentSubject;
        private readonly ICurrentEntityMediator _currentMediator;
        private readonly IAuthenticationContext _authenticationContext;

        public MasterdataEmployeeViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy,
            ICurrentEntityMediator currentMediator, IAuthenticationContext authenticationContext) 
            : base(webBrowserProxy, xReportCommandProvider)
        {
            _currentMediator = currentMediator;
            _authenticationContext = authenticationContext;
            _currentSubject = _currentMediator.Subscribe<Uid>(SetCurrentSubject, this, "current_employee");

            // The report is loaded once at construction, without waiting for a change of the
            // current employee.
            SetCurrentSubject(null);
        }

        private void SetCurrentSubject(object id)
        {
            // The returned task is not awaited, so the report loads in the background of the
            // change notification.
            SetCurrentSubject();
        }

        private async Task SetCurrentSubject()
        {
            // The report is cleared first, so nothing stale is shown while the principal is
            // awaited. If there is no subscription, it stays empty.
            SetXReport(null);
            if (_currentSubject == null) return;


            var tp = await _authenticationContext.GetPrincipal();
            // With a current subject, its id is passed as a GUID string; with none, the chooser
            // page in client mode is shown instead.
            if (!_currentSubject.Current.IsNullOrEmpty())
            {
                Uid id = _currentSubject.Current;
                var str = $"{tp.Endpoint}/views/employeemasterdata?subjectid={id.ToGuidString()}";
                SetXReport(new XReportUri(new System.Uri(str)));
            }
            else
            {
                var str = $"{tp.Endpoint}/views/choose?mode=client";
                SetXReport(new XReportUri(new System.Uri(str)));
            }
        }

        protected override void AfterInvokeXReportSentCommand(string commandId, System.Collections.Generic.Dictionary<string, string> data)
        {
            base.AfterInvokeXReportSentCommand(commandId, data);
            // After a report command, the page is loaded again so that it reflects the command's
            // effect.
            SetCurrentSubject();
        }

        protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Subscriptions are removed only on close; a view that is merely deactivated keeps
            // following the current employee.
            if (close)
            {
                _currentMediator.UnSubscribeAll(this);
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        XReportUri IWebBrowserDisplay.XReportUri => base.XReportUri;
    }
}
