/*
 * Screen that lists report providers for a domain and prints the one a user picks. Print asks the
 * provider to resolve a PDF query, has the query engine prepare the report, and opens the returned
 * PDF id in the viewer under the signed-in user's endpoint. SetDomain passes straight to the
 * provider collection and must run first, or Print finds no provider.
 */
using System.Linq;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Infrastructure.XPdfReport;

namespace Telbezo.Infrastructure.XReport;

public class XReportingViewModel : ScreenTD, IXReportingViewModel
{
    private readonly IXReportPdfViewer _pdfViewer;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly ICmdQryEngine _cmdQryEngine;

    public XReportingViewModel(
        XReportProviderCollection<IPdfReportProvider<IPdfQuery>, XPdfReportComponentsProviderMetadata> xReportProviders,
        ICmdQryEngine cmdQryEngine,
        IXReportPdfViewer pdfViewer,
        IAuthenticationContext authenticationContext)
    {
        this.XReportProviders = xReportProviders;
        _cmdQryEngine = cmdQryEngine;
        _pdfViewer = pdfViewer;
        _authenticationContext = authenticationContext;
        AddDependent(this.XReportProviders);
    }

    public XReportProviderCollection<IPdfReportProvider<IPdfQuery>, XPdfReportComponentsProviderMetadata> XReportProviders { get; }

    public Task SetDomain(string xReportDomain)
    {
        return XReportProviders.SetDomain(xReportDomain);
    }

    public async Task Print(string name)
    {
        // A Print call made while already busy is ignored rather than queued.
        if (StatusWatch.IsBusy) return;

        using (StatusWatch.SetBusy("print"))
        {
            // Matches on Name, which is the provider's group; if several providers share a group,
            // the first in sorted order wins.
            var item = XReportProviders.Providers.Where(x => x.Name == name).FirstOrDefault();
            if (item == null) return;

            // Reading Value creates the provider even when it is not selected. A null task or a
            // null query ends the method quietly.
            var queryTask = item.Provider.Value.Resolve();
            if (queryTask == null) return;

            await queryTask;
            var query = queryTask.Result;
            if (query == null) return;

            var cmd = ReportPrepareQuery.Create(query);

            var queryResult = await _cmdQryEngine.QueryOneEx(cmd);

            var endpoint = (await _authenticationContext.GetPrincipal()).Endpoint;

            // For example, endpoint E and PdfId 42 give E + "/api2/pdfreports/42".
            var uri = endpoint + "/api2/pdfreports/" + queryResult.PdfId;
            await _pdfViewer.View(uri);
        }
    }
}
