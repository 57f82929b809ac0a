/*
 * Bit flags for tenant kinds of standard tasks; All sets the four bits, value 15.
 */
using Telbezo.Data.Forms;

namespace Telbezo.Data.Standards
{
    [Flags]
    public enum StandardTaskTenantTypes
    {
        Unspecified = 0,
        Hkp = 1,
        Mkkp = 2,
        Valmetra = 4,
        Ph = 8,
        All = Hkp | Mkkp | Valmetra | Ph
    }
}
