/*
 * Builds a ClientInfo from the request's User-Agent header with UAParser's default parser. It
 * returns null when the request is null or the header is missing or empty.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Telbezo.Server.Services;
using UAParser;
using ClientInfo = Telbezo.Server.Services.ClientInfo;

namespace Telbezo.Server;

public static class HttpRequestExtensions
{
    public static ClientInfo GetClientInfo(this HttpRequest request)
    {
        ClientInfo? ci = null;

        StringValues? userAgentHeaderValues = request?.Headers["User-Agent"];

        if (!string.IsNullOrEmpty(userAgentHeaderValues))
        {
            var uaParser = Parser.GetDefault();

            var clientInfo = uaParser.Parse(userAgentHeaderValues);
            // The device text is left empty unless both brand and model are known and the model is
            // not "Other".
            var device = string.IsNullOrEmpty(clientInfo.Device.Brand)
                        || string.IsNullOrEmpty(clientInfo.Device.Model)
                        || clientInfo.Device.Model == "Other"
                        ? string.Empty
                        : clientInfo.Device.ToString();
            ci = new ClientInfo
            {
                OS = clientInfo.OS.Family,
                OS_Major = clientInfo.OS.Major,
                Device = device,
                Host = request?.Host.Value ?? string.Empty,
                UserAgentFamily = clientInfo.UA?.Family ?? string.Empty
            };
        }
        return ci;
    }
}
