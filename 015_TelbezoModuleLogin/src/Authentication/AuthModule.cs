using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Login.Authentication;

/// <summary>
/// Creates both bridges at startup so their event subscriptions exist before any login happens.
/// </summary>
public class AuthModule : IModule
{
    private readonly Func<TokenResolvedToAuthenticationServiceBridge> _tokenResolvedToAuthenticationServiceBridgeFactory;
    private readonly Func<AuthenticationSessionControllerBridge> _authenticationSessionControllerBridge;

    public AuthModule(Func<AuthenticationSessionControllerBridge> authenticationSessionControllerBridge,
        Func<TokenResolvedToAuthenticationServiceBridge> tokenResolvedToAuthenticationServiceBridgeFactory)
    {
        _tokenResolvedToAuthenticationServiceBridgeFactory = tokenResolvedToAuthenticationServiceBridgeFactory;
        _authenticationSessionControllerBridge = authenticationSessionControllerBridge;
    }

    public Task InitializeAsync()
    {
        // The instances are not kept: the first stays alive through its LoggedIn subscription, the
        // second is a single instance of the container (the event aggregator holds it weakly).
        var sessionControllerBridge = _authenticationSessionControllerBridge?.Invoke();

        //we need it instantiated
        this.Log().Debug($"{sessionControllerBridge} created");

        var tokenResolvedBridge = _tokenResolvedToAuthenticationServiceBridgeFactory?.Invoke();

        //we need it instantiated
        this.Log().Debug($"{tokenResolvedBridge} created");

        return Task.CompletedTask;
    }
}
