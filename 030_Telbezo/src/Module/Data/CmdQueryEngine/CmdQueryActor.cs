/*
 * Proto.Actor actor that sends commands and queries over one HttpClient and switches between a
 * connected and a disconnected behavior. Connected forwards each message and replies to the
 * caller; a reply error starting with FailedConnectionError switches it to disconnected.
 * Disconnected answers at once with such errors and queues commands. On each CheckConnection it
 * probes the server, replays the queue in order and then switches back. Each switch restarts the
 * CheckConnection timer and publishes a Connected or Disconnected event.
 */
using System.Net.Http.Headers;
using Microsoft.Extensions.Logging;
using Proto;
using Proto.Timers;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;

namespace Telbezo.Module.Data.CmdQueryEngine;

public class CmdQueryActor : IActor
{
    private ILogger _logger;
    private Behavior _behavior;
    private readonly HttpClient _httpClient;
    private CancellationTokenSource? _checkConnectionScheduler;

    /// <summary>
    /// Commands waiting for replay, oldest first.
    /// </summary>
    private readonly Queue<ICmd> _stashedCommands = new();
    
    public CmdQueryActor(Uri baseAddress, ILogger logger)
    {
        _logger = logger;
        _behavior = new();
        // One HttpClient serves the actor's whole lifetime; GetBaseEngine resets its Authorization
        // header for each message, and the relative paths in CmdQryHttpClient resolve against
        // BaseAddress.
        _httpClient = new ()
        {
            BaseAddress = baseAddress,
        };
    }

    public async Task ReceiveAsync(IContext context)
    {
        switch (context.Message)
        {
            case Started:
                BecomeConnected(context);
                break;
            case Stopped:
                _httpClient.Dispose();
                break;
            // Started and Stopped are matched above; any other system message is kept away from
            // the behaviors.
            case Proto.Mailbox.SystemMessage:
                break;
            default:
                await _behavior.ReceiveAsync(context);
                break;
        }
    }

    async Task Connected(IContext context)
    {
        var msg = context.Message;
        _logger.LogDebug("Connected got {msg}", msg.GetType().Name);
        if (msg is ICmd command)
        {
            var response = await GetBaseEngine(context).ExecuteAsync(command);
            // The failed reply still goes back to the caller; the only additions are the switch to
            // disconnected and, for a command, queuing it for replay.
            if (!response.IsSuccess && response.ErrorMessage.StartsWith(CmdQryHttpClient.FailedConnectionError))
            {
                BecomeDisconnected(context, command);
            }
            context.Respond(response);
        }
        else if (msg is IQuery query)
        {
            var response = await GetBaseEngine(context).QueryAsync(query);
            if (!response.IsSuccess && response.ErrorMessage.StartsWith(CmdQryHttpClient.FailedConnectionError))
            {
                BecomeDisconnected(context, query);
            }
            context.Respond(response);
        }
    }

    void BecomeConnected(IContext context)
    {
        _logger.LogDebug("become Connected");
        _behavior.Become(Connected);
        // Wrapped with the current message's headers, so when the probe is handled, GetBaseEngine
        // reads the access_token those headers carried.
        var msg = MessageEnvelope.Wrap(new CheckConnection(), context.Headers);
        _checkConnectionScheduler?.Cancel();
        _checkConnectionScheduler?.Dispose();
        // The first CheckConnection comes after 2 minutes, then every 2 minutes; the Connected
        // behavior only logs it, as it is neither a command nor a query.
        _checkConnectionScheduler = context.System.Root.Scheduler()
            .SendRepeatedly(TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(2), context.Self, msg);

        context.System.EventStream.Publish(new Telbezo.Data.Cqrs.Session.Connected());
    }

    void BecomeDisconnected(IContext context, object msg)
    {
        _logger.LogDebug("Connection failed: become disconnected");
        if (msg is ICmd command)
            _stashedCommands.Enqueue(command);
        _behavior.Become(Disconnected);
        var message = MessageEnvelope.Wrap(new CheckConnection(), context.Headers);
        _checkConnectionScheduler?.Cancel();
        _checkConnectionScheduler?.Dispose();
        // Probes start 20 ms after the switch and repeat every 2 seconds until BecomeConnected
        // replaces this schedule.
        _checkConnectionScheduler = context.System.Root.Scheduler()
            .SendRepeatedly(TimeSpan.FromMilliseconds(20), TimeSpan.FromSeconds(2), context.Self, message);;

        context.System.EventStream.Publish(new Disconnected());
    }

    async Task Disconnected(IContext context)
    {
        var msg = context.Message;
        _logger.LogDebug("Disconnected got {msg}", msg.GetType().Name);
        if (msg is CheckConnection)
        {
            var engine = GetBaseEngine(context);
            var isConnected = await engine.QueryOneEx(new CheckIsConnectedQuery());
            if (!isConnected)
            {
                _logger.LogDebug("CheckConnection failed");
                return;
            }
            
            if (_stashedCommands.Count > 0)
            {
                _logger.LogDebug("CheckConnection, {c} messages to dequeue", _stashedCommands.Count);
                while (_stashedCommands.Count > 0)
                {
                    // Peek before execute, dequeue unless the connection failed, so a command failing
                    // on connection stays at the head and order is kept for the next check.
                    var cmd = _stashedCommands.Peek();
                    var result = await engine.ExecuteAsync(cmd);
                    // A failure other than a lost connection is logged and then dequeued, so that
                    // command is dropped. Example: with the queue A,B,C, A succeeds and B fails
                    // with the prefix, so B,C remain and the next probe starts with B.
                    if (!result.IsSuccess)
                    {
                        _logger.LogDebug("CheckConnection failed: {msg}", result.ErrorMessage);
                        if (result.ErrorMessage.StartsWith(CmdQryHttpClient.FailedConnectionError))
                            return;
                    }
                    _stashedCommands.Dequeue();
                }
            }
            // Reached once the queue is empty; the switch publishes Connected and swaps the
            // 2-second probes for the 2-minute schedule.
            BecomeConnected(context);
        }
        else if (msg is ICmd command)
        {
            _logger.LogDebug("Stash command {type}", command.GetType().Name);
            _stashedCommands.Enqueue(command);
            // As in the connected state, the caller is told at once that the command did not reach
            // the server; the replay later answers no one.
            context.Respond(CommandResult.CreateError($"{CmdQryHttpClient.FailedConnectionError}: disconnected, command stashed"));
        }
        else if (msg is IQuery query)
        {
            // Queries are dropped while disconnected and answered with a connection failure.
            _logger.LogDebug("drop query {type}", msg.GetType().Name);
            context.Respond(MessageContainer.CreateError($"{CmdQryHttpClient.FailedConnectionError}: disconnected"));
        }
    }

    CmdQryHttpClient GetBaseEngine(IContext context)
    {
        // A missing or empty access_token clears the header, so a message without a token is sent
        // unauthenticated even right after one that had a token.
        context.Headers.TryGetValue("access_token", out var accessToken);
        var token = accessToken ?? string.Empty;
        if (!string.IsNullOrEmpty(token))
        {
            _logger.LogDebug("got accesstoken");
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
        else
        {
            _logger.LogDebug("no accesstoken available 2");
            _httpClient.DefaultRequestHeaders.Authorization = null;
        }
        // Each call returns a new CmdQryHttpClient, and all of them share this actor's HttpClient
        // and its header.
        return new(_httpClient, _logger);
    }

    public record CheckConnection;
}
