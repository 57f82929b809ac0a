/*
 * Settings holder for Swagger with a title, IdSrv, client id and secret, a Scopes dictionary and a
 * VirtualPath.
 */
namespace Telbezo.Utils.Web.Swagger;

public class SwaggerConfiguration
{
    public string Title { get; set; }
    public string IdSrv { get; set; }
    public string ClientId { get; set; }
    public string ClientSecret { get; set; }
    public Dictionary<string, string> Scopes { get; set; }

    public string VirtualPath { get; set; }
}
