/*
 * Starts the login once a TokenResolved message arrives through the event aggregator, skipping it
 * with a warning when the service already reports a logged-in user.
 */
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Services;
using Telbezo.Common.Session;
using Telbezo.Utils;

namespace Telbezo.Module.Login.Authentication
{
    /// <summary>
    /// Listens for <see cref="TokenResolved"/> (which should be the last event while logging in) and then calls
    /// the <see cref="IAuthenticationService.LoginAsync"/>.
    /// </summary>
    public class TokenResolvedToAuthenticationServiceBridge : IHandle<TokenResolved>
    {
        private readonly IAuthenticationService _authenticationService;
        private AsyncLock _lock = new AsyncLock();

        public TokenResolvedToAuthenticationServiceBridge(IAuthenticationService authenticationService,
            IEventAggregator? eventAggregator)
        {
            // Without an aggregator the bridge is never subscribed and so never handles a message.
            eventAggregator?.Subscribe(this);

            _authenticationService = authenticationService;
        }

        public async Task HandleAsync(TokenResolved message)
        {
            using (_lock.LockAsync())
            {
                if (_authenticationService.IsLoggedIn)
                {
                    this.Log().Warn("Already logged in");
                    return;
                }

                // The resolved token message itself is handed to the service as the login input.
                await _authenticationService.LoginAsync(message);
            }
        }
    }
}
