/*
 * Holds the claim value used for the login authentication scheme.
 */
namespace Telbezo.AppComponents
{
    public static class Constants
    {
        public static string ClaimForLoginAuthenticationScheme = "cas";
    }
}
