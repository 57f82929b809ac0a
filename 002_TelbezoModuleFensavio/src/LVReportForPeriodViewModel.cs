/*
 * Builds a PDF report for a date period and exposes it as a URI that the shell's browser displays.
 * Changes to query settings, report settings or the followed client or employee call Trigger on a
 * DispatcherDelay, whose action runs BuildXReport. BuildXReport takes its query from GetQuery,
 * which subclasses may override, asks the command engine to prepare the report, and points the
 * browser at the resulting PDF on the session endpoint. While the user follows the current client
 * or employee, a mediator subscription keeps ClientID or EmployeeID up to date, and closing the
 * page removes all subscriptions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.Cqrs.LvReports;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XReport;
using Telbezo.Utils;

namespace Telbezo.Module.Fensavio
{

	public class LVReportForPeriodViewModel : XReportHtmlBaseViewModel, Telbezo.Infrastructure.Navigation.IWebBrowserDisplay
	{
		/// <summary>
		/// The mediator channel that is currently subscribed to. SetCurrentSubject reads it to
		/// decide whether an incoming ID is a client or an employee.
		/// </summary>
		private string _subscriptionKey;

		/// <summary>
		/// Shared with subclasses, which call Trigger to request a rebuild. Its action runs
		/// BuildXReport under the "process" busy status.
		/// </summary>
		protected readonly DispatcherDelay _process;

		private readonly ICurrentEntityMediator _currentMediator;

		/// <summary>
		/// Never null after construction. A missing delegate is replaced by one that returns null,
		/// so the query then carries no subject.
		/// </summary>
		protected readonly Func<Uid> GetSubjectId;

	    protected readonly ICmdQryEngine _cmdQryEngine;

		private readonly Telbezo.Common.Session.IAuthenticationContext _authenticationContext;

		private readonly IInformationProviderFactory _informationProviderFactory;
        
		private readonly Func<SubjectCsvExportStrategy> _subjectCsvExportStrategyFactory;

		protected string Header { get; set; } = "Leistungspunkte";

	    /// <summary>
	    /// Passes no subject delegate and no initializer. The CSV export factory is assigned only
	    /// after the chained constructor has finished, including its first Trigger.
	    /// </summary>
	    public LVReportForPeriodViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy, ICurrentEntityMediator currentMediator, ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext, IInformationProviderFactory informationProviderFactory, Func<SubjectCsvExportStrategy> subjectCsvExportStrategyFactory)
		    : this(xReportCommandProvider, webBrowserProxy, currentMediator, cmdQryEngine, authenticationContext, informationProviderFactory, null, null)
		{
            _subjectCsvExportStrategyFactory = subjectCsvExportStrategyFactory;
		}

	    protected LVReportForPeriodViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy, ICurrentEntityMediator currentMediator, ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext, IInformationProviderFactory informationProviderFactory, Func<Uid> getSubjectId, Action<LVReportForPeriodViewModel> initializeAction)
		    : base(webBrowserProxy, xReportCommandProvider)
	    {
		    _currentMediator = currentMediator;
		    _cmdQryEngine = cmdQryEngine;
		    _authenticationContext = authenticationContext;
		    _informationProviderFactory = informationProviderFactory;
		    var func = getSubjectId;
            if (getSubjectId == null) func = () => null;
            GetSubjectId = func;
		    _process = new DispatcherDelay(() => { base.StatusWatch.SetBusy(BuildXReport(), "process"); }, 1000d);
		    // The default period is the current calendar month.
		    QuerySettings = new LVCodeSummaryQuerySettings
		    {
			    From = LocalDate.Today.FirstDateInMonth(),
			    To = LocalDate.Today.LastDateInMonth()
		    };
		    LVReportSettings = new LVReportSettingsNpc
		    {
			    Details = false,
			    EmployeeFirst = false,
			    GroupDay = false,
			    GroupWeek = false
		    };
		    // Selection and filter toggles go through ApplyQuerySettings, which also updates the
		    // mediator subscription. The two observers below only request a rebuild.
		    AddDependent(new NotifyPropertyChangedObserver(ApplyQuerySettings, QuerySettings, "SelectClient",
			    "SelectEmployee", "FilterLvs", "FilterLvAnd", "FilterThisLvs", "FilterPalliative", "FilterLabel",
			    "SelectedLabel"));
		    AddDependent(new NotifyPropertyChangedObserver(delegate { _process.Trigger(); }, QuerySettings, "From", "To",
			    "ClientID", "EmployeeID", "FilterOncological"));
		    AddDependent(new NotifyPropertyChangedObserver(delegate { _process.Trigger(); }, LVReportSettings));
		    // The initializer runs after the observers are attached, so any settings it changes
		    // also request rebuilds.
		    if (initializeAction != null)
		        initializeAction(this);
		    _process.Trigger();
	    }

		/// <summary>
		/// Loads the label names for the label filter and shows the oncological filter only when
		/// the tenant type is 2.
		/// </summary>
		protected override async Task OnInitializeAsync(CancellationToken cancellationToken)
		{
			var getLabelNameAndBadges = new GetLabelNameAndBadges
			{
				InludeHidden = false,
				LabelType = 4,
				Category = "Label"
			};
			TextTuple[] source = await _cmdQryEngine.QueryEx(getLabelNameAndBadges);
			QuerySettings.Labels = source.Select((TextTuple x) => x.Item1).ToArray();
			var prince = await _authenticationContext.GetPrincipal();
			long tenantType = await _informationProviderFactory.OfTenantType().GetAsync(prince.TenantId.ToUidEx());
			QuerySettings.IsFilterOncologicalVisible = tenantType == 2L;
		}

		// The page has no view of its own: the shell shows it in its browser, as other report pages.
		XReportUri Telbezo.Infrastructure.Navigation.IWebBrowserDisplay.XReportUri => XReportUri;

		public LVReportSettingsNpc LVReportSettings { get; }

		public LVCodeSummaryQuerySettings QuerySettings { get; }

		public void Process()
		{
			_process.Trigger();
		}

		protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
		{
			await base.OnDeactivateAsync(close, cancellationToken);
			if (close)
			{
				// Subscriptions are removed only on close, so the page keeps following the current
				// subject while it is merely deactivated.
				_currentMediator?.UnSubscribeAll(this);
			}
		}

		/// <summary>
		/// Following the employee takes precedence over following the client. When the key changes,
		/// all subscriptions are dropped, then a non-empty key is subscribed again and a rebuild is
		/// requested.
		/// </summary>
		private void ApplyQuerySettings()
		{
			string text = string.Empty;
			if (QuerySettings.SelectEmployee)
			{
				text = "current_employee";
			}
			else if (QuerySettings.SelectClient)
			{
				text = "current_client";
			}
			if (text != _subscriptionKey)
			{
				_currentMediator.UnSubscribeAll(this);
				_subscriptionKey = string.Empty;
			}
			if (!string.IsNullOrEmpty(text))
			{
				_subscriptionKey = text;
				_currentMediator.Subscribe<Uid>(SetCurrentSubject, this, text);
			}
			_process.Trigger();
		}

		protected virtual LvReportQuery GetQuery()
		{
			// The period runs from the start of From's day to the end of To's day.
			LvReportQuery lvReportQuery = new LvReportQuery(QuerySettings.From.Date, QuerySettings.To.DayEndDate(), GetSubjectId?.Invoke(), null);
			if (QuerySettings.FilterLvs)
			{
				// With FilterLvOr, the unselected Lvs are ignored. Otherwise only the selected Lvs
				// are queried.
				if (QuerySettings.FilterLvOr)
				{
					lvReportQuery.IgnoreLvs.AddRange(QuerySettings.FilterThisLvs.Where((SelectableEntity<string> x) => !x.IsSelected).Select((SelectableEntity<string> x) => x.Entity));
				}
				else
				{
					lvReportQuery.ThoseLvs.AddRange(QuerySettings.FilterThisLvs.Where((SelectableEntity<string> x) => x.IsSelected).Select((SelectableEntity<string> x) => x.Entity));
				}
			}
			// Palliative takes precedence over oncological, so at most one data-point filter is
			// sent.
			if (QuerySettings.FilterPalliative)
			{
				lvReportQuery.FilterDataPointCode = DataEntryCodes.PalliativCare;
				lvReportQuery.FilterDataPointValue = "1";
			}
			else if (QuerySettings.FilterOncological)
			{
				lvReportQuery.FilterDataPointCode = DataEntryCodes.OncologicalCare;
				lvReportQuery.FilterDataPointValue = "1";
			}
			if (QuerySettings.FilterLabel)
			{
				// A null selected label is sent as an empty string.
				lvReportQuery.FilterLabel = (QuerySettings.SelectedLabel ?? string.Empty);
			}
			return lvReportQuery;
		}

		private async Task BuildXReport()
		{
			using (StatusWatch.SetBusy("build"))
			{
				// Clearing the URI first removes the old report while the new one is being
				// prepared.
				SetXReport(null);
				
				var query = new LvPdfReportQuery
				{
					Query = GetQuery(),
					Settings = LVReportSettings.Settings,
					JustClientId = (QuerySettings.SelectClient ? QuerySettings.ClientID : null),
					JustEmployeeId = (QuerySettings.SelectEmployee ? QuerySettings.EmployeeID : null)
				};

				var prepare = new ReportPrepareQuery
				{
					LvPdfReportQuery = query
				};
                
				var queryResult = await _cmdQryEngine.QueryOneEx<ReportQueryResult>(prepare);

				var principal = await _authenticationContext.GetPrincipal();

				// The PDF is fetched from the principal's endpoint using the ID returned by the
				// prepare query.
				string uri = $"{principal.Endpoint}/api2/pdfreports/{queryResult.PdfId}";

				SetXReport(new XReportUri(new Uri(uri)));


			}
		}

		private void SetCurrentSubject(object id)
		{
			Uid id2 = (Uid)id;
			// Any key other than "current_client" updates EmployeeID. Both IDs are watched by an
			// observer, so setting either one requests a rebuild.
			if (_subscriptionKey == "current_client")
			{
				QuerySettings.ClientID = id2;
			}
			else
			{
				QuerySettings.EmployeeID = id2;
			}
		}
	}
}
