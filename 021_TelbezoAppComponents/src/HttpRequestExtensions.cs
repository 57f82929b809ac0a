/*
 * Parses a request's User-Agent header with UAParser into a ClientInfo with OS family and major
 * version, device, host and browser family. It returns null when the request is null or the header
 * is empty.
 */
using Microsoft.AspNetCore.Http;
using UAParser;

namespace Telbezo.AppComponents
{
    public static class HttpRequestExtensions
    {
        public static Services.ClientInfo GetClientInfo(this HttpRequest request)
        {
            Services.ClientInfo clientInfo = null;
            var userAgent = request?.Headers["User-Agent"];

            if (!string.IsNullOrEmpty(userAgent))
            {
                var parser = Parser.GetDefault();
                var client = parser.Parse(userAgent);

                // Device stays empty unless brand and model are both known and the model is not
                // Other.
                var device = string.IsNullOrEmpty(client.Device.Brand) || string.IsNullOrEmpty(client.Device.Model) || client.Device.Model == "Other"
                    ? string.Empty : client.Device.ToString();
                clientInfo = new Services.ClientInfo
                {
                    OS = client.OS.Family,
                    OS_Major = client.OS.Major,
                    Device = device,
                    Host = request?.Host.Value ?? string.Empty,
                    UserAgentFamily = client.UA?.Family ?? string.Empty
                };                
            }
            return clientInfo;

        }
    }
}
