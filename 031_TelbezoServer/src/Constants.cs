/*
 * Holds an authentication scheme name and a claim type name.
 */
namespace Telbezo.Server;

public static class Constants
{
    public static string AuthenticationScheme_Ldf = "OpenIdConnect.ldf";
    public static string ClaimForLoginAuthenticationScheme = "cas";
}
