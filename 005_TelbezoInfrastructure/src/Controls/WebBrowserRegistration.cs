/*
 * Bundles browser callbacks for loading, printing, URL, zoom and width with the host element.
 */
using System;

namespace Telbezo.Infrastructure.Controls;

public record WebBrowserRegistration(
    LoadUrlDelegate LoadDelegate,
    Action PrintDelegate,
    Func<string> GetUrl,
    Action<int> SetZoomDelegate,
    Func<double> GetWidthDelegate,
    object Browser);
