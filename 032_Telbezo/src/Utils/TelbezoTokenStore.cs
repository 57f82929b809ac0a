/*
 * Caches client-credentials access tokens per client, scope and endpoint, and fetches a new one
 * from the endpoint's discovered token address when the token is absent or expired. GetToken
 * checks the cache under a brief monitor lock. On a miss it takes the AsyncLock so that only one
 * fetch runs at a time, purges expired entries, re-checks, fetches, and stores the token with a
 * shortened expiry. Both dictionaries share keys and change together under lock(_tokens).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Duende.IdentityModel.Client;
using Polly;
using Serilog;

namespace Telbezo.Utils
{
    public class TelbezoTokenStore
    {
        private readonly AsyncLock _lock = new AsyncLock();


        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
        private readonly Dictionary<string, DateTime> _validuntils = new Dictionary<string, DateTime>();

        /// <summary>
        /// Shared instance, so tokens cached through it are reused by every caller of Instance.
        /// </summary>
        public static TelbezoTokenStore Instance { get; } = new TelbezoTokenStore();

        public async Task<string> GetToken(string endpoint, string scope, string clientId, string secret)
        {
            // Returns null without fetching when any argument is empty or when the endpoint is
            // "disabled" in any letter case.
            if (string.IsNullOrEmpty(endpoint) || string.Equals(endpoint, "disabled", StringComparison.CurrentCultureIgnoreCase) ||
                string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(scope) || string.IsNullOrEmpty(secret))
            {
                Log.Debug("skipping gettoken");
                return null;
            }


            // The endpoint is normalized through Uri, so different spellings of one address, such
            // as host letter case, share a key. A malformed endpoint throws UriFormatException
            // here.
            var key = $"{clientId}-{scope}-{new Uri(endpoint).AbsoluteUri}";
            // This read takes a short lock on the dictionaries, separate from the fetch lock.
            string token;
            lock (_tokens)
            {
                if (_tokens.TryGetValue(key, out token))
                {
                    var until = _validuntils[key];
                    Log.Debug("got token from cache: {until}, it's {now}", until.ToLongTimeString(), DateTime.Now.ToLongTimeString());

                    // An expired entry stays in place here and is treated as a miss; the purge
                    // below removes it.
                    if (_validuntils[key] < DateTime.Now)
                    {
                        Log.Debug("token in cache is no longer valid");
                        token = null;
                    }
                }
            }

            // Callers that miss wait here in turn. An exception from the fetch propagates out, and
            // the using block still releases the lock.
            if (string.IsNullOrEmpty(token))
                using (await _lock.LockAsync())
                {
                    // remove old cache items
                    lock (_tokens)
                    {
                        foreach (var k in _validuntils.Where(x => x.Value < DateTime.Now).Select(x => x.Key).ToArray())
                        {
                            _tokens.Remove(k);
                            _validuntils.Remove(k);
                        }
                    }

                    // Re-check after acquiring the lock, because an earlier waiter may already
                    // have fetched and stored this key.
                    if (!_tokens.TryGetValue(key, out token))
                    {
                        var (accessToken, expire) = await GetAccessToken(endpoint, scope, clientId, secret);
                        if (!string.IsNullOrEmpty(accessToken))
                        {
                            token = accessToken;
                            lock (_tokens)
                            {
                                _tokens.Add(key, token);
                                // Adds happen only under the fetch lock after this re-check, so
                                // Add never meets an existing key. With ExpiresIn 3600 the entry
                                // lives 58 minutes; with ExpiresIn below 120 it is stored already
                                // expired, so the token is returned once and fetched again on the
                                // next call.
                                _validuntils.Add(key, DateTime.Now.AddSeconds(expire).AddMinutes(-2)); // 2 minutes safety margin
                            }
                        }
                    }
                }

            return token;
        }


        /// <summary>
        /// Resolves the token endpoint from the discovery document, then requests a
        /// client-credentials token. Any failure throws instead of returning an empty value, and
        /// the result is the token with its lifetime in seconds.
        /// </summary>
        private async Task<Tuple<string, int>> GetAccessToken(string endpoint, string scope, string clientId, string secret)
        {
            using (var client = new HttpClient())
            {
                var discovery = await client.GetDiscoveryDocumentAsync(endpoint);
                if (discovery.IsError)
                {
                    if (discovery.Exception != null)
                    {
                        Log.Error("discovery.IsError: {error}", discovery.Exception.Message);
                        throw discovery.Exception;
                    }

                    if (!string.IsNullOrEmpty(discovery.Error))
                    {
                        Log.Error("discovery.IsError: {error}", discovery.Error);
                        throw new Exception(discovery.Error);
                    }

                    Log.Error("discovery.IsError");
                    throw new Exception("discovery.IsError");
                }

                var tokenrequest = new ClientCredentialsTokenRequest
                {
                    Address = discovery.TokenEndpoint,
                    ClientId = clientId,
                    ClientSecret = secret,
                    Scope = scope
                };

                // Up to three retries after 0.5 s, 2 s and 2 s, on an exception or an error
                // response, so at most four attempts are made.
                var r = await Policy
                    .Handle<Exception>()
                    .OrResult<TokenResponse>(x => x.IsError)
                    .WaitAndRetryAsync(new[]
                    {
                        TimeSpan.FromMilliseconds(500),
                        TimeSpan.FromMilliseconds(2000),
                        TimeSpan.FromMilliseconds(2000)
                    })
                    .ExecuteAsync(() => client.RequestClientCredentialsTokenAsync(tokenrequest));

                // Reached when the last attempt still returned an error response.
                if (r.IsError)
                {
                    Log.Error("r.IsError: {error}", r.ErrorDescription);
                    throw r.Exception ?? new Exception(r.ErrorDescription);
                }

                if (string.IsNullOrEmpty(r.AccessToken))
                {
                    Log.Warning("Could not retrieve an accesstoken.");
                    throw new Exception("Could not retrieve an accesstoken.");
                }

                Log.Debug("Got new token, expires in {exp}", r.ExpiresIn);
                return new Tuple<string, int>(r.AccessToken, r.ExpiresIn);
            }
        }
    }
}
