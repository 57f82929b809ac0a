/*
 * Module whose initialization creates the update controller, which starts polling in its
 * constructor; as a single instance the container keeps it alive, so the discarded reference is
 * enough.
 */
using Telbezo.Data.Services;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Wpf;

public class WpfModule : IModule
{
    private readonly Func<UpdateDataInfoController> _updateDataInfoControllerFactory;

    public WpfModule(Func<UpdateDataInfoController> updateDataInfoControllerFactory)
    {
        _updateDataInfoControllerFactory = updateDataInfoControllerFactory;
    }

    public Task InitializeAsync()
    {
        _ = _updateDataInfoControllerFactory?.Invoke();
        return Task.CompletedTask;
    }
}
