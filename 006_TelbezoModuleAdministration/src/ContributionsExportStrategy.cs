/*
 * Builds a contribution export for one tenant by sending an `ExportContributionQuery` over whole
 * months and returning the string that the query engine produces.
 */
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Kpv;
using Telbezo.Data.Kpv;
using Telbezo.Data.Setting;
using Telbezo.Module.Data.Settings;

namespace Telbezo.Module.Administration
{
    public class ContributionsExportStrategy
    {
        private readonly ISettingService _settingService;
        private readonly ICmdQryEngine _cmdQryEngine;

        public ContributionsExportStrategy(ISettingService settingService, ICmdQryEngine cmdQryEngine)
        {
            _settingService = settingService;
            _cmdQryEngine = cmdQryEngine;
        }

        public async Task<string> Export(string tenant, int year, int month, int includeAdditionalMonths, System.DateTime date)
        {
            var contributionsSetting = await _settingService.GetSetting(SettingDefinitionProvider.ContributionsSettingsDef);

            var periodStart = new LocalDate(year, month, 1);

            // The span runs from the first day of the given month to the last day of the month
            // reached after adding `includeAdditionalMonths`. For example, month 3 with 2
            // additional months ends on the last day of month 5, and 0 covers only the given
            // month.
            string result =
                await _cmdQryEngine.QueryOneEx(new ExportContributionQuery
                    {
                        From = periodStart,
                        To = periodStart.AddMonths(includeAdditionalMonths).LastDateInMonth(),
                        Date = new LocalDate(date),
                        Tenant = tenant
                    });

            return result;
        }
    }
}
