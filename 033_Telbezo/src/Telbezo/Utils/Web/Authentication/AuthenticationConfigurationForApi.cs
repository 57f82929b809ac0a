/*
 * Settings holder with two string properties, IdSrv and Audience, both set through public setters.
 */
namespace Telbezo.Utils.Web.Authentication;

public class AuthenticationConfigurationForApi
{
    public string IdSrv { get; set; }
    public string Audience { get; set; }
}
