/*
 * Passes load, zoom and print requests to a browser control that registers itself later through
 * delegates, and routes script calls to handlers by command name. Load requests that arrive before
 * registration, or while WebView2 cookie setup is running, are cached and replayed afterwards. For
 * a WebView2, SetBrowser starts SetCookieThenLoad, which sets an "idsrv" cookie on the dispatcher
 * captured at construction, then clears the pending flag and replays the cached load. Calls from
 * the intercom's Called event reach Call, which runs the handler registered for the data's
 * Command. Dispose detaches from the intercom.
 */
using Microsoft.Web.WebView2.Core;
using Telbezo.Common;
using Telbezo.Infrastructure.XReport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Telbezo.Infrastructure.Controls
{
    public class DelegateWebBrowserProxy : IDisposable, IWebBrowserProxy
    {
        private const int MinZoomLevel = 50;
        private const int MaxZoomLevel = 100;
        private readonly IWebBrowserIntercom _webBrowserIntercom;
        private readonly CookieStrategy _cookieStrategy;
        private XReportUri _uriCache;
        private Action _onDoneCache;
        private bool _cookiePending;
        private Timer _timer;
        private WebBrowserRegistration _browserRegistration;
        /// <summary>
        /// Holds one handler per command name, so Call finds at most one handler for each command.
        /// </summary>
        private readonly Dictionary<string, WebBrowserJSExtensionHandlerDelegate> _handler =
            new Dictionary<string, WebBrowserJSExtensionHandlerDelegate>();
        private readonly System.Windows.Threading.Dispatcher _dispatcher;

        public DelegateWebBrowserProxy(IWebBrowserIntercom webBrowserIntercom, CookieStrategy cookieStrategy)
        {
            _webBrowserIntercom = webBrowserIntercom;
            _webBrowserIntercom.Called += _webBrowserIntercom_Called;

            _cookieStrategy = cookieStrategy;
            // CurrentDispatcher belongs to the constructing thread, so the proxy must be created
            // on the thread that owns the browser, because the cookie work is marshalled here.
            _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Returns an empty string when no browser has registered or when the registered delegate
        /// returns null.
        /// </summary>
        public string GetUrl() =>
            _browserRegistration?.GetUrl.Invoke() ?? string.Empty;

        public bool HasBrowserRegistration =>
            _browserRegistration != null;

        public void RegisterJSExtensionHandler(
            string functionName, WebBrowserJSExtensionHandlerDelegate handle)
        {
            // The first registration for a name wins; to replace a handler, unregister the name
            // first.
            if (_handler.ContainsKey(functionName))
            {
                this.Log().Warn(functionName + " is already registered!");
                return;
            }

            _handler.Add(functionName, handle);
        }

        public void UnRegisterJSExtensionHandler(string functionName)
        {
            // Removing a name that was never registered does nothing.
            _handler.Remove(functionName);
        }

        /// <summary>
        /// Until a browser registers and its sign-in cookie is set, only the latest uri and callback
        /// are kept. SetBrowser replays them once.
        /// </summary>
        public void Load(XReportUri uri, Action? onDone = null)
        {
            if (_browserRegistration == null || _cookiePending)
            {
                _uriCache = uri;
                _onDoneCache = onDone;
                return;
            }

            // Zoom is applied before the load starts, so the page renders at that level from the
            // start.
            _browserRegistration.SetZoomDelegate?.Invoke(GetZoom(uri));
            _browserRegistration.LoadDelegate?.Invoke(uri?.GetUri()?.ToString(), onDone);
        }

        public void Print()
        {
            _browserRegistration?.PrintDelegate?.Invoke();
        }

        public void SetBrowser(WebBrowserRegistration registration)
        {
            // Only the first registration is kept; later calls are ignored even if they pass a
            // different browser.
            if (_browserRegistration != null)
            {
                return;
            }

            _browserRegistration = registration;

            if (registration.Browser is Microsoft.Web.WebView2.Wpf.WebView2 wv2)
            {
                // Loads stay cached until the cookie work has finished; the latest is replayed then.
                _cookiePending = true;
                // The task is discarded, so SetBrowser returns at once and any exception from the
                // cookie work stays on that task.
                _ = SetCookieThenLoad(wv2);
                return;
            }

            // A browser that is not a WebView2 needs no cookie, so a cached load is replayed at
            // once and the cache is cleared.
            if (_uriCache == null || _browserRegistration == null)
            {
                return;
            }

            _browserRegistration.SetZoomDelegate?.Invoke(GetZoom(_uriCache));
            _browserRegistration.LoadDelegate(_uriCache.GetUri().ToString(), _onDoneCache);
            _uriCache = null;
            _onDoneCache = null;
        }

        private async Task SetCookieThenLoad(Microsoft.Web.WebView2.Wpf.WebView2 wv2)
        {
            try
            {
                await SetCookie(wv2);
            }
            finally
            {
                // Clearing the flag in finally means the cached load still replays when setting
                // the cookie fails.
                _cookiePending = false;
                var uri = _uriCache;
                var onDone = _onDoneCache;
                _uriCache = null;
                _onDoneCache = null;
                if (uri != null)
                {
                    // With the flag cleared and a registration present, Load now goes straight to
                    // the browser instead of back into the cache.
                    Load(uri, onDone);
                }
            }
        }

        private async Task SetCookie(Microsoft.Web.WebView2.Wpf.WebView2 wv2)
        {
            var url = _cookieStrategy.Url;

            // When no URL is configured, no cookie is set and the load proceeds straight away.
            if (!string.IsNullOrEmpty(url))
            {
                // InvokeAsync returns an operation that yields the lambda's Task; the first await
                // gets that Task, and the second waits until the cookie work has finished.
                await await _dispatcher.InvokeAsync(new Func<Task>(async () =>
                  {
                      await wv2.EnsureCore();

                      var cookies = await wv2.CoreWebView2.CookieManager.GetCookiesAsync(url);

                      // An existing "idsrv" cookie for the URL is left untouched; only when it is
                      // absent is the cookie store reset.
                      if (!cookies.Where(x => x.Name == "idsrv").Any())
                      {
                          // This clears every cookie in the browser profile, not only those for
                          // the URL, before the new cookie is added.
                          wv2.CoreWebView2.CookieManager.DeleteAllCookies();

                          // The domain is only the host part of the URL, without scheme, port or
                          // path, and the cookie is limited to the "/idsrv2" path.
                          var cookie = wv2.CoreWebView2.CookieManager.CreateCookie("idsrv", _cookieStrategy.Cookie, new Uri(url).Host, "/idsrv2");
                          wv2.CoreWebView2.CookieManager.AddOrUpdateCookie(cookie);
                      }
                  }));
            }
        }

        private int GetZoom(XReportUri uri)
        {
            return MaxZoomLevel;
        }

        public void Dispose()
        {
            // Detaching first stops intercom calls from reaching handlers after disposal.
            _webBrowserIntercom.Called -= _webBrowserIntercom_Called;

            if (_timer == null)
            {
                return;
            }

            _timer.Dispose();
            _timer = null;
        }

        public void Call(WebBrowserIntercomData data)
        {
            // Commands with no registered handler are ignored, and a matching handler runs on
            // whatever thread raised Called.
            if (_handler.ContainsKey(data.Command))
            {
                _handler[data.Command](data);
            }
        }

        private void _webBrowserIntercom_Called(
            object sender, GenericEventArgs<WebBrowserIntercomData> e)
        {
            Call(e.Value);
        }
    }
}
