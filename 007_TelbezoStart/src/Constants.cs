/*
 * Holds shared string keys as constants, so callers use names instead of repeating the literals.
 */
using System.Security.Claims;

namespace Telbezo.Start;

#pragma warning disable S1118 // Add a 'protected' constructor or the 'static' keyword to the class declaration.


public static class Constants
#pragma warning restore S1118 // Add a 'protected' constructor or the 'static' keyword to the class declaration.
{
    /// <summary>
    /// Const values are compiled into each caller, so changing one requires rebuilding the code
    /// that references it.
    /// </summary>
    public const string LoginTenant = "ltenant";
    public const string AllowedTenant = "tenant";
    public const string CookieNameSubDomain = "tdsd";
}
