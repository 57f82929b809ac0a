/*
 * Calls the index service over HTTP. Each public method builds a request under the configured
 * endpoint's api/index path, attaches a bearer token when one is obtained, and sends it inside a
 * retry policy. GetBaseRequest is the shared first step: it sets the serializer and timeout, then
 * asks the token provider for an access token, once per client call. The request is built once per
 * call and the policy replays it, so every retry reuses the same URL, headers and token.
 * ProtobufJsonSerializer converts request and response bodies to and from camel-case JSON.
 */
using Flurl;
using Flurl.Http;
using Flurl.Http.Configuration;
using Polly;
using Polly.Retry;
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Telbezo.Index.Service.Model;
using Telbezo.Utils;

namespace Telbezo.Index.Client
{

    public class IndexServiceClientConfig
    {
        public string Endpoint { get; set; }

        public string ClientId { get; set; }

        public string Secret { get; set; }
        public string Scope { get; set; }
    }

    public class IdSrvConfig
    {
        public string Endpoint { get; set; }
    }

    public class IndexServiceClient
    {

        /// <summary>
        /// Invoked by GetBaseRequest once per client call, never inside the retry loop; the
        /// endpoint, scope, client id and secret are read from the configs captured at
        /// construction.
        /// </summary>
        private readonly Func<Task<string>> _tokenProvider;

        private readonly string _baseUrl;
        /// <summary>
        /// config must not be null, because Endpoint is read from it directly even though the token
        /// lambda guards it with ?.; a null idSrvConfig only passes a null endpoint to the token
        /// store.
        /// </summary>
        public IndexServiceClient(IndexServiceClientConfig config, IdSrvConfig idSrvConfig)
        {
            _tokenProvider = async () => await TelbezoTokenStore.Instance.GetToken(idSrvConfig?.Endpoint, config?.Scope, config?.ClientId, config?.Secret);
            _baseUrl = config.Endpoint;
        }

        /// <summary>
        /// A new policy is built per call. Any exception, including the ones Flurl throws for error
        /// status codes, leads to up to two retries, the first after 100 ms and the second after
        /// 2000 ms, so one call makes at most three attempts.
        /// </summary>
        private AsyncRetryPolicy GetPolicy()
        {
            var sleepDurations = new[] { TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(2000) };
            return Policy
                .Handle<Exception>()
                .WaitAndRetryAsync(sleepDurations);
        }

        /// <summary>
        /// Posts the argument as JSON to api/index/FindNotMatchedEntries and decodes the reply with
        /// the same serializer; the other POST methods follow this pattern with their own path
        /// segment and result type.
        /// </summary>
        public async Task<FindNotMatchedEntriesResult> FindNotMatchedEntries(FindNotMatchedEntriesRequest findRequest)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("FindNotMatchedEntries");
            // The lambda is what gets retried, so each attempt sends the body again, while the
            // token fetched in GetBaseRequest stays the same across attempts.
            return await GetPolicy().ExecuteAsync(() => request.PostJsonAsync(findRequest)
                .ReceiveJson<FindNotMatchedEntriesResult>());
        }

        public async Task<IndexAttribute[]> GetAttributes(Id id)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("GetAttributes");
            return await GetPolicy().ExecuteAsync(() => request.PostJsonAsync(id)
                .ReceiveJson<IndexAttribute[]>());
        }

        /// <summary>
        /// Plain GET to api/index/test that returns the raw response text with no JSON decoding.
        /// </summary>
        public async Task<string> Test()
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("test");
            return await GetPolicy().ExecuteAsync(() => request.GetStringAsync());
        }

        public async Task<GetIdsResult> GetIds(GetIdsRequest idsRequest)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("GetIds");
            return await GetPolicy().ExecuteAsync(() => request.PostJsonAsync(idsRequest)
                .ReceiveJson<GetIdsResult>());
        }

        public async Task<string[]> GetIdAllRefs(GetIdAllRefsRequest idRequest)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("GetIdAllRefs");
            return await GetPolicy().ExecuteAsync(() => request.PostJsonAsync(idRequest)
                .ReceiveJson<string[]>());
        }

        public async Task<MatchResult> GetMatchCandidates(MatchRequest matchRequest)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("GetMatchCandidates");
            return await GetPolicy().ExecuteAsync(() => request.PostJsonAsync(matchRequest)
                .ReceiveJson<MatchResult>());
        }

        /// <summary>
        /// No response body is read, so completion only means one of the attempts returned a
        /// success status.
        /// </summary>
        public async Task LinkIds(LinkIdsRequest linkRequest)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("LinkIds");
            await GetPolicy().ExecuteAsync(() => request.PostJsonAsync(linkRequest));
        }

        public async Task RemoveEntry(Id id)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("RemoveEntry");
            await GetPolicy().ExecuteAsync(() => request
                .PostJsonAsync(id));
        }

        public async Task<SetIndexAttributesResult> SetAttributes(SetIndexAttributesRequest setAttributesRequest)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("SetAttributes");
            return await GetPolicy().ExecuteAsync(() => request
                .PostJsonAsync(setAttributesRequest)
                .ReceiveJson<SetIndexAttributesResult>());
        }

        public async Task UnLinkIds(LinkIdsRequest unlinkRequest)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("UnLinkIds");
            await GetPolicy().ExecuteAsync(() => request
                .PostJsonAsync(unlinkRequest));
        }

        public async Task<string[]> GetUnlikedIds(GetUnlikedIdsRequest getIdsRequest)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("GetUnlikedIds");
            return await GetPolicy().ExecuteAsync(() => request
                .PostJsonAsync(getIdsRequest)
                .ReceiveJson<string[]>());
        }

        public async Task<SearchResult> Search(SearchRequest searchRequest)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegment("Search");
            return await GetPolicy().ExecuteAsync(() => request
                .PostJsonAsync(searchRequest)
                .ReceiveJson<SearchResult>());
        }

        /// <summary>
        /// origin becomes its own path segment, so origin "a" targets api/index/a/TrailingPoint,
        /// and the reply is decoded as a JSON DateTime.
        /// </summary>
        public async Task<DateTime> GetTrailingPoint(String origin)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegments(origin, "TrailingPoint");
            return await GetPolicy().ExecuteAsync(() => request
                .GetJsonAsync<DateTime>());
        }

        /// <summary>
        /// Uses the same path as GetTrailingPoint but sends date as a JSON body with PUT.
        /// </summary>
        public async Task SetTrailingPoint(string origin, DateTime date)
        {
            var request = (await GetBaseRequest())
                .AppendPathSegments(origin, "TrailingPoint");
            await GetPolicy().ExecuteAsync(() => request
                .PutJsonAsync(date));
        }

        /// <summary>
        /// The path and settings are fixed before the token is awaited. A null or empty token
        /// leaves the request without an Authorization header instead of failing.
        /// </summary>
        private async Task<IFlurlRequest> GetBaseRequest()
        {
            var request = _baseUrl.AppendPathSegments("api", "index")
                .WithSettings(settings =>
                {
                    // Replaces Flurl's serializer for this request only, so both request and
                    // response bodies go through the camel-case options.
                    settings.JsonSerializer = new ProtobufJsonSerializer();
                })
                .WithTimeout(200);
            var accessToken = await _tokenProvider();
            if (!string.IsNullOrEmpty(accessToken))
            {
                request = request.WithOAuthBearerToken(accessToken);
            }
            return request;
        }
    }

    /// <summary>
    /// Adapts System.Text.Json to Flurl's ISerializer, with one options object built in the
    /// constructor and shared by all three methods.
    /// </summary>
    public class ProtobufJsonSerializer : ISerializer
    {
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        public ProtobufJsonSerializer()
        {
            _jsonSerializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            };
            // Extends the options through AddProtobufSupport after camel-case naming is set; both
            // apply to every Serialize and Deserialize call below.
            _jsonSerializerOptions.AddProtobufSupport();
        }

        public T Deserialize<T>(string s)
        {
            return JsonSerializer.Deserialize<T>(s, _jsonSerializerOptions);
        }

        public T Deserialize<T>(System.IO.Stream stream)
        {
            return JsonSerializer.Deserialize<T>(stream, _jsonSerializerOptions);
        }

        public string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, _jsonSerializerOptions);
        }
    }
}
