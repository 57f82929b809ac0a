/*
 * Sends commands and queries to Proto.Actor actors, one per distinct api2 address, with a
 * per-session message header attached. Both public methods first call Prepare, which checks that
 * the caller's principal is authenticated, finds or spawns the CmdQueryActor for that principal's
 * address, and builds or reuses a cached header. The shared _pids map is filled under an async
 * lock and cleared by the supervisor when an actor fails, so a later call spawns a fresh actor.
 * Preparation failures come back as error results, not exceptions. Connected and Disconnected
 * events from the actor system's event stream are forwarded to the event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Proto;
using Telbezo.Common;
using Telbezo.Common.Services;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;
using Telbezo.Infrastructure.Cache;
using Telbezo.Utils;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace Telbezo.Module.Data.CmdQueryEngine
{
    public class CmdQueryActorSystem
    {
        private readonly ActorSystem _system;
        private readonly RootContext _rootContext;
        /// <summary>
        /// Default timeout for every actor request, applied through the system config.
        /// </summary>
        private readonly TimeSpan _timeout = TimeSpan.FromSeconds(30);
        private readonly ICachingProvider _cache;
        private readonly ILogger<CmdQueryActorSystem> _logger;
        /// <summary>
        /// Maps an api2 URL to its actor PID; reads can happen without the lock, adds happen under
        /// _lock.
        /// </summary>
        private readonly Dictionary<string, PID> _pids = new();
        private readonly AsyncLock _lock = new();

        public CmdQueryActorSystem(ICachingProvider cache, ILogger<CmdQueryActorSystem> logger, IEventAggregator eventAggregator)
        {
            // Field initializers run before the constructor body, so _timeout already holds 30
            // seconds here.
            ActorSystemConfig cfg = new ActorSystemConfig {ActorRequestTimeout = _timeout};
            _system = new ActorSystem(cfg);
            _system.EventStream.Subscribe(msg =>
            {
                if (msg is Disconnected || msg is Connected)
                {
                    eventAggregator.PublishAsync(msg);
                }
            }) ;

            _rootContext = new RootContext(_system);
            _cache = cache;
            _logger = logger;
        }

        public async Task<ICmdResult> ExecuteAsync(IAuthenticationContext authenticationContext, ICmd cmd)
        {
            (PID? pid, MessageHeader? header, string err) = await Prepare(authenticationContext);
            // An error string takes precedence over whatever pid or header came back.
            if (!string.IsNullOrEmpty(err))
            {
                return CommandResult.CreateError(err);
            }
            // With no error, a null header means the principal had no SessionId, so no header was
            // built.
            if (pid == null || header == null)
            {
                return CommandResult.CreateError("Failed to prepare!");
            }

            // The second element of the reply tuple is discarded; only the typed result is
            // returned.
            var (t, _) = await _rootContext.RequestWithHeadersAsync<CommandResult>(pid, cmd, header);
            return t;
        }
        public async Task<IQueryResult> QueryAsync(IAuthenticationContext authenticationContext, IQuery query)
        {
            (PID? pid, MessageHeader? header, string err) = await Prepare(authenticationContext);
            if (!string.IsNullOrEmpty(err))
            {
                return MessageContainer.CreateError(err);
            }

            if (pid == null || header == null)
            {
                return MessageContainer.CreateError("Failed to prepare!");
            }

            var (t, _) = await _rootContext.RequestWithHeadersAsync<MessageContainer>(pid, query, header);
            return t;
        }

        private async Task<(PID? pid, MessageHeader? header, string err)> Prepare(IAuthenticationContext authenticationContext)
        {
            PID? pid2 = null;
            string? api2Url = null;
            MessageHeader? metaHeader = null;
            ITelbezoPrincipal? tp = await authenticationContext.GetPrincipal();
            if (tp?.Identity == null)
            {
                _logger?.LogError("identity == null!");
                return (null, null, "AuthError: identity == null");
            }

            if (!tp.Identity.IsAuthenticated)
            {
                _logger?.LogError("not authenticated!");
                return (null, null, "AuthError: not authenticated");
            }
            api2Url = tp.GetApi2Address();

            if (string.IsNullOrEmpty(api2Url))
            {
                _logger?.LogError("url is empty!");
                return (null, null, "url is empty");
            }
            // Double-checked lookup: the first check avoids taking the lock, and the re-check
            // inside stops two concurrent callers for the same URL from spawning two actors.
            if (!string.IsNullOrEmpty(api2Url) && !_pids.TryGetValue(api2Url, out pid2))
            {
                using (await _lock.LockAsync())
                {
                    if (!_pids.TryGetValue(api2Url, out pid2))
                    {
                        // A malformed URL is only logged; spawning goes ahead anyway.
                        if (!Uri.TryCreate(api2Url, UriKind.Absolute, out var uri))
                        {
                            this.Log().Warn("uri is not well-formed: " + api2Url);
                        }
                        // The producer runs whenever the actor is created, each time binding a new
                        // CmdQueryActor to this URL.
                        Props props = Props.FromProducer(() => new CmdQueryActor(new Uri(api2Url!), _logger));
                        // The decider finds the failed PID's URL, removes it from _pids and stops
                        // the actor, so the next Prepare for that URL spawns a replacement.
                        props = props.WithGuardianSupervisorStrategy(
                            new OneForOneStrategy((pid1, _) =>
                            {
                                var val = _pids.Where(x => x.Value.Equals(pid1)).Select(x => x.Key).FirstOrDefault();
                                if (!string.IsNullOrEmpty(val))
                                {
                                    _pids.Remove(val);
                                }
                                return SupervisorDirective.Stop;
                            }, 0, null));

                        pid2 = _rootContext.Spawn(props);
                        _pids.Add(api2Url, pid2);
                    }
                }
            }
            if (!string.IsNullOrEmpty(tp.SessionId))
            {
                // Cache key is the session id with a prefix, e.g. session "abc" gives "headerabc".
                string idm = "header" + tp.SessionId;
                if (!_cache.Exists(idm))
                {
                    IDictionary<string, string> headers = await authenticationContext.CreateMessageHeaders();
                    metaHeader = new MessageHeader(headers);
                    // A header without access_token is rejected and not cached.
                    if (metaHeader.ContainsKey("access_token"))
                    {
                        DateTimeOffset? exdto = await authenticationContext.GetAccessTokenExpiresAt();
                        // Expiry is checked only when a value is known; a null expiry passes.
                        if (exdto.HasValue && exdto.Value < DateTimeOffset.UtcNow)
                        {
                            _logger?.LogInformation("access_token is expired");
                            return (null, null, "AuthError: access_token is expired");
                        }
                        // While this entry stays cached, later calls for the session reuse it
                        // without repeating the expiry check.
                        _cache.AddItem(idm, metaHeader, 180000);
                    }
                    else
                    {
                        _logger.LogWarning("no access_token in MessageHeader!");
                        return (null, null, "AuthError: no access_token in MessageHeader");
                    }
                }
                else
                {
                    metaHeader = _cache.GetItem<MessageHeader>(idm).item;
                }
            }

            // An empty error string tells callers that preparation succeeded.
            return (pid2, metaHeader, string.Empty);
        }
    }
}
