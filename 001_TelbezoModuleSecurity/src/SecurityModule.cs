/*
 * Runs a name check and then a password check: InitializeAsync registers KickCheck with the
 * session controller for SessionLevel.Context, and KickCheck hands CheckAsync to the dispatcher
 * captured in the constructor. CheckAsync creates fresh strategies from the factories each time it
 * runs.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Autofac;
using Telbezo.Common;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Session;
using Telbezo.Module.Security.Identity;

namespace Telbezo.Module.Security;

public class SecurityModule : IModule
{
    private ISessionController _sessionController;

    private readonly Func<SetPasswordStrategy> _setPasswordStrategyFactory;

    private readonly Func<SetNameStrategy> _setNameStrategyFactroy;

    private readonly Dispatcher _dispatcher;

    public SecurityModule(ISessionController sessionController, Func<SetPasswordStrategy> setPasswordStrategyFactory, Func<SetNameStrategy> setNameStrategyFactroy)
    {
        _sessionController = sessionController;
        _setPasswordStrategyFactory = setPasswordStrategyFactory;
        _setNameStrategyFactroy = setNameStrategyFactroy;
        // Captured here so that later callbacks reach this thread; the module must be built on the
        // thread that should run the checks.
        _dispatcher = Dispatcher.CurrentDispatcher;
    }

    public Task InitializeAsync()
    {
        _sessionController.Register(KickCheck, SessionLevel.Context, "Check Name and password", false);
        return Task.CompletedTask;
    }

    private void KickCheck()
    {
        _dispatcher.Invoke(CheckAsync);
    }

    private async Task CheckAsync()
    {
        this.Log().Debug("SetName");
        // The name check is awaited before the password strategy is created, so the two never
        // overlap.
        await _setNameStrategyFactroy().CheckAsync();
        this.Log().Debug("SetPassword");
        await _setPasswordStrategyFactory().CheckAsync();
    }
}
