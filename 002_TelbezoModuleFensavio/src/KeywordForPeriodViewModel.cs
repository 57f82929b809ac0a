/*
 * Specialises the period report view model so that its report query filters by a free-text
 * keyword, with detail rows and counts switched on and its own header. Every real change to the
 * keyword asks the inherited rebuild mechanism for a new report.
 */
using System;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.LvReports;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XReport;
using Telbezo.Utils;

namespace Telbezo.Module.Fensavio
{
	public class KeywordForPeriodViewModel : LVReportForPeriodViewModel
	{
		private string _keyword;

		public string Keyword
		{
			get
			{
				return _keyword;
			}
			set
			{
				// A null value is stored as an empty string. The rebuild is only requested when
				// SetProperty reports an actual change, so setting the same keyword again does
				// nothing.
				if (SetProperty(ref _keyword, value ?? string.Empty, () => Keyword))
				{
					_process.Trigger();
				}
			}
		}

		public KeywordForPeriodViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy, ICurrentEntityMediator currentMediator, ICmdQryEngine cmdQryEngine, Telbezo.Common.Session.IAuthenticationContext authenticationContext, IInformationProviderFactory informationProviderFactory, Func<SubjectCsvExportStrategy> subjectCsvExportStrategyFactory)
			: base(xReportCommandProvider, webBrowserProxy, currentMediator, cmdQryEngine, authenticationContext, informationProviderFactory, subjectCsvExportStrategyFactory)
		{
			// Changing Details and ShowCounts here notifies the base class observer on
			// LVReportSettings, which requests a rebuild as well.
			base.LVReportSettings.Details = true;
			base.LVReportSettings.ShowCounts = true;
			base.Header = "Auswertung";
		}

		/// <summary>
		/// This replaces the base query completely, so the subject, Lv, palliative, oncological and
		/// label filters from QuerySettings are not applied here. To is widened to the end of its
		/// day.
		/// </summary>
		protected override LvReportQuery GetQuery()
		{
			return new LvReportQuery
			{
				From = base.QuerySettings.From.Date,
				To = base.QuerySettings.To.DayEndDate(),
				Keyword = (_keyword ?? string.Empty)
			};
		}
	}
}
