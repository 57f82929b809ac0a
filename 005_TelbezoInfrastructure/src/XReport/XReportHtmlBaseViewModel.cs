/*
 * Base screen for reports shown as HTML in a web browser proxy whose page script sends commands
 * back. The constructor registers Handle for the xReportSendCommand extension. Each call is copied
 * into an XReportSendCommand and handled on the dispatcher captured at construction: the command
 * is resolved from its commandid value and run, then the after hook is called. SetXReport loads a
 * changed report URI into the browser.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Infrastructure.Controls;

namespace Telbezo.Infrastructure.XReport
{
    public abstract class XReportHtmlBaseViewModel : ScreenTD
    {
        private readonly Dispatcher _dispatcher;
        private readonly IXReportCommandProvider _commandProvider;

        private XReportUri _xReport;

        protected XReportHtmlBaseViewModel(
            IWebBrowserProxy webBrowserProxy,
            IXReportCommandProvider commandProvider)
        {
            // Captured here so that commands from the browser run on the thread that created the
            // view model.
            _dispatcher = Dispatcher.CurrentDispatcher;
            _commandProvider = commandProvider;

            webBrowserProxy.RegisterJSExtensionHandler("xReportSendCommand", Handle);
            WebBrowserProxy = webBrowserProxy;

            // Registered as a dependent so the proxy is deactivated when the screen closes.
            AddDependent(webBrowserProxy);
        }

        public IWebBrowserProxy WebBrowserProxy { get; }

        public XReportUri XReportUri
        {
            get
            {
                return _xReport;
            }
            private set
            {
                if (SetProperty(ref _xReport, value, () => XReportUri))
                {
                    WebBrowserProxy.Load(_xReport, null);
                }
            }
        }

        private object Handle(WebBrowserIntercomData data)
        {
            if (data.Command == "xReportSendCommand")
            {
                // The copy uses a case-insensitive comparer, so the commandid lookup below also
                // matches keys such as CommandId.
                var msg = new XReportSendCommand()
                {
                    Data = new Dictionary<string, string>(data.Data, StringComparer.OrdinalIgnoreCase)
                };

                // Not awaited: the script call gets null back at once, and errors from the command
                // go to HandleErrors.
                _dispatcher.InvokeAsync(() => Handle(msg).HandleErrors());
            }

            return null;
        }

        private async Task Handle(XReportSendCommand message)
        {
            await InvokeXReportSentCommand(message.GetCommandId(), message.Data);
            AfterInvokeXReportSentCommand(message.GetCommandId(), message.Data);
        }

        protected void SetXReport(XReportUri xReport)
        {
            this.Log().Debug(nameof(SetXReport));
            XReportUri = xReport;
        }

        protected virtual async Task InvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
            // The base implementation ignores commandId and reads the id from the data; ids that
            // resolve to null are skipped without error.
            if (data.TryGetValue("commandid", out var cmdId))
            {
                var cmd = _commandProvider.Resolve(cmdId);
                if (cmd != null)
                    await cmd.ExecuteAsync(data);
            }
        }

        protected virtual void AfterInvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
        }
    }
}
