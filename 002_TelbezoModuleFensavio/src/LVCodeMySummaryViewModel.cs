/*
 * A code report over a chosen period with one-click period shortcuts, whose base view model is
 * given a provider of the signed-in user's subject id. The base also receives Initialize as a
 * callback, which sets the report flags, builds the shortcut list and starts on today's range.
 * Each Set method writes QuerySettings.From before To, and the To written last decides where the
 * range ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Fensavio
{
    public class LVCodeMySummaryViewModel : LVReportForPeriodViewModel
    {
        private IEnumerable _filters;

        public LVCodeMySummaryViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy, 
            ICurrentEntityMediator currentMediator, IAuthenticationContext authenticationContext, 
            IInformationProviderFactory informationProviderFactory, ICmdQryEngine cmdQryEngine)
            : base(xReportCommandProvider, webBrowserProxy, currentMediator, cmdQryEngine, authenticationContext, informationProviderFactory, 
                    () => authenticationContext?.GetPrincipal().Result?.Identity?.SubjectId.ToUidEx(),
                    vm => Initialize((LVCodeMySummaryViewModel)vm))
        {
            // Counts one tick per construction under this class name.
            ApplicationStatistics.Instance.AddTick(nameof(LVCodeMySummaryViewModel));
        }

        /// <summary>
        /// Pairs of display text and the name of one of the Set methods below; the private setter
        /// raises change notification.
        /// </summary>
        public IEnumerable Filters 
        {
            get { return _filters; }
            private set { this.SetProperty(ref _filters, value, nameof(Filters)); }
        }

        /// <summary>
        /// The range runs from the start of today to that day's DayEndDate.
        /// </summary>
        public void SetToday()
        {
            QuerySettings.From = LocalDate.Today;
            QuerySettings.To = QuerySettings.From.DayEndDate();
        }

        public void SetYesterday()
        {
            QuerySettings.From = LocalDate.Today.AddDays(-1);
            QuerySettings.To = QuerySettings.From.DayEndDate();
        }

        /// <summary>
        /// From is the first date of the current week; To is the week's last date capped at today,
        /// so on the third day of a week the range ends on that third day, not the week's last day.
        /// </summary>
        public void SetCurrentWeek()
        {
            QuerySettings.From = LocalDate.Today.FirstDateOfWeek();
            var date = QuerySettings.From.LastDateOfWeek();
            if (date > LocalDate.Today)
            {
                date = LocalDate.Today;
            }
            QuerySettings.To = date;
        }

        /// <summary>
        /// Steps back seven days from this week's first date, so the range covers the whole
        /// previous week with no capping.
        /// </summary>
        public void SetLastWeek()
        {
            QuerySettings.From = LocalDate.Today.FirstDateOfWeek().AddDays(-7);
            QuerySettings.To = QuerySettings.From.LastDateOfWeek();
        }

        /// <summary>
        /// Same capping as the current week: partway through a month the range ends today, not on
        /// the month's last date.
        /// </summary>
        public void SetCurrentMonth()
        {
            QuerySettings.From = LocalDate.Today.FirstDateInMonth();
            var date = QuerySettings.From.LastDateInMonth();
            if (date > LocalDate.Today)
            {
                date = LocalDate.Today;
            }
            QuerySettings.To = date;
        }

        /// <summary>
        /// AddMonths(-1) before FirstDateInMonth gives the first date of the previous month; To is
        /// that month's last date.
        /// </summary>
        public void SetLastMonth()
        {
            QuerySettings.From = LocalDate.Today.AddMonths(-1).FirstDateInMonth();
            QuerySettings.To = QuerySettings.From.LastDateInMonth();
        }

        /// <summary>
        /// Sets the report to list employees first with detailed, named, day-grouped lines, turns
        /// employee selection off, and applies today's range last so the initial range is today.
        /// </summary>
        private static void Initialize(LVCodeMySummaryViewModel vm)
        {
            vm.LVReportSettings.EmployeeFirst = true;
            vm.LVReportSettings.Details = true;
            vm.LVReportSettings.DetailsWithNames = true;
            vm.LVReportSettings.GroupDay = true;
            vm.Filters = new[]
            {
                Tuple.Create("heute", "SetToday"),
                Tuple.Create("diese Woche", "SetCurrentWeek"), 
                Tuple.Create("dieser Monat", "SetCurrentMonth"),
                Tuple.Create("gestern", "SetYesterday"),
                Tuple.Create("letzte Woche", "SetLastWeek"),
                Tuple.Create("letzter Monat", "SetLastMonth"),
            };
            vm.QuerySettings.SelectEmployee = false;
            vm.SetToday();
        }
    }
}
