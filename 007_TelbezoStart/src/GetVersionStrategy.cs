/*
 * Fetches the worker's version string over HTTPS from the given host, logging any failure and
 * returning an empty string instead of throwing.
 */
using Serilog;

namespace Telbezo.Start;

public static class GetVersionStrategy
{
	public static async Task<string> GetVersion(IHttpClientFactory clientFactory, string host)
	{
		Log.Debug("/start/version: get version from worker");
		using var client = clientFactory.CreateClient();
		try
		{
			return await client.GetStringAsync($"https://{host}/worker/vpk/version");
		}
		catch (Exception e)
		{
			Log.Error(e, "/vpk/version");
		}
		return string.Empty;
	}
}
