using System;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Fensavio;

namespace Telbezo.Module.Care.Code;

/// <summary>
/// The service report (LVReportForPeriodViewModel) narrowed to the current client.
/// </summary>
public class LVReportViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy, ICurrentEntityMediator currentMediator,
    ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext, IInformationProviderFactory informationProviderFactory)
    : LVReportForPeriodViewModel(xReportCommandProvider, webBrowserProxy, currentMediator, cmdQryEngine, authenticationContext, informationProviderFactory,
        () => currentMediator.ResolveCurrent<Uid>("current_client")?.Current, null);
