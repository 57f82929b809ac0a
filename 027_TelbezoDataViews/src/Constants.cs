/*
 * Defines one shared, assignable static string for the login-scheme claim.
 */
namespace Telbezo.Data.Views;

public static class Constants
{
	public static string ClaimForLoginAuthenticationScheme = "cas";
}
