/*
 * Holds the IdSrv and Audience strings, both nullable, for authentication settings.
 */
namespace Telbezo.Utils.Web.Authentication;

public class AuthenticationConfiguration
{
    public string? IdSrv { get; set; }
    public string? Audience { get; set; }
}
