/*
 * FakeApi2 serves HTTP on a free loopback port. It answers each request with the next status of
 * its script and writes the body only for 200, counting requests and keeping the last path and
 * Authorization header. CmdQryHttpTests points CmdQryHttpClient and CmdQueryActorSystem at such
 * servers. The tests check the retry on 503, how server errors, refused connections and missing
 * sign-in come back as failed results with an error message, and that a disconnected actor system
 * still answers promptly.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using Google.Protobuf;
using Microsoft.Extensions.Logging.Abstractions;
using Telbezo.Common.Services;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Session;
using Telbezo.Infrastructure.Cache;
using Telbezo.Module.Data.CmdQueryEngine;

namespace Telbezo.Tests;

/// <summary>
/// api2 stand-in on a free loopback port: answers each request with the next status of a script
/// (the last one repeats) and a body for 200.
/// </summary>
internal sealed class FakeApi2 : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly Queue<HttpStatusCode> _script;
    private readonly byte[] _body;
    /// <summary>
    /// Incremented with Interlocked on the serving loop; the tests read it after their awaited call
    /// has returned.
    /// </summary>
    public int Requests;
    public string? LastPath;
    public string? LastAuthorization;

    public FakeApi2(byte[] body, params HttpStatusCode[] script)
    {
        // Port 0 lets the system pick a free port. The TcpListener is stopped again, only to learn
        // a number for the HttpListener to take.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        Port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        _script = new Queue<HttpStatusCode>(script);
        _body = body;
        _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        _listener.Start();
        // Serve runs without being awaited, until Dispose closes the listener.
        _ = Serve();
    }

    public int Port { get; }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            // GetContextAsync throws once the listener is closed, which ends the loop.
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            Interlocked.Increment(ref Requests);
            LastPath = ctx.Request.Url!.AbsolutePath;
            LastAuthorization = ctx.Request.Headers["Authorization"];
            // A status is dequeued while more than one remains, then the last one is peeked.
            // Example: with (503, 200) the first request gets 503 and every later one gets 200.
            var status = _script.Count > 1 ? _script.Dequeue() : _script.Peek();
            ctx.Response.StatusCode = (int)status;
            // Only 200 gets the body; every other status is sent with an empty body.
            if (status == HttpStatusCode.OK) await ctx.Response.OutputStream.WriteAsync(_body);
            ctx.Response.Close();
        }
    }

    /// <summary>
    /// After Dispose the port no longer accepts connections, which the refused-connection case
    /// relies on.
    /// </summary>
    public void Dispose() => _listener.Close();
}

public class CmdQryHttpTests
{
    /// <summary>
    /// One packed true: what a successful CheckIsConnectedQuery unpacks.
    /// </summary>
    private static byte[] Answer => MessageContainer.Pack([true]).ToByteArray();

    [Fact]
    public async Task HttpClient_retries_503_and_reports_other_failures_as_connection_errors()
    {
        // 503 first and 200 after: the client must retry to succeed, which takes exactly 2
        // requests.
        using var api = new FakeApi2(Answer, HttpStatusCode.ServiceUnavailable, HttpStatusCode.OK);
        var client = new CmdQryHttpClient(new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{api.Port}/") }, NullLogger.Instance);
        var query = new CheckIsConnectedQuery();
        var result = await client.QueryAsync(query);
        Assert.True(result.IsSuccess);
        Assert.True(query.UnpackOne(result));
        Assert.Equal(2, api.Requests);

        // A 500 is not retried. It fails at once with the FailedConnectionError prefix after a
        // single request, and other queries to it fail the same way.
        using var down = new FakeApi2([], HttpStatusCode.InternalServerError);
        var failing = new CmdQryHttpClient(new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{down.Port}/") }, NullLogger.Instance);
        var error = await failing.QueryAsync(query);
        Assert.False(error.IsSuccess);
        Assert.StartsWith(CmdQryHttpClient.FailedConnectionError, error.ErrorMessage);
        Assert.Equal(1, down.Requests);
        Assert.StartsWith(CmdQryHttpClient.FailedConnectionError, (await failing.QueryAsync(new SetDisconnectedQuery())).ErrorMessage);

        // nothing listens on the port any more: the refused connection is a failed answer, not a throw
        int closedPort;
        // The server is disposed at once, leaving a port number that nothing listens on.
        using (var gone = new FakeApi2([], HttpStatusCode.OK)) closedPort = gone.Port;
        var refused = new CmdQryHttpClient(new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{closedPort}/") }, NullLogger.Instance);
        Assert.StartsWith(CmdQryHttpClient.FailedConnectionError, (await refused.QueryAsync(query)).ErrorMessage);
    }

    /// <summary>
    /// Hands out a fixed principal and token, with the token valid for one more hour.
    /// </summary>
    private sealed class Auth(ITelbezoPrincipal? principal, string token) : IAuthenticationContext
    {
        public Task<ITelbezoPrincipal?> GetPrincipal() => Task.FromResult(principal);
        public Task<string> GetAccessToken() => Task.FromResult(token);
        public Task<DateTimeOffset?> GetAccessTokenExpiresAt() => Task.FromResult<DateTimeOffset?>(DateTimeOffset.UtcNow.AddHours(1));
    }

    /// <summary>
    /// An authenticated identity (type "test") with an endpoint claim giving the api2 base url, and
    /// a sid.
    /// </summary>
    private static ITelbezoPrincipal Principal(string endpoint) => new TelbezoClaimsPrincipalWrapper(
        new ClaimsPrincipal(new ClaimsIdentity([new Claim("endpoint", endpoint), new Claim("sid", "s1")], "test")), string.Empty);

    [Fact]
    public async Task ActorSystem_sends_with_the_token_to_the_principals_api2_and_reports_auth_and_server_faults()
    {
        var system = new CmdQueryActorSystem(new MemoryCachingProvider(), NullLogger<CmdQueryActorSystem>.Instance, new EventAggregator());

        // Three refusals come before any request is sent. A null principal gives an "AuthError".
        Assert.StartsWith("AuthError", (await system.QueryAsync(new Auth(null, "t"), new CheckIsConnectedQuery())).ErrorMessage);
        // A ClaimsIdentity without an authentication type is not authenticated, even though a url
        // is given.
        var anonymous = new TelbezoClaimsPrincipalWrapper(new ClaimsPrincipal(new ClaimsIdentity()), "http://127.0.0.1:1");
        Assert.Equal("AuthError: not authenticated", (await system.QueryAsync(new Auth(anonymous, "t"), new CheckIsConnectedQuery())).ErrorMessage);
        // An empty endpoint claim gives "url is empty".
        Assert.Equal("url is empty", (await system.QueryAsync(new Auth(Principal(""), "t"), new CheckIsConnectedQuery())).ErrorMessage);

        using var api = new FakeApi2(Answer, HttpStatusCode.OK);
        var ok = await system.QueryAsync(new Auth(Principal($"http://127.0.0.1:{api.Port}"), "tok"), new CheckIsConnectedQuery());
        Assert.True(ok.IsSuccess);
        // The query is posted under /api2/cmdqry/query at the principal's endpoint, with the
        // access token as a Bearer header.
        Assert.Equal("/api2/cmdqry/query", api.LastPath);
        Assert.Equal("Bearer tok", api.LastAuthorization);

        using var down = new FakeApi2([], HttpStatusCode.InternalServerError);
        // A second principal, with sid "s2", points at the server that answers 500.
        var principal = new TelbezoClaimsPrincipalWrapper(new ClaimsPrincipal(new ClaimsIdentity(
            [new Claim("endpoint", $"http://127.0.0.1:{down.Port}"), new Claim("sid", "s2")], "test")), string.Empty);
        // A command to a server answering 500 fails like a query, with the FailedConnectionError
        // prefix.
        var failed = await system.ExecuteAsync(new Auth(principal, "tok"), new DataObjectManipulationsTransactionCommand());
        Assert.False(failed.IsSuccess);
        Assert.StartsWith(CmdQryHttpClient.FailedConnectionError, failed.ErrorMessage);
    }

    [Fact]
    public async Task ActorSystem_answers_a_command_and_a_query_at_once_while_disconnected()
    {
        var system = new CmdQueryActorSystem(new MemoryCachingProvider(), NullLogger<CmdQueryActorSystem>.Instance, new EventAggregator());
        using var down = new FakeApi2([], HttpStatusCode.InternalServerError);
        var auth = new Auth(Principal($"http://127.0.0.1:{down.Port}"), "tok");
        // The first failed command puts the system into the state the next lines test.
        Assert.False((await system.ExecuteAsync(auth, new DataObjectManipulationsTransactionCommand())).IsSuccess);

        // the actor is now disconnected: the command is stashed and the query dropped, both answered before the 30 s timeout
        var stashed = await system.ExecuteAsync(auth, new DataObjectManipulationsTransactionCommand()).WaitAsync(TimeSpan.FromSeconds(5));
        Assert.StartsWith(CmdQryHttpClient.FailedConnectionError, stashed.ErrorMessage);
        var dropped = await system.QueryAsync(auth, new CheckIsConnectedQuery()).WaitAsync(TimeSpan.FromSeconds(5));
        Assert.StartsWith(CmdQryHttpClient.FailedConnectionError, dropped.ErrorMessage);
    }
}
