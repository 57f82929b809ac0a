/*
 * Keeps authentication tickets in a distributed cache, so the client only holds a key. StoreAsync
 * creates a new key and writes the ticket through RenewAsync. RetrieveAsync reads the bytes back
 * and deserializes them, and RemoveAsync deletes the entry.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Logging;
namespace Telbezo.Server;

public class DistributedCacheTicketStore : ITicketStore
{
    private IDistributedCache _cache;
    private ILogger<DistributedCacheTicketStore> _logger;

    private const string KeyPrefix = "AuthSessionStore-";

    public DistributedCacheTicketStore(IDistributedCache cache, ILogger<DistributedCacheTicketStore> logger)
    {
        _cache = cache;
        _logger = logger;
    }

    public async Task<string> StoreAsync(AuthenticationTicket ticket)
    {
        // The key is "AuthSessionStore-" followed by a new GUID, so every store call creates a
        // separate entry.
        var guid = Guid.NewGuid();
        var key = KeyPrefix + guid.ToString();

        await RenewAsync(key, ticket);

        return key;
    }

    public Task RenewAsync(string key, AuthenticationTicket ticket)
    {
        var options = new DistributedCacheEntryOptions();

        // A ticket with an expiry time gets an absolute cache expiry at that moment. Without one,
        // the entry gets a one-day sliding expiry and disappears after a day without renewal.
        var expiresUtc = ticket.Properties.ExpiresUtc;
        if (expiresUtc.HasValue)
        {

            options.SetAbsoluteExpiration(expiresUtc.Value);
            _logger.LogDebug("SetAbsoluteExpiration to {time}", expiresUtc.Value);
        }
        else
        {
            options.SetSlidingExpiration(TimeSpan.FromDays(1));
            _logger.LogDebug("SetSlidingExpiration to {span}", options.SlidingExpiration);
        }

        var val = TicketSerializer.Default.Serialize(ticket);

        // The write is synchronous, and the task is already completed when it is returned.
        _cache.Set(key, val, options);

        return Task.FromResult(0);
    }

    public async Task<AuthenticationTicket?> RetrieveAsync(string key)
    {
        byte[]? bytes = await _cache.GetAsync(key);

        // A missing or empty entry gives null, which leaves the caller without a ticket.
        if (bytes is null || bytes.Length == 0)
            return null;

        return TicketSerializer.Default.Deserialize(bytes);
    }

    public Task RemoveAsync(string key)
    {
        _cache.Remove(key);
        return Task.FromResult(0);
    }
}
