/*
 * Disposes the injected update manager when run as a module, logging any exception instead of
 * letting it escape, and completes synchronously; the debug lines mark entry and exit.
 */
using Microsoft.Extensions.Logging;
using Telbezo.Infrastructure;

namespace Telbezo.AppUpdate;

public class AppUpdateManagerDisposeModule(IAppUpdateManager updateManager, ILogger<AppUpdateManagerDisposeModule> logger) : IModule
{
    public Task InitializeAsync()
    {
        logger.LogDebug("AppUpdateManagerDisposeModule: 1");
        try
        {
            updateManager?.Dispose();
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "AppUpdateManagerDisposeModule");
        }
        logger.LogDebug("AppUpdateManagerDisposeModule: 2");
        return Task.CompletedTask;
    }
}
