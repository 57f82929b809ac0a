/*
 * Maps a tenant type to a report type. Hkp, Valmetra and Mkkp each have a counterpart, and any
 * other value yields Unspecified instead of throwing.
 */
using Telbezo.Data.Fensavio;
using Telbezo.Data.Org;

namespace Telbezo.Data
{
    public static class VodamepExtensions
    {
        public static VodamepReportType ToVodamepReportType(this TenantType type)
        {
            return type switch
            {
                TenantType.Hkp => VodamepReportType.Hkpv,
                TenantType.Valmetra => VodamepReportType.Valmetra,
                TenantType.Mkkp => VodamepReportType.Mkkp,
                _ => VodamepReportType.Unspecified
            };
        }
    }
}
