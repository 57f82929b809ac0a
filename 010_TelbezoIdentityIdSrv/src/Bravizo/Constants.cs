/*
 * Key names for the tenant and user id kept in session and cookie during login.
 */
namespace Telbezo.Identity.IdSrv.Bravizo
{
    public class Constants
    {
        public const string SessionTenant = "Tenant";
        public const string CookieTenant = "Tenant";
        public const string SessionUserId = "UserId";
    }
}
