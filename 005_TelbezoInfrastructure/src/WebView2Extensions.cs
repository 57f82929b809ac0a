/*
 * Makes sure a WPF WebView2 control has its core initialized, and shares one WebView2 environment
 * across the process. The environment is created once under an async lock, with a user data folder
 * numbered by how many other processes have this process name. For example, with one other
 * instance running the folder becomes Name.WebView2.2. Initialization errors are logged, not
 * rethrown.
 */
using System.Threading.Tasks;

using Microsoft.Web.WebView2.Core;

using Serilog;

using Telbezo.Common;
using Telbezo.Utils;
using System.Diagnostics;
using System.Linq;

namespace Telbezo.Infrastructure
{
    public static class WebView2Extensions
    {
        public static async Task EnsureCore(this Microsoft.Web.WebView2.Wpf.WebView2 webView)
        {
            if (webView.CoreWebView2 == null)
            {
                var currentProcess = Process.GetCurrentProcess();
                var processCount = Process.GetProcesses().Where(p => p.ProcessName == currentProcess.ProcessName && p.Id != currentProcess.Id).Count();

                // Double-checked: the outer test skips the lock once the environment exists, and
                // the inner one stops a second creation by a caller that waited on the lock.
                if (environment == null)
                {
                    using (await _lock.LockAsync())
                    {
                        if (environment == null)
                        {
                            environment = await CoreWebView2Environment.CreateAsync(
                              userDataFolder: $"{currentProcess.ProcessName}.WebView2.{processCount + 1}");
                        }
                    }
                }
                try
                {
                    await webView.EnsureCoreWebView2Async(environment);
                    int tryCount = 0;
                    // Waits at most about 100 ms (ten 10 ms delays) for CoreWebView2 to appear,
                    // and returns even if it is still null.
                    while (webView.CoreWebView2 == null && tryCount < 10)
                    {
                        await Task.Delay(10);
                        tryCount++;
                    }
                }
                catch (System.ArgumentException ex)
                {
                    Log.Warning("EnsureCore: {msg}", ex.Message);
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex, nameof(EnsureCore));
                }
            }
        }

        static Microsoft.Web.WebView2.Core.CoreWebView2Environment environment = null;

        static AsyncLock _lock = new AsyncLock();
    }
}
