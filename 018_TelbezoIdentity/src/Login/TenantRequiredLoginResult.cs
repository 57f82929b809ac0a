/*
 * Failed-login subtype that passes an empty string to its base constructor.
 */
namespace Telbezo.Identity.Login
{
    public class TenantRequiredLoginResult : FailedLoginResult
    {
        public TenantRequiredLoginResult() : base("")
        {
        }
    }
}
