/*
 * Shows a care plan page for the client selected elsewhere in an embedded report browser. It
 * subscribes to the mediator's current client. On each change, and after any report command the
 * page sends, it rebuilds the report address from the user's endpoint: the subject's care plan
 * when a subject is set, otherwise a client chooser. Subscriptions end when the screen closes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Infrastructure;
using Telbezo.Data.UnitOfWork;
using Telbezo.Data;
using Telbezo.Common.Session;
using Telbezo.Common;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Images;
using Telbezo.Infrastructure.Current;

namespace Telbezo.Module.Care
{
[Authz(Permissions.Read)]
public class PlanViewModel : Infrastructure.XReport.XReportHtmlBaseViewModel, Infrastructure.Navigation.IWebBrowserDisplay
    {
    protected ICurrent<Uid> _currentSubject;
    private readonly ICurrentEntityMediator _currentMediator;
    private readonly IAuthenticationContext _authenticationContext;


    public PlanViewModel(
        Infrastructure.XReport.IXReportCommandProvider xReportCommandProvider,
        Infrastructure.Controls.IWebBrowserProxy webBrowserProxy,
        ICurrentEntityMediator currentMediator,
        IAuthenticationContext authenticationContext)
        : base(webBrowserProxy, xReportCommandProvider)
        {
        _currentMediator = currentMediator;
        _authenticationContext = authenticationContext;

        // Subscribe returns the shared current-subject holder. The callback ignores its argument
        // and reads this holder instead.
        _currentSubject = _currentMediator.Subscribe<Uid>(SetCurrentSubject, this, key: "current_client");
        // Runs once at construction, so a report is set without waiting for a subject change.
        SetCurrentSubject(null);
        }

    private void SetCurrentSubject(Object id)
        {
        // The task is handed to StatusWatch.SetBusy with a label rather than awaited.
        StatusWatch.SetBusy(SetCurrentSubjectAsync(),"SetCurrentSubject");
        }

    private async Task SetCurrentSubjectAsync()
        {
        // Clears the previous report first, so a missing subject or a failed principal lookup
        // leaves no stale page.
        SetXReport(null);

        if (_currentSubject == null)
            {
            return;
            }
        var p = await _authenticationContext.GetPrincipal();
        if (!_currentSubject.Current.IsNullOrEmpty())

            {
            var uid = _currentSubject.Current;
            // The subject id goes into the query string in GUID string form.
            var str = p.Endpoint + "/views/careplan?subjectid=" + uid.ToGuidString();
            SetXReport(new Infrastructure.XReport.XReportUri(new Uri(str)));
            }
        else
            {
            var str = p.Endpoint + "/views/choose?mode=client";
            SetXReport(new Infrastructure.XReport.XReportUri(new Uri(str)));
            }
        }
    protected override void AfterInvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
        // After any command from the page, the report is reloaded for the current subject.
        StatusWatch.SetBusy(SetCurrentSubjectAsync(), "SetCurrentSubject");
        }

    protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
        // Only a closing deactivation drops the mediator subscriptions; a plain deactivation keeps
        // receiving subject changes.
        if (close)
            _currentMediator.UnSubscribeAll(this);
        return base.OnDeactivateAsync(close, cancellationToken);
        }
    Infrastructure.XReport.XReportUri Infrastructure.Navigation.IWebBrowserDisplay.XReportUri
        {
        get
            {
            return base.XReportUri;
            }
        }
    }
}
