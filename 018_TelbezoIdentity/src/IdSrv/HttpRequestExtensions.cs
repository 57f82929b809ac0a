/*
 * Parses a request's User-Agent header with UAParser's default parser into a ClientInfo holding OS
 * family, OS major version and device.
 */
using Microsoft.AspNetCore.Http;
using UAParser;
using ClientInfo = Telbezo.Identity.SecondFactor.ClientInfo;

namespace Telbezo.Identity.IdSrv
{
	public static class HttpRequestExtensions
	{
		public static ClientInfo GetClientInfo(this HttpRequest? request)
		{
			// Remains null when the request is null or lacks a User-Agent, so callers get null.
			ClientInfo clientInfo = null;
			var userAgent = request?.Headers["User-Agent"];
			if (!string.IsNullOrEmpty(userAgent))
			{
				var defaultParser = Parser.GetDefault();
				var info = defaultParser.Parse(userAgent);

				// Device stays empty unless both brand and model were recognized.
				var device = string.IsNullOrEmpty(info.Device.Brand) || string.IsNullOrEmpty(info.Device.Model) || info.Device.Model == "Ohter" ? string.Empty : info.Device.ToString();
				clientInfo = new ClientInfo { OS = info.OS.Family, OS_Major = info.OS.Major, Device = device };
			}

			return clientInfo;
		}


	}
}
