/*
 * Queries the update address from the data engine and stores it in the local login settings. An
 * empty result is ignored. A URL that does not match the expected pattern is logged and dropped.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Identity;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Login
{
    public class UpdateAddressConfigurator
    {
        private readonly ICmdQryEngine _engine;

        public UpdateAddressConfigurator(ICmdQryEngine engine)
        {
            _engine = engine;
        }

        public async Task Apply()
        {
            var q = new GetSquirrelUpdateAddressQuery();
            var url = await _engine.QueryOneEx(q);

            if(!string.IsNullOrEmpty(url))
            {
                this.Log().Debug("SquirrelUrl: " + url);
                if(!Regex.IsMatch(url, @"updates\.example"))
                {
                    this.Log().Debug("Invalid SquirrelUrl: " + url);
                    return;
                }


                var provider = new LocalSettingsProvider<LoginSettings>(LoginSettings.Id);
                // The setting is written only when the value differs from the stored one, so an
                // unchanged address causes no write.
                if (provider.GetSettings().AppUpdateAddress != url)
                {
                    provider.SetSettings(s => s.AppUpdateAddress, url);
                }
            }
        }
    }
}
