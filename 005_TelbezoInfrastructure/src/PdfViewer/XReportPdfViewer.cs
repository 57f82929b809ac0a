using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Infrastructure.PdfViewer
{
   public class XReportPdfViewer : IXReportPdfViewer
	{
      public XReportPdfViewer(IDialogManager dialogManager, Func<IPdfViewerViewModel> vmFactory, ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext)
      {
         _dialogManager = dialogManager;
         _vmFactory = vmFactory;
         _cmdQryEngine = cmdQryEngine;
         _authenticationContext = authenticationContext;
      }

      private readonly IDialogManager _dialogManager;

      private readonly Func<IPdfViewerViewModel> _vmFactory;

      private readonly ICmdQryEngine _cmdQryEngine;

      private readonly IAuthenticationContext _authenticationContext;

      /// <summary>
      /// Asks the server to prepare the report. It then shows the resulting PDF from the
      /// api2/pdfreports endpoint of the current principal.
      /// </summary>
      public async Task Load(IPdfQuery query)
      {
         this.Log().Debug("XReportViewer.View load");
         var q = ReportPrepareQuery.Create(query);
         var queryResult = await _cmdQryEngine.QueryOneEx(q);

         var principal = await _authenticationContext.GetPrincipal();
         string url = principal.Endpoint + "/api2/pdfreports/" + queryResult.PdfId;

         await View(url);
         this.Log().Debug("XReportViewer.View done");
      }

      public async Task View(string url)
      {
         this.Log().Debug("XReportViewer.View preview");

         var vm = _vmFactory();
         // Not awaited. The view model keeps the URL and loads it once its view attaches inside
         // the dialog.
         vm.LoadUrl(url);
         // pdf Viewer muss immer als Modal laufen, weil der Name des Viewer aus dem Dialog zurückgefragt wird und für 
         // Drucken bzw. den Abbruch (none) von Drucken notwendig ist
         await _dialogManager.ShowDialogAsync(vm, DialogResults.Ok, "Drucken", DialogResult.Ok, DialogResult.None);
         this.Log().Debug("XReportViewer.View done");
      }

      public async Task LoadHtml(byte[] data)
      {
         this.Log().Debug("XReportViewer.View preview");

         var vm = _vmFactory();
         // Not awaited either. The HTML is stored until the view attaches.
         vm.Load(data);
         // pdf Viewer muss immer als Modal laufen, weil der Name des Viewer aus dem Dialog zurückgefragt wird und für 
         // Drucken bzw. den Abbruch (none) von Drucken notwendig ist
         await _dialogManager.ShowDialogAsync(vm, DialogResults.Ok, "Drucken", DialogResult.Ok, DialogResult.None);
         this.Log().Debug("XReportViewer.View done");
      }
   }
}
