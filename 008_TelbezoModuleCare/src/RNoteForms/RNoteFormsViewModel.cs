/*
 * Shows the web forms page for the currently selected client subject and handles the commands the
 * page sends back. The constructor subscribes to the current_client_s selection and sets the page
 * URL at start and again on each selection change. A CreateForm command creates a form through the
 * edit strategy and a matching form visitor. Other commands go to the RNote command strategy and
 * then to the base class, and most of them reload the page afterwards. Closing the view
 * unsubscribes and detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Caliburn.Micro;
using Microsoft.Extensions.Logging;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Forms;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Care.RNotes;
using Telbezo.Data;

namespace Telbezo.Module.Care.RNoteForms
{
    public class RNoteFormsViewModel : XReportHtmlBaseViewModel, IWebBrowserDisplay
    {
        private readonly IAuthenticationContext _authenticationContext;
        private readonly ICurrentEntityMediator _currentMediator;
        private readonly ICurrentWithIsMultiselect<Uid> _currentSubject;
        private readonly RNoteXReportCommandStrategy _rNoteXReportCommandStrategy;
        private readonly Func<RNoteEditStrategy> _rNoteEditStrategyFactory;
        private readonly Func<IEnumerable<IFormCollectionVisitor>> _visitorFacories;
        private readonly ILogger<RNoteFormsViewModel> _logger;
        public RNoteFormsViewModel(IWebBrowserProxy webBrowserProxy, IXReportCommandProvider commandProvider
            , IAuthenticationContext authenticationContext
            , RNoteXReportCommandStrategy rNoteXReportCommandStrategy
            , ICurrentEntityMediator currentEntityMediator
            , Func<RNoteEditStrategy> rNoteEditStrategyFactory
            , Func<IEnumerable<IFormCollectionVisitor>> visitorFacories
            , ILogger<RNoteFormsViewModel> logger
            )
            : base(webBrowserProxy, commandProvider)
        {
            _authenticationContext = authenticationContext;
            _rNoteXReportCommandStrategy = rNoteXReportCommandStrategy;
            _rNoteEditStrategyFactory = rNoteEditStrategyFactory;
            _visitorFacories = visitorFacories;
            _logger = logger;

            _currentMediator = currentEntityMediator;
            // The as cast yields null when the subscription is not an
            // ICurrentWithIsMultiselect<Uid>, and the next line then throws, so the mediator must
            // return that type for this key.
            _currentSubject = _currentMediator.Subscribe<Uid>(this, "current_client_s") as ICurrentWithIsMultiselect<Uid>;
            _currentSubject.SelectedItemsChanged += _currentSubject_SelectedItemsChanged;
            SetUrl();
        }

        private void _currentSubject_SelectedItemsChanged(object sender, EventArgs e)
        {
            // SetUrl's task is not awaited, so the handler returns before the new page is set.
            SetUrl();
        }

        XReportUri IWebBrowserDisplay.XReportUri => base.XReportUri;

        private async Task SetUrl()
        {
            var url = WebBrowserProxy.GetUrl();

            // reset
            SetXReport(null);

            // The report was already cleared above, so with no current subject the view stays
            // empty.
            if (_currentSubject.Current == null) return;

            // If the browser already shows an rnoteforms2 page with a subjectid GUID, the URL is
            // kept and that GUID is swapped for the current subject's, e.g. ?tab=2&subjectid=A
            // becomes ?tab=2&subjectid=B. Replace swaps every occurrence of that GUID text in the
            // URL.
            var regex = new Regex(@"rnoteforms2\?.*subjectid=(?<subjectid>[0-9a-fA-F]{8}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{12})", RegexOptions.IgnoreCase);
            var match = regex.Match(url);
            if (match.Success)
            {
                url = url.Replace(match.Groups["subjectid"].Value, _currentSubject.Current.ToGuidString());
            }
            else
            {
                // Otherwise a new page is opened at the principal's Endpoint under
                // /views/rnoteforms2 for the current subject.
                url = $"{(await _authenticationContext.GetPrincipal()).Endpoint}/views/rnoteforms2?subjectId={_currentSubject.Current.ToGuidString()}";
            }

            SetXReport(new XReportUri(new Uri(url)));
        }



        protected override async Task InvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {            
            if (commandId == "CreateForm")
            {
                _logger.LogInformation("RNoteFormsViewModel: XReportCommands.CreateForm");

                // A missing subjectid falls back to Uid.Empty, and a missing or non-numeric
                // formtype becomes 0; e.g. "3" gives 3 and "x" gives 0.
                var subjectId = data.TryGetValue("subjectid", out var dtosubjectId) ? Uid.Parse(dtosubjectId) : Uid.Empty;
                var formType = data.TryGetValue("formtype", out var sFormType) ? int.TryParse(sFormType, out var n) ? n : 0 : 0;

                // The factory is called for each command, and the first visitor whose FormType
                // matches is used; when none matches, only a warning is logged.
                var visitors = _visitorFacories();
                var visitor = visitors.Where(x => x.FormType == formType).FirstOrDefault();

                if (visitor == null)
                {
                    _logger.LogWarning("no visitor found for {formType}", formType);
                    return;
                }

                await _rNoteEditStrategyFactory().Create(subjectId, (Func<RNoteEditViewModel, Task<bool>>)(async editVm =>
                {
                    await editVm.VM.ApplyVisitor(visitor);
                    // The callback returns false when applying the visitor produced no form view
                    // models, and true otherwise.
                    if (!editVm.VM.FormVMs.Any())
                    {
                        return false;
                    }
                    return true;
                }), false);
            }
            else
            {
                var result = await _rNoteXReportCommandStrategy.InvokeXReportSentCommand(commandId, data);
                // Commands the RNote strategy does not handle successfully fall through to the
                // base class.
                if (!result.Success)
                {
                    await base.InvokeXReportSentCommand(commandId, data);
                }
            }
        }

        protected override void AfterInvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {

            // edit save
            var command = new string[] { "ViewDocs", "ViewReports", "ViewVersions", "PrintRNote", "DokuSelectDate" }
            .Where(x => string.Equals(x, commandId, StringComparison.OrdinalIgnoreCase))
            .FirstOrDefault();
            if (command == null)
            {
                _ = SetUrl();
            }
        }

        protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            if (close)
            {
                _currentMediator.UnSubscribeAll(this);
                // Detaching the handler on close stops selection changes from reloading a closed
                // view.
                _currentSubject.SelectedItemsChanged -= _currentSubject_SelectedItemsChanged;
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }
    }
}
