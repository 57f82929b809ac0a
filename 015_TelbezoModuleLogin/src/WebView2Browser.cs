/*
 * Implements the OIDC client's browser interface on a WPF WebView2 control. InvokeAsync hooks
 * NavigationStarting, waits for the control's core, clears cookies and opens the start URL, then
 * waits on a semaphore. The navigation handler releases it once the control heads for the end URL
 * and stores a success result with that address. The handler is unhooked when InvokeAsync ends.
 */
using System.Windows.Input;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Web.WebView2.Wpf;
using Serilog;
using Telbezo.Infrastructure;
using Uri = System.Uri;
namespace Telbezo.Module.Login
{
    public class WebView2Browser : IBrowser, IDisposable
    {
        private WebView2 _webView;
        private readonly SemaphoreSlim _semaphoreSlim;
        private BrowserOptions? _options;
        private BrowserResult _browserResult;

        public WebView2Browser(WebView2 webView)
        {
            _webView = webView;
            // Starts at zero with room for one release, so the wait below lasts until the redirect
            // handler signals.
            _semaphoreSlim = new SemaphoreSlim(0, 1);
            _browserResult = new BrowserResult { ResultType = BrowserResultType.UserCancel };
        }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = new CancellationToken())
        {
            Log.Debug("WebView2Browser.InvokeAsync");

            if (_webView == null)
            {
                Log.Error($"WebView2Browser.InvokeAsync webView == null");
                return new BrowserResult() { ResultType = BrowserResultType.UnknownError };
            }

            _options = options;
            _webView.NavigationStarting += _webView_NavigationStarting;
            try
            {

            if (_webView.CoreWebView2 == null)
            {
                Log.Debug($"webView.CoreWebView2 == null");

                // Invoke returns the async lambda's task, and awaiting it waits until that setup
                // finishes on the UI thread.
                await _webView!.Dispatcher.Invoke(async () =>{await _webView!.EnsureCore();});
                
                Log.Debug($"webView.CoreWebView2 == null: done");

                // Polls at most 10 times with 20 ms delays, about 200 ms, returning UserCancel if
                // cancellation is requested between tries.
                for (int count = 0; _webView.CoreWebView2 == null && count < 10; count++)
                {
                    Log.Debug("webView.CoreWebView2 == null: {count}", count);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return new BrowserResult() { ResultType = BrowserResultType.UserCancel};
                    }
                    await Task.Delay(20, cancellationToken);
                }
            }

            for (int count = 0; _webView.CoreWebView2 == null && count < 10; count++)
            {
                Log.Debug("webView.CoreWebView2 == null (2): {count}", count);
                if (cancellationToken.IsCancellationRequested)
                {
                    return new BrowserResult() { ResultType = BrowserResultType.UserCancel};
                }
                await Task.Delay(20, cancellationToken);
            }

            _webView!.Dispatcher.Invoke(() =>
            {
                // Deleting all cookies before navigating starts the sign-in without cookies left
                // from an earlier visit.
                _webView.CoreWebView2.CookieManager.DeleteAllCookies();
                _webView.CoreWebView2.Navigate(_options.StartUrl);
            });
            Keyboard.Focus(_webView);
            // A cancelled token ends this wait with an OperationCanceledException instead of a
            // result.
            await _semaphoreSlim.WaitAsync(cancellationToken);
            }
            finally
            {
            _webView.NavigationStarting -= _webView_NavigationStarting;
            }

            return _browserResult;
        }

        private void _webView_NavigationStarting(object? sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs e)
        {
            if (IsBrowserNavigatingToRedirectUri(new Uri(e.Uri)))
            {
                // Cancelling keeps the control from loading the redirect address, whose full text,
                // query included, becomes the response.
                e.Cancel = true;
                _browserResult = new BrowserResult { ResultType = BrowserResultType.Success, Response = new Uri(e.Uri).AbsoluteUri };
                _semaphoreSlim.Release();
                if (sender is WebView2 wv2)
                {
                    wv2.Source = new Uri("about:blank");
                }
            }
        }

        public void Dispose()
        {
            _webView.NavigationStarting -= _webView_NavigationStarting;
            _semaphoreSlim.Dispose();
        }

        private bool IsBrowserNavigatingToRedirectUri(Uri uri)
        {
            return uri.AbsoluteUri.StartsWith(_options.EndUrl);
        }
    }
}
