/*
 * Runs the interactive OIDC login inside a WebView2 control. When the view is attached, the
 * control is taken from it and Login starts on the dispatcher. Login_internal fetches the identity
 * address, cancels any running attempt and runs OidcClient with a WebView2Browser. On success it
 * stores the authority's "idsrv" cookie in CookieStrategy and publishes a TokenResolved event with
 * the tokens and the user. Failures show a message that clears itself after five seconds, and most
 * failures start a new attempt. Once the attempt counter passes ten, the application is shut down.
 */
using Caliburn.Micro;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Common.Services;
using Telbezo.Common.Session;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using IEventAggregator = Telbezo.Common.Services.IEventAggregator;

namespace Telbezo.Module.Login;




public class LoginWithWebViewViewModel : Screen, IDisposable
{
    private readonly IIdentityInfoProvider _identityInfo;
    private readonly IEventAggregator _eventAggregator;
    private readonly CookieStrategy _cookieStrategy;
    private readonly ILoggerFactory _loggerFactory;
    private WebView2 _webView;
    private string _message;
    private CancellationTokenSource? _cancel;
    private readonly Dispatcher? _dispatcher;
    private int _retryCount;

    public LoginWithWebViewViewModel(
            IIdentityInfoProvider identityInfo,
            IEventAggregator eventAggregator,
            CookieStrategy cookieStrategy,
            ILoggerFactory loggerFactory
            )
    {
        _identityInfo = identityInfo;
        _eventAggregator = eventAggregator;
        _cookieStrategy = cookieStrategy;
        _loggerFactory = loggerFactory;
        _dispatcher = Dispatcher.CurrentDispatcher;
        
    }


    public string Message => _message;
       

    /// <summary>
    /// The notification goes through the dispatcher because SetMessage is also called from
    /// continuations off the UI thread. A non-empty message is cleared after five seconds only if
    /// it is still the current message by then.
    /// </summary>
    private void SetMessage(string msg)
    {
        _message = msg;
        _dispatcher.BeginInvoke(()=>{ NotifyOfPropertyChange(() => Message); });
        if (!string.IsNullOrEmpty(msg))
        {
            Task.Delay(5000).ContinueWith(x => { if (_message == msg) SetMessage(string.Empty); });
        }
    }


    public Task ResetAsync() => Login();


    private async Task Login()
    {
        // InvokeAsync runs Login_internal on the UI thread, where the WebView2 control has to be
        // used.
        await _dispatcher.InvokeAsync(Login_internal);
    }

    private async Task Login_internal()
    {
        if (_retryCount > 10)
        {
            this.Log().Error("Shutdown after to many failed logins!");
            Application.Current.Dispatcher.Invoke(() => { Application.Current.Shutdown(); });
        }
        // The counter grows on every attempt and is zeroed only when LoginAsync returns a result.
        // Thrown errors and cancellations keep adding to it.
        _retryCount++;

        var address = await _identityInfo.GetIdentityAddress();

        WebView2Browser? browser = null;

        try
        {
            browser = new WebView2Browser(_webView);


            // Cancelling the previous source stops an earlier LoginAsync still waiting in the
            // browser before a new one starts.
            if (_cancel != null)
                await _cancel.CancelAsync();
            _cancel = new CancellationTokenSource();

            var clientId = "YOUR_CLIENT_ID";


            var options = new OidcClientOptions
            {
                Authority = $"{address}",
                ClientId = clientId,
                Scope = "openid telbezo tdapi",
                RedirectUri = "oob://localhost/wpfclient",
                Browser = browser,
                LoadProfile = true,
                LoggerFactory = _loggerFactory
            };

            var client = new OidcClient(options);


            LoginResult loginResult;

            try
            {
                // Because of ConfigureAwait(false), the code after this await may run off the UI
                // thread. This is why the cookie work below is dispatched back.
                loginResult = await client.LoginAsync(null, _cancel.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                SetMessage("Abbruch");
                return;
            }
            catch (Exception ex)
            {
                SetMessage("Unerwarteter Fehler: " + ex.Message);
                // The retry delay grows with the counter: 200 ms after the first failure, 1 s
                // after the fifth.
                Task.Delay(200 * _retryCount).ContinueWith(x => Login());
                return;
            }

            _retryCount = 0;
            if (loginResult.IsError)
            {
                // A protocol error restarts the login at once, with the counter already zeroed.
                SetMessage(loginResult.Error == "UserCancel" ? "Die Anmeldung wurde abgebrochen." : loginResult.Error);
                Login();
                return;
            }


            await _dispatcher.BeginInvoke(async () =>
            {
                // CookieStrategy later passes this authority and cookie to the device-code login
                // clients. If no "idsrv" cookie exists, null is stored.
                var cookies = await  _webView.CoreWebView2.CookieManager.GetCookiesAsync(options.Authority);

                var kk = cookies.Where(x => x.Name == "idsrv").FirstOrDefault();
                _cookieStrategy?.Set(options.Authority, kk?.Value);

                var r_au = new TokenResolved
                {
                    Access = loginResult.AccessToken,
                    Identity = loginResult.IdentityToken,
                    Principal = loginResult.User
                };
                await _eventAggregator.PublishAsync(r_au);
            });

        }
        finally
        {
            // The browser wrapper is disposed after every attempt, whether it succeeded, failed or
            // was cancelled.
            browser?.Dispose();
        }
    }

    protected override void OnViewAttached(object view, object context)
    {
        // Only a LoginWithWebViewView supplies the WebView2 control; any other view starts no
        // login.
        if (view is LoginWithWebViewView v)
        {
            this._webView = v.webView;
            Login();
        }
        base.OnViewAttached(view, context);
    }

    public void Dispose()
    {
        // Cancels any login attempt still waiting on the current token.
        _cancel?.Cancel();
    }
}
