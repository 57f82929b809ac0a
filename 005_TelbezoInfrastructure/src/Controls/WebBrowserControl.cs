/*
 * Hosts a web page in WPF through one of two engines, chosen once per process: WebView2 when its
 * runtime is found, otherwise the legacy WebBrowser. The template must supply a child named
 * "browser" of the matching type, and OnApplyTemplate picks it up. Once both that child and a
 * WebBrowserProxy exist, RegisterWebProxy hands the proxy a WebBrowserRegistration of delegates
 * for loading, printing, reading the URL, zooming and width. An async lock lets only one load run
 * at a time; each load sets IsLoading, which in turn refreshes whether printing is enabled. With
 * WebView2, an embedded script runs in each new document, and messages from the page are passed to
 * the proxy as WebBrowserIntercomData.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using Serilog;
using Telbezo.Common;
using Telbezo.Utils;
using Telbezo.Common.UI;

namespace Telbezo.Infrastructure.Controls;

public class WebBrowserControl : Control
{
    #region static initialization

    public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register(
        "IsLoading", typeof(bool), typeof(WebBrowserControl),
        new PropertyMetadata(true, OnIsLoadingChanged));

    private static readonly DependencyPropertyKey CommandsPropertyKey = DependencyProperty.RegisterReadOnly(
        "Commands", typeof(CommandDescriptors), typeof(WebBrowserControl),
        new PropertyMetadata(null));

    public static readonly DependencyProperty CommandsProperty = CommandsPropertyKey.DependencyProperty;
    public static RoutedCommand PrintCommand { get; private set; }

    public static readonly DependencyProperty WebBrowserProxyProperty = DependencyProperty.Register(
        "WebBrowserProxy", typeof(IWebBrowserProxy), typeof(WebBrowserControl),
        new PropertyMetadata(null, OnWebBrowserProxyChanged));

    private static readonly DependencyPropertyKey HasWebView2PropertyKey = DependencyProperty.RegisterReadOnly(
        "HasWebView2", typeof(bool), typeof(WebBrowserControl),
        new PropertyMetadata(_hasWebView2));

    public static readonly DependencyProperty HasWebView2Property = HasWebView2PropertyKey.DependencyProperty;
    /// <summary>
    /// Computed once in the static constructor; each instance copies it into HasWebView2.
    /// </summary>
    private static readonly bool _hasWebView2;

    static WebBrowserControl()
    {
        // Browser emulation is written only when it is not already set, before any control of this
        // type exists.
        if (!InternetExplorerBrowserEmulation.IsBrowserEmulationSet())
        {
            InternetExplorerBrowserEmulation.SetBrowserEmulationVersion();
        }

        InitializeCommands();

        DefaultStyleKeyProperty.OverrideMetadata(
            typeof(WebBrowserControl),
            new FrameworkPropertyMetadata(typeof(WebBrowserControl)));

        // The HasWebView2 metadata default is built from this field before this line runs, so that
        // default is false; the instance constructor copies the real value.
        _hasWebView2 = WebView2Helper.HasWebView2();
    }

    #endregion

    private Microsoft.Web.WebView2.Wpf.WebView2 _webView2;
    private System.Windows.Controls.WebBrowser _webBrowser;
    private readonly AsyncLock _lock = new AsyncLock();
    /// <summary>
    /// Backs the Commands descriptor; its CanExecute is CanPrint, which is re-evaluated whenever
    /// IsLoading changes.
    /// </summary>
    private readonly ActionCommandSync _printCommand;
    private readonly Dispatcher _dispatcher;
    private string _tdClickScript;

    public WebBrowserControl()
    {
        _printCommand = ActionCommand.CreateSync("print", Print, CanPrint);

        Commands = new CommandDescriptors(
            new ActionCommandWrapper(_printCommand));

        // Dispatcher of the creating thread, used by load continuations to set IsLoading back on
        // that thread.
        _dispatcher = Dispatcher.CurrentDispatcher;
        HasWebView2 = _hasWebView2;
    }

    public bool IsLoading
    {
        get { return (bool)GetValue(IsLoadingProperty); }
        set { SetValue(IsLoadingProperty, value); }
    }

    public CommandDescriptors Commands
    {
        get { return (CommandDescriptors)GetValue(CommandsProperty); }
        private set { SetValue(CommandsPropertyKey, value); }
    }

    public IWebBrowserProxy WebBrowserProxy
    {
        get { return (IWebBrowserProxy)GetValue(WebBrowserProxyProperty); }
        set { SetValue(WebBrowserProxyProperty, value); }
    }

    public bool HasWebView2
    {
        get { return (bool)GetValue(HasWebView2Property); }
        private set { SetValue(HasWebView2PropertyKey, value); }
    }

    public void Print()
    {
        Log.Debug("Print");

        try
        {
            // With WebView2 the page's print dialog is opened by script, which is not awaited;
            // otherwise the legacy document is reached through dynamic COM calls. Failures are
            // logged, never thrown.
            if (HasWebView2)
            {
                _webView2.CoreWebView2.ExecuteScriptAsync("window.print();");
            }
            else
            {
                dynamic doc = _webBrowser.Document;
                doc.execCommand("Print", true, null);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Print");
        }
    }

    private bool CanPrint()
    {
        // While IsLoading is true, or without WebView2, the answer depends on the WebBrowser's
        // Source; otherwise it depends on the WebView2's Source. A null control or a null Source
        // gives false.
        return IsLoading || !HasWebView2
            ? _webBrowser != null && _webBrowser.Source != null
            : _webView2 != null && _webView2.Source != null;
    }

    private static void InitializeCommands()
    {
        // build Print
        PrintCommand = new RoutedCommand("PrintCommand", typeof(WebBrowserControl));

        // set up bindings
        CommandManager.RegisterClassCommandBinding(
            typeof(WebBrowserControl),
            new CommandBinding(
                PrintCommand,
                OnPrintCommand));

        // Ctrl+Shift+P on any instance raises PrintCommand, which OnPrintCommand routes to that
        // instance's Print.
        CommandManager.RegisterClassInputBinding(
            typeof(WebBrowserControl),
            new InputBinding(
                PrintCommand,
                new KeyGesture(Key.P, ModifierKeys.Control | ModifierKeys.Shift)));
    }

    public static void OnPrintCommand(object sender, ExecutedRoutedEventArgs e)
    {
        if (sender is WebBrowserControl instance)
        {
            instance.Print();
        }
    }

    private static void OnIsLoadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        if (d is WebBrowserControl instance && instance._printCommand != null)
        {
            // CanPrint reads IsLoading, so the print command's enabled state must be refreshed
            // here.
            instance._printCommand.EvalCanExecute();
        }
    }

    private void LoadUrl(string url, Action onDone)
    {
        // onDone runs once the load task ends. LoadUrl catches its own errors, so this also
        // happens after a failed load. Without onDone the task is not observed.
        if (onDone != null)
        {
            LoadUrl(url).ContinueWith(x => onDone());
        }
        else
        {
            LoadUrl(url);
        }
    }

    /// <summary>Loads the specified URL.</summary>
    /// <param name="url">The URL.</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private async Task LoadUrl(string url)
    {
        // A null or empty URL loads about:blank.
        if (string.IsNullOrEmpty(url))
        {
            url = "about:blank";
        }

        Log.Debug("loading " + url);

        // A later call waits here until the previous navigation has finished or, with WebView2,
        // has timed out.
        using (await _lock.LockAsync())
        {
            var self = this;
            var tcs = new TaskCompletionSource<object>();
            Task task = tcs.Task;

            try
            {
                IsLoading = true;

                if (HasWebView2)
                {
                    void OnNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
                    {
                        // Guarded so that a late or repeated completion event does not set the
                        // result twice.
                        if (!tcs.Task.IsCanceled && !tcs.Task.IsCompleted)
                        {
                            tcs.SetResult(null);
                        }
                    }

                    _webView2.Source = new Uri(url);
                    _webView2.NavigationCompleted += OnNavigationCompleted;
                    // Navigation gets at most 3000 ms. If NavigationCompleted has not fired by
                    // then, the wait ends anyway, IsLoading is cleared, the handler is detached
                    // and the lock is released.
                    task = Task.WhenAny(tcs.Task, Task.Delay(3000));
                    task.ContinueWith(x =>
                    {
                        self._dispatcher.Invoke(() => self.IsLoading = false);
                        self._webView2.NavigationCompleted -= OnNavigationCompleted;
                    });
                }
                else
                {
                    void OnNavigated(object sender, NavigationEventArgs e)
                    {
                        if (!tcs.Task.IsCanceled && !tcs.Task.IsCompleted)
                        {
                            tcs.SetResult(null);
                        }

                        // The legacy path has no timeout: the load, and so the lock, waits for
                        // Navigated, which also clears IsLoading and detaches itself.
                        self._dispatcher.Invoke(() => self.IsLoading = false);
                        self._webBrowser.Navigated -= OnNavigated;
                    }

                    _webBrowser.Navigate(url);
                    _webBrowser.Navigated += OnNavigated;
                }
                {
                    await task;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "LoadUrl Exception");
            }

            Log.Debug("loading done " + url);
        }
    }

    private string GetTdClickScript()
    {
        // Cached after the first successful read. If the resource is missing, null is returned and
        // the lookup is tried again on the next call.
        if (!string.IsNullOrEmpty(_tdClickScript))
        {
            return _tdClickScript;
        }

        // Get the .js from the embedded resource and store it privately.
        Stream scriptStream = GetType().Assembly.GetManifestResourceStream("Telbezo.Infrastructure.Controls.WebBrowser.WebBrowserControl.js");
        if (scriptStream != null)
        {
            using (var sr = new StreamReader(scriptStream))
            {
                _tdClickScript = sr.ReadToEnd();
            }
        }

        return _tdClickScript;
    }

    public override void OnApplyTemplate()
    {
        Log.Debug("OnApplyTemplate");

        base.OnApplyTemplate();

        if (HasWebView2)
        {
            // The template child must be a WebView2 here; any other type leaves _webView2 null and
            // skips the hookup.
            _webView2 = GetTemplateChild("browser") as Microsoft.Web.WebView2.Wpf.WebView2;
            if (_webView2 != null)
            {
                _webView2.WebMessageReceived += _webView2_WebMessageReceived;
                // Started without awaiting; initialization errors are logged inside InitWV.
                _ = InitWV();
            }
        }
        else
        {
            _webBrowser = GetTemplateChild("browser") as System.Windows.Controls.WebBrowser;
        }

        // Covers a proxy set before the template was applied; OnWebBrowserProxyChanged covers the
        // opposite order.
        if (WebBrowserProxy != null)
        {
            RegisterWebProxy();
        }
    }

    private async Task InitWV()
    {
        try
        {
            // Wait until the lazy core initialization is completed.
            await _webView2.EnsureCore();

            var script = GetTdClickScript();
            // The script runs in every document created after this point, not in a document that
            // is already loaded.
            await _webView2.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "InitWV");
        }
    }

    private void _webView2_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
    {
        var json = e.WebMessageAsJson;
        // Empty messages are dropped; any other JSON is mapped onto WebBrowserIntercomData and
        // passed to the proxy.
        if (string.IsNullOrEmpty(json))
        {
            return;
        }

        var data = JsonConvert.DeserializeObject<WebBrowserIntercomData>(json);
        WebBrowserProxy.Call(data);
    }

    private void RegisterWebProxy()
    {
        // A proxy that already has a browser registration is left alone, so registration happens
        // once per proxy.
        if (WebBrowserProxy != null && !WebBrowserProxy.HasBrowserRegistration)
        {
            FrameworkElement element = HasWebView2 ? (FrameworkElement)_webView2 : _webBrowser;
            var dpi = VisualTreeHelper.GetDpi(element);

            // Starts a blank navigation, without awaiting it, before the registration is handed
            // over.
            LoadUrl("about:blank");

            // WebView2 zoom uses the level as given. The legacy control scales it by DPI: level
            // 100 at 144 DPI becomes 100 * 144 / 96 = 150.
            Action<int> zoom = _hasWebView2
                ? ZoomWebView
                : (level => ZoomWebBrowser((int)(level * dpi.PixelsPerInchX / 96)));

            var reg = new WebBrowserRegistration(
                LoadUrl,
                Print,
                GetUri,
                zoom,
                () => element.ActualWidth,
                element);

            WebBrowserProxy.SetBrowser(reg);
        }
    }

    private string GetUri()
    {
        return HasWebView2 ? _webView2?.Source?.ToString() : _webBrowser?.Source?.ToString();
    }

    private void ZoomWebView(int level)
    {
        // The level is a percentage: 125 gives a zoom factor of 1.25.
        _webView2.ZoomFactor = level / 100d;
    }

    private void ZoomWebBrowser(int level)
    {
        const int OLECMDID_OPTICAL_ZOOM = 63;
        const int OLECMDEXECOPT_DONTPROMPTUSER = 2;

        // The COM browser object is read by reflection from a private field of the WPF WebBrowser;
        // ExecWB is then called on it through dynamic binding.
        var axIWebBrowser2 = _webBrowser.GetType()
            .GetField("_axIWebBrowser2", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(_webBrowser);

        try
        {
            dynamic iOleCommandTarget = axIWebBrowser2;
            // Applies optical zoom without prompting the user, passing level both as input and as
            // the ref output. COM errors are swallowed, so a failed zoom leaves the page as it
            // was.
            iOleCommandTarget.ExecWB(
                OLECMDID_OPTICAL_ZOOM,
                OLECMDEXECOPT_DONTPROMPTUSER,
                level,
                ref level
            );
        }
        catch (COMException)
        {
            // ignore
        }
    }

    private static void OnWebBrowserProxyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        var instance = d as WebBrowserControl;
        // Registers only once the active engine's template child exists; otherwise OnApplyTemplate
        // does the registration.
        if (instance.WebBrowserProxy != null && (instance.HasWebView2 ? instance._webView2 != null : instance._webBrowser != null))
        {
            instance.RegisterWebProxy();
        }
    }

    /// <summary>
    /// Exposes the instance's print command for binding.
    /// </summary>
    public class CommandDescriptors
    {
        public CommandDescriptors(ICommand printCommand)
        {
            PrintCommand = printCommand;
        }

        public ICommand PrintCommand { get; private set; }
    }
}
