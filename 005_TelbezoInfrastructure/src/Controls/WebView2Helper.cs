/*
 * Reports whether a WebView2 runtime is available: a nonempty version string means yes, and any
 * exception means no.
 */
using Microsoft.Web.WebView2.Core;

namespace Telbezo.Infrastructure.Controls;

public static class WebView2Helper
{
    public static bool HasWebView2()
    {
        try
        {
            var version = CoreWebView2Environment.GetAvailableBrowserVersionString();
            return !string.IsNullOrEmpty(version);
        }
        catch { }

        return false;
    }
}
