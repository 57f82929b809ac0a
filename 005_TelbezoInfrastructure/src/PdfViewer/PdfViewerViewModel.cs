/*
 * Shows a PDF, an HTML string or a URL in a WebView2 control inside a dialog. Content requested
 * before the view is attached is kept in _url or _html, and OnViewAttached loads it once the
 * control is known. After that, each load first initialises the control's core and then navigates.
 * A busy handle is taken at construction or by LoadUrl and is held until a NavigationCompleted
 * event, and IsBusy reports whether it is still held.
 */
using System.Windows.Threading;
using Caliburn.Micro;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Telbezo.Common;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Infrastructure.PdfViewer
{
   public class PdfViewerViewModel : ScreenTD, IHideDialogTitle, IPdfViewerViewModel
	{
      public PdfViewerViewModel(IIsBusyController isBusyController)
      {
         _isBusyController = isBusyController;
         // Dispatcher of the thread that constructed the view model; WebView2 initialisation and
         // HTML navigation are posted to it.
         _dispatcher = Dispatcher.CurrentDispatcher;

         // Busy state starts at once, so the dialog shows loading until the first navigation
         // completes.
         _busy = _isBusyController?.Start("Load");
      }

      private readonly IIsBusyController _isBusyController;

      private readonly Dispatcher _dispatcher;

      public string Url 
      { 
         get => _url; 
         set 
         { 
            // Only a changed value starts a load; setting the same URL again does nothing.
            if (SetProperty(ref _url, value, () => Url))
               LoadUrl(_url);
         } 
      }

      private string _url;

      public bool IsBusy
      {
         get
         {
            return _busy != null;
         }
      }

      private string _html;

      private WebView2 _webView;

      private IIsBusyDialog _busy;

      public void Close(object dialogResult)
      {
         var host = DialogHostViewModel.GetCurrent(this);
         host?.TryClose(dialogResult);
      }

      public void Close()
      {
         Close(DialogResult.Ok);
      }

      public async Task Load(byte[] data)
      {
         NotifyOfPropertyChange(nameof(IsBusy));
         var html = string.Empty;
         if (data is not null)
         {
            // The whole PDF is embedded as a base64 data URI in an iframe that fills the viewport,
            // so no file or server request is needed.
            var base64 = Convert.ToBase64String(data);

            html = @"<!DOCTYPE html><html><head>
                            </head>
                            <style>
                                   body   {margin: 0;}
                                   iframe {display: block; background: #000; border: none; height: 100vh; width: 100vw;}
                            </style>
                            <body><iframe src=""data:Application/pdf;base64," + base64 + @"""></iframe></body></html>";
         }
				else
				{
					// Null data shows a short error text instead of an empty viewer.
					html = @"<!DOCTYPE html><html><head>
                            </head>
                            
                            <body>Fehler! Kein Inhalt</html>";
				}

				// Without an attached control, the HTML is parked in _html and navigated when
				// OnViewAttached runs.
				if (_webView is not null)
         {
            await InitWebView2();
            _webView.NavigateToString(html);
            _html = string.Empty;
         }
         else
         {
            _html = html;
         }

         // Cleared because OnViewAttached checks Url before _html and would otherwise load an
         // earlier URL instead of this content.
         _url = string.Empty;
      }

      public async Task LoadHtml(string html)
      {
         NotifyOfPropertyChange(nameof(IsBusy));
         if (_webView is not null)
         {
            await InitWebView2();
            await _dispatcher.BeginInvoke(
                  async () =>
                  {
                     _webView.NavigateToString(html);
                  });

            _html = string.Empty;
         }
         else
         {
            _html = html;
         }

          _url = string.Empty;
      }

      public async Task LoadUrl(string url)
      {
         // Reopens the busy handle if an earlier navigation already released it.
         if(_busy is null)
            _busy = _isBusyController?.Start("Load");

         NotifyOfPropertyChange(nameof(IsBusy));

         SetProperty(ref _url, url, () => Url);

         if(_webView is not null)
         {
            await InitWebView2();
            _webView.Source = new Uri(url);
         }

         // Cleared so that a later OnViewAttached loads this URL and not older HTML.
         _html = string.Empty;
      }

      private async Task InitWebView2()
      {
         // Only a call made while CoreWebView2 is still null initialises the core and subscribes
         // to NavigationCompleted; later calls skip the whole block.
         if (_webView.CoreWebView2 is null)
         {
            await _dispatcher.BeginInvoke(
                      async () =>
                      {
                         // Creates a CoreWebView2 asynchronously. Initialization will be complete when the function completes,
                         // and the CoreWebView2 property will be set.
                         await _webView.EnsureCore();
                      });

            // Polls up to 10 times with 20 ms pauses, about 200 ms in all, for CoreWebView2 to
            // appear; if it is still null, the settings below are skipped.
            int c = 0;
            while (_webView.CoreWebView2 == null && c < 10)
            {
               c++;
               await Task.Delay(20);
            }

            // Configure security settings. All these follow security best practices.
            if(_webView.CoreWebView2 is not null)
            {
               _webView.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = false;
               _webView.CoreWebView2.Settings.IsWebMessageEnabled = false;
               _webView.CoreWebView2.Settings.IsStatusBarEnabled = false;
               _webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
               _webView.CoreWebView2.Settings.AreHostObjectsAllowed = false;
               _webView.CoreWebView2.Settings.IsZoomControlEnabled = false;
               _webView.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;
               _webView.CoreWebView2.Settings.AreDevToolsEnabled = false; // Set this to true to debug the hosted WebView2 web content using F12
               _webView.CoreWebView2.Settings.IsScriptEnabled = false;
            }

            // Subscribed only inside the one-time block, so each completed navigation ends the
            // busy state once.
            _webView.NavigationCompleted += _webView_NavigationCompleted;
         }
      }

      private void _webView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
      {
         // Every completed navigation releases the busy handle, whether it succeeded or not.
         _busy?.Dispose();
         _busy = null;
         NotifyOfPropertyChange(nameof(IsBusy));
      }

      protected override void OnViewAttached(object view, object context)
      {
         base.OnViewAttached(view, context);
         if(view is PdfViewerView pdfView)
         {
            _webView = pdfView.viewer;
            // A URL set earlier takes precedence over parked HTML; Load and LoadHtml clear _url so
            // that their content is the one used here.
            if(!string.IsNullOrEmpty(Url))
               LoadUrl(Url);
            else if(!string.IsNullOrEmpty(_html))
               LoadHtml(_html);
         }
      }
   }
}
