/*
 * Builds the PDF query for the care plan and care tasks of the current client, with two toggles
 * for which sections are included. The current client comes from the entity mediator under
 * "current_client". It is either subscribed to, so later changes are tracked, or resolved once,
 * depending on a constructor flag. The derived class fixes that flag to false.
 */
using Caliburn.Micro;
using System;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XPdfReport;

namespace Telbezo.Module.Care;

public class PlanPdfReportWithoutSubscription : PlanPdfReportProvider
{
    public PlanPdfReportWithoutSubscription(ICurrentEntityMediator currentMediator)
        : base(currentMediator, false)
    {

    }
}


public class PlanPdfReportProvider : Screen, IPdfReportProvider<IPdfQuery>
{
    private ICurrentEntityMediator _currentEntityMediator;
    private ICurrent<Uid> _currentSubject;
    private bool _showPlan;
    private bool _showTasks;

    public PlanPdfReportProvider(ICurrentEntityMediator currentMediator, bool subscribeForCurrentSubject = true)
    {
        _currentEntityMediator = currentMediator;

        _showPlan = true;
        _showTasks = true;
        SubscribeForCurrentSubject = subscribeForCurrentSubject;
    }

    /// <summary>
    /// Resolved lazily on first access and cached. Deactivation clears the cache, so the next
    /// access subscribes or resolves again.
    /// </summary>
    protected ICurrent<Uid> CurrentSubject => _currentSubject ??= (SubscribeForCurrentSubject 
        ? (_currentSubject ?? _currentEntityMediator.Subscribe<Uid>(this, "current_client")) : (_currentSubject ?? _currentEntityMediator.ResolveCurrent<Uid>("current_client")));
    public bool SubscribeForCurrentSubject { get; }
    public bool ShowPlan { get => _showPlan; set => this.SetProperty(ref _showPlan, value, nameof(ShowPlan)); }
    public bool ShowTasks { get => _showTasks; set => this.SetProperty(ref _showTasks, value, nameof(ShowTasks)); }

    /// <summary>
    /// Returns null rather than a completed task when there is no current client, so callers must
    /// check the task itself for null before awaiting it.
    /// </summary>
    public Task<IPdfQuery> Resolve()
    {
        if (CurrentSubject?.Current == null)
            return null;

        return Task.FromResult<IPdfQuery>(new ClientDataPdfQuery()
        {
            CarePlan = _showPlan,
            CareTasks = _showTasks,
            SubjectIds = { CurrentSubject.Current },
        });
    }

    /// <summary>
    /// Unsubscribes and drops the cached current client so that a later activation starts from a
    /// fresh subscription.
    /// </summary>
    protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
    {
        _currentEntityMediator.UnSubscribeAll(this);
        _currentSubject = null;

        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _currentEntityMediator.UnSubscribeAll(this);

        GC.SuppressFinalize(this);
    }
}
