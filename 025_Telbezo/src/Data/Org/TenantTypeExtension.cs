/*
 * Maps organisation tenant types onto the standard task tenant categories.
 */
using Telbezo.Data.Standards;

namespace Telbezo.Data.Org
{
    public static class TenantTypeExtension
    {

        public static StandardTaskTenantTypes ToStandardTaskTenantType(this TenantType tt)
        {
            // Any tenant type without its own case maps to All rather than throwing.
            return tt switch
            {
                TenantType.Hkp => StandardTaskTenantTypes.Hkp,
                TenantType.Mkkp => StandardTaskTenantTypes.Mkkp,
                TenantType.Valmetra => StandardTaskTenantTypes.Valmetra,
                TenantType.Ph => StandardTaskTenantTypes.Ph,
                _ => StandardTaskTenantTypes.All
            };
        }

    }
}
