/*
 * Shows the standard text for each id published on the "current_standard" channel, loading it
 * again on every publish.
 */
using System;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Infrastructure.Current;

namespace Telbezo.Module.Care;

public class StandardForCurrentViewModel : StandardViewModel, IDisposable
{
    private readonly ICurrentEntityMediator _currentMediator;

    public StandardForCurrentViewModel(ICmdQryEngine qryEngine, ICurrentEntityMediator currentMediator) : base(qryEngine)
    {
        _currentMediator = currentMediator;
        currentMediator.Subscribe<Uid>(SetCurrent, this, "current_standard");
    }

    public void Dispose()
    {
        // Removes every subscription this instance holds, which ends the updates.
        _currentMediator.UnSubscribeAll(this);
    }
}
