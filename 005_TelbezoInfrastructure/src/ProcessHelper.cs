/*
 * Opens a URL with the system's default handler. If the plain start fails, it retries through
 * shell execute on Windows, xdg-open on Linux or open on macOS, and rethrows on any other
 * platform.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Telbezo.Infrastructure;

public class ProcessHelper
{
	public static void OpenBrowser(string url)
	{
		try
		{
			Process.Start(url);
		}
		catch
		{
			// hack because of this: https://github.com/dotnet/corefx/issues/10361
			if( RuntimeInformation.IsOSPlatform(OSPlatform.Windows) )
			{
				Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
			}
			else if( RuntimeInformation.IsOSPlatform(OSPlatform.Linux) )
			{
				Process.Start("xdg-open", url);
			}
			else if( RuntimeInformation.IsOSPlatform(OSPlatform.OSX) )
			{
				Process.Start("open", url);
			}
			else
			{
				throw;
			}
		}
	}
}
