/*
 * Builds a client-list PDF query from every client in the mediator's "current_client" option set,
 * not just the selected one, and uses the set's description as the title. It subscribes to
 * "current_client" while active and unsubscribes on deactivation or Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XPdfReport;

namespace Telbezo.Module.Administration.PdfReport;

public class ClientListPdfReportProvider : Screen, IPdfReportProvider<IPdfQuery>, IDisposable
{
    private readonly ICurrentEntityMediator _mediator;
    private ICurrent<Uid> _currentSubject;

    public ClientListPdfReportProvider(ICurrentEntityMediator mediator)
    {
        _mediator = mediator;
    }

    public Task<IPdfQuery> Resolve()
    {
        // The options are read on each call, so the list reflects the set as it stands when the
        // report is resolved.
        var options = _mediator.GetOptions<Uid>("current_client");
        var qry = new ClientListPdfQuery { Title = options.GetOptionsDescription() };
        qry.SubjectIds.AddRange(options.Options);
        return Task.FromResult<IPdfQuery>(qry);
    }

    protected override Task OnActivateAsync(CancellationToken cancellationToken)
    {
        if (_currentSubject == null)
        {
            _currentSubject = _mediator.Subscribe<Uid>(this, "current_client");
        }

        return Task.CompletedTask;
    }

    protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
        _mediator.UnSubscribeAll(this);
        _currentSubject = null;
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _mediator.UnSubscribeAll(this);
        GC.SuppressFinalize(this);
    }
}
