/*
 * Posts commands and queries as protobuf Any-packed bytes to "cmdqry/execute" and "cmdqry/query"
 * under the HttpClient's base address, and turns the reply into a result. Only a 503 reply is
 * retried, up to three more times. An HttpRequestException or any other non-success status becomes
 * an error result whose message starts with FailedConnectionError. Input that is not a protobuf
 * message gets a "No Message" error and no request is sent.
 */
using System.Net;
using System.Net.Http.Headers;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Extensions.Logging;
using Polly;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;

namespace Telbezo.Module.Data.CmdQueryEngine;

public class CmdQryHttpClient(HttpClient httpClient, ILogger logger) : ICmdQryEngine
{
    /// <summary>
    /// CmdQueryActor checks error messages with StartsWith against this prefix to decide that the
    /// connection is lost; every non-success status, 401 and 500 included, also carries it.
    /// </summary>
    public const string FailedConnectionError = "failed QueryAsync";
    
    HttpClient _httpClient = httpClient;
    ILogger _logger = logger;

    public async Task<ICmdResult> ExecuteAsync(ICmd cmd)
    {
        if (cmd is IMessage x)
        {
            var any = Any.Pack(x);
            var content = new ByteArrayContent(any.ToByteArray());

            var policy = Policy
                .HandleResult<HttpResponseMessage>(HandleResult)
                .WaitAndRetryAsync(3, i => TimeSpan.FromMilliseconds(i > 1 ? 1000 : 100)); 

            HttpResponseMessage response;
            try
            {
                response = await policy.ExecuteAsync(() =>  _httpClient.PostAsync("cmdqry/execute", content));
            }
            catch (HttpRequestException e)
            {
                _logger.LogWarning("failed ExecuteAsync: {reason}", e.Message);
                return CommandResult.CreateError($"{FailedConnectionError} {e.Message}".TrimEnd());
            }
            
            if (response.IsSuccessStatusCode)
            {
                var data = await response.Content.ReadAsByteArrayAsync();
                // A success with an empty body counts as success; otherwise the body is parsed as
                // a CommandResult.
                return data.Length > 0 ? CommandResult.Parser.ParseFrom(data) : CommandResult.CreateSuccess();
            }
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                _logger.LogInformation("auth: {auth}", _httpClient.DefaultRequestHeaders.Authorization?.Scheme);
            }

            _logger.LogWarning("failed ExecuteAsync: {reason}", response.ReasonPhrase);
            // TrimEnd drops the trailing space when there is no reason; for example, a null
            // ReasonPhrase gives just "failed QueryAsync".
            return CommandResult.CreateError($"{FailedConnectionError} {response.ReasonPhrase}".TrimEnd());
        }

        return CommandResult.CreateError("No Message");
    }
    
    public async Task<IQueryResult> QueryAsync(IQuery query)
    {
        // Answered locally with no request, with a message that starts with the connection prefix,
        // which CmdQueryActor reads as a lost connection.
        if (query is SetDisconnectedQuery)
            return new MessageContainer { IsError = true, ErrorMessage = $"{FailedConnectionError}: Got SetDisconnectedQuery" };
        
        if (query is IMessage x)
        {
            var any = Any.Pack(x);
            var content = new ByteArrayContent(any.ToByteArray());

            var policy = Policy
                .HandleResult<HttpResponseMessage>(HandleResult)
                .WaitAndRetryAsync(3, i => TimeSpan.FromMilliseconds(i > 1 ? 1000 : 100)); 

            HttpResponseMessage response;
            try
            {
                response = await policy.ExecuteAsync(() =>  _httpClient.PostAsync("cmdqry/query", content));
            }
            catch (HttpRequestException e)
            {
                _logger.LogWarning("failed QueryAsync: {reason}", e.Message);
                return MessageContainer.CreateError($"{FailedConnectionError} {e.Message}".TrimEnd());
            }
            if (response.IsSuccessStatusCode)
            {
                var data = await response.Content.ReadAsByteArrayAsync();
                // Unlike ExecuteAsync, an empty body is still parsed, which for protobuf yields a
                // default MessageContainer.
                return MessageContainer.Parser.ParseFrom(data);
            }
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                var authParameter = _httpClient.DefaultRequestHeaders.Authorization?.Parameter;
                // Logs only when a token parameter is set, and then only the scheme.
                if (!string.IsNullOrEmpty(authParameter))
                {
                    _logger.LogInformation("failed QueryAsync: unauthorized with {auth}", _httpClient.DefaultRequestHeaders.Authorization?.Scheme);
                }
            }
            _logger.LogWarning("failed QueryAsync: {reason}", response.ReasonPhrase);
            return MessageContainer.CreateError($"{FailedConnectionError} {response.ReasonPhrase}".TrimEnd());
        }

        return MessageContainer.CreateError("No Message");
    }

    /// <summary>
    /// Decides which replies Polly retries. Only 503 returns true. Success, 401, 500 and all other
    /// statuses are not retried, and statuses outside those cases are first logged through
    /// Serilog's static logger.
    /// </summary>
    bool HandleResult(HttpResponseMessage r)
    {
        if (r.IsSuccessStatusCode)
            return false;

        if (r.StatusCode == HttpStatusCode.ServiceUnavailable)
            return true;

        if (r.StatusCode == HttpStatusCode.Unauthorized)
            return false;

        if (r.StatusCode == HttpStatusCode.InternalServerError)
            return false;

        Serilog.Log.Warning("HandleResult: {status}: {msg}", r.StatusCode, r.RequestMessage);
        return false;
    }
}
