/*
 * Carries messages posted from a web page: Call raises Called with the WebBrowserIntercomData, so
 * subscribers receive the page's command, its parameter and its data map.
 */
using System;
using System.Collections.Generic;
using Telbezo.Common;

namespace Telbezo.Infrastructure.Controls;

public record WebBrowserIntercomData(
    string Id,
    string ReportId,
    string ScopeId,
    string Command,
    string CommandParameter,
    Dictionary<string, string> Data);

public class WebBrowserIntercom : IWebBrowserIntercom
{
    public event EventHandler<GenericEventArgs<WebBrowserIntercomData>> Called;

    public void Call(WebBrowserIntercomData data)
    {
        Called?.Invoke(this, new GenericEventArgs<WebBrowserIntercomData>(data));
    }
}
