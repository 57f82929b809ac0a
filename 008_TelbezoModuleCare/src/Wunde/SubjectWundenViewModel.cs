/*
 * Shows the wounds HTML report for the current client. The view model subscribes to
 * "current_client" changes through the mediator. On each change, and after each report command, it
 * rebuilds the report URL from the principal's endpoint. With a client selected it shows the
 * wounds view for that client, otherwise it shows a client chooser.
 */
using Autofac;
using Telbezo.Common.Session;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;
using Telbezo.Data;

namespace Telbezo.Module.Care.Wunde;

[Authz(Permissions.Write)]
public class SubjectWundenViewModel : XReportHtmlBaseViewModel, IWebBrowserDisplay
{
	private readonly ICurrentEntityMediator _currentMediator;
	private readonly ICurrent<Uid> _currentSubject;
	private readonly IAuthenticationContext _authenticationContext;

	public SubjectWundenViewModel(IWebBrowserProxy webBrowserProxy,
        IXReportCommandProvider xReportCommandProvider,
		ICurrentEntityMediator currentMediator,
		IAuthenticationContext authenticationContext)
        : base(webBrowserProxy, xReportCommandProvider)
    {
		_currentMediator = currentMediator;
		_authenticationContext = authenticationContext;
			_currentSubject = _currentMediator.Subscribe<Uid>(
					 SetCurrentSubject, this, "current_client");
		// Loads the report once for the client that is already current, since the subscription
		// only reacts to later changes.
		SetCurrentSubject(_currentSubject.Current);
    }

	private async Task SetCurrentSubjectAsync()
	{
		// Clears the report before the asynchronous principal lookup, so the previous client's
		// view is not left on screen.
		SetXReport((XReportUri)null);
		if (_currentSubject == null)
			return;
		var principal = await _authenticationContext.GetPrincipal();
		if (!_currentSubject.Current.IsNullOrEmpty())
		{
			var id = _currentSubject.Current;
			var url = $"{principal.Endpoint}/views/wounds?subjectid={id.ToGuidString()}";
			SetXReport(new XReportUri(new Uri(url)));
		}
		else
		{
			var url = $"{principal.Endpoint}/views/choose?mode=client";
			SetXReport(new XReportUri(new Uri(url)));
		}
	}

	/// <summary>
	/// The id passed by the mediator is ignored. The current value is always read from the
	/// subscription.
	/// </summary>
	private void SetCurrentSubject(object id)
	{
		StatusWatch.SetBusy(SetCurrentSubjectAsync(), nameof(SetCurrentSubject));
	}

	/// <summary>
	/// Reloading after a command makes changes such as created or hidden wounds appear in the
	/// report.
	/// </summary>
	protected override void AfterInvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
	{
		StatusWatch.SetBusy(SetCurrentSubjectAsync(), nameof(SetCurrentSubject));
	}

	protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
	{
		// Subscriptions are removed only on close. A plain deactivation keeps the view following
		// the current client.
		if (close)
			_currentMediator.UnSubscribeAll(this);

		return base.OnDeactivateAsync(close, cancellationToken);
	}

	XReportUri IWebBrowserDisplay.XReportUri => base.XReportUri;
}
